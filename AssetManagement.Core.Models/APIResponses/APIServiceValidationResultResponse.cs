/*
 * Validation outcome without an entity: IsValid and a reasons list, both fixed at construction,
 * with the list kept as passed.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIServiceValidationResultResponse
    {
        public bool IsValid { get; }

        public List<string> FailedReasons { get; }

        public APIServiceValidationResultResponse(bool isValid, List<string> failedReasons)
        {
            IsValid = isValid;
            FailedReasons = failedReasons;
        }
    }
}
