/*
 * Result of a fetch-or-create call; IsCreated tells whether the entity was newly made and, unlike
 * the base fields, stays settable.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIReturnOrCreateEntityResponse<T> : APIValidatedEntityResponse<T>
        where T : ModelBase
    {
        public bool IsCreated { get; set; }

        public APIReturnOrCreateEntityResponse(bool isCreated, T entity, bool isValid, List<string> failedReasons)
            : base(entity, isValid, failedReasons)
        {
            IsCreated = isCreated;
        }
    }
}
