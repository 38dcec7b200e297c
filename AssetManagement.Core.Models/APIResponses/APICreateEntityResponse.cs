/*
 * Create-call result that adds nothing of its own, passing entity, validity and failure reasons
 * straight to APIValidatedEntityResponse.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APICreateEntityResponse<T> : APIValidatedEntityResponse<T>
        where T : ModelBase
    {
        public APICreateEntityResponse(T entity, bool isValid, List<string> failedReasons)
            : base(entity, isValid, failedReasons)
        {
        }
    }
}
