/*
 * Response types for create, return-or-create and update operations share an abstract base that
 * adds typed validation results to the entity and authorisation flag from EntityResponse. The base
 * constructor sets an empty ValidationResult, so each ToAPIResponse can read IsValid and
 * FailedReasons directly. Every subclass forwards ValidationResult.IsValid as the API success
 * flag, and none of them passes IsAuthorised on.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Validation;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public abstract class UpsertEntityResponse<T, E> : EntityResponse<T>
        where T : ModelBase
        where E : Enum
    {
        public ServiceValidationResultModel<E> ValidationResult { get; set; }

        public UpsertEntityResponse()
        {
            ValidationResult = new ServiceValidationResultModel<E>();
        }
    }

    public class CreateEntityResponse<T, E> : UpsertEntityResponse<T, E>
        where T : ModelBase
        where E : Enum
    {
        public APICreateEntityResponse<T> ToAPIResponse()
        {
            return new APICreateEntityResponse<T>(Entity, ValidationResult.IsValid, ValidationResult.FailedReasons);
        }
    }

    public class ReturnOrCreateEntityResponse<T, E> : UpsertEntityResponse<T, E>
        where T : ModelBase
        where E : Enum
    {
        /// <summary>
        /// Set by the caller and forwarded as the first API constructor argument; it is false
        /// unless assigned.
        /// </summary>
        public bool IsCreated { get; set; }

        public APIReturnOrCreateEntityResponse<T> ToAPIResponse()
        {
            return new APIReturnOrCreateEntityResponse<T>(IsCreated, Entity, ValidationResult.IsValid, ValidationResult.FailedReasons);
        }
    }

    public class UpdateEntityResponse<T, E> : UpsertEntityResponse<T, E>
        where T : ModelBase
        where E : Enum
    {
        public APIUpdateEntityResponse<T> ToAPIResponse()
        {
            return new APIUpdateEntityResponse<T>(Entity, ValidationResult.IsValid, ValidationResult.FailedReasons);
        }
    }
}
