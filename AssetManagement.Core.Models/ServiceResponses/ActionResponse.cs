/*
 * Carries the outcome of a service action, with or without a returned entity, and maps it to the
 * matching API response. ValidationResult starts as an empty instance, so ToAPIResponse can read
 * FailedReasons without a null check.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Validation;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public class ActionResponse<T, E>
        where E : Enum
    {
        public T Entity { get; set; }

        public bool Succeeded { get; set; }

        public bool IsAuthorised { get; set; }

        public ServiceValidationResultModel<E> ValidationResult { get; set; } = new ServiceValidationResultModel<E>();

        public APIActionResponse<T> ToAPIResponse()
        {
            // Success comes from Succeeded rather than from ValidationResult, so the two can
            // disagree if they are set independently.
            return new APIActionResponse<T>(Entity, Succeeded, ValidationResult.FailedReasons, IsAuthorised);
        }
    }

    public class ActionResponse<E> where E : Enum
    {
        public bool Succeeded { get; set; }

        public ServiceValidationResultModel<E> ValidationResult { get; set; } = new ServiceValidationResultModel<E>();

        public APIActionResponse ToAPIResponse()
        {
            return new APIActionResponse(Succeeded, ValidationResult.FailedReasons);
        }
    }
}
