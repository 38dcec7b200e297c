/*
 * Delete result with validity and failure reasons but, unlike create or update results, no entity;
 * the list is kept as passed.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIDeleteEntityResponse
    {
        public bool IsValid { get; }

        public List<string> FailedReasons { get; }

        public APIDeleteEntityResponse(bool isValid, List<string> failedReasons)
        {
            IsValid = isValid;
            FailedReasons = failedReasons;
        }
    }
}
