/*
 * Abstract base for the create, update and return-or-create results: it adds read-only IsValid and
 * FailedReasons to the entity and limits T to ModelBase types.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public abstract class APIValidatedEntityResponse<T> : APIEntityResponse<T>
        where T : ModelBase
    {
        public bool IsValid { get; }

        public List<string> FailedReasons { get; }

        public APIValidatedEntityResponse(T entity, bool isValid, List<string> failedReasons)
            : base(entity)
        {
            IsValid = isValid;
            FailedReasons = failedReasons;
        }
    }
}
