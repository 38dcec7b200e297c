/*
 * Update-call result that adds nothing, forwarding entity, validity and failure reasons to
 * APIValidatedEntityResponse.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIUpdateEntityResponse<T> : APIValidatedEntityResponse<T>
        where T : ModelBase
    {
        public APIUpdateEntityResponse(T entity, bool isValid, List<string> failedReasons)
         : base(entity, isValid, failedReasons)
        {
        }
    }
}
