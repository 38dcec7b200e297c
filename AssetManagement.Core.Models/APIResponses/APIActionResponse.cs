/*
 * Two result shapes for an action: the generic one adds the affected entity and an authorisation
 * flag, while the plain one carries only success and failure reasons.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIActionResponse<T>
    {
        public T Entity { get; }

        public bool Succeeded { get; }

        /// <summary>
        /// Only IsAuthorised has a setter, so it alone can change after construction.
        /// </summary>
        public bool IsAuthorised { get; set; }

        public List<string> FailedReasons { get; }

        public APIActionResponse(T entity,  bool succeeded, List<string> failedReasons, bool isAuthorised)
        {
            Entity = entity;
            Succeeded = succeeded;
            FailedReasons = failedReasons;
            IsAuthorised = isAuthorised;
        }
    }

    public class APIActionResponse
    {
        public bool Succeeded { get; }
        public List<string> FailedReasons { get; }

        public APIActionResponse(bool succeeded, List<string> failedReasons)
        {
            Succeeded = succeeded;
            FailedReasons = failedReasons;
        }
    }
}
