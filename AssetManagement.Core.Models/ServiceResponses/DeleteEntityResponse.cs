/*
 * Reports the outcome of a delete and converts it to an API response.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Validation;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public class DeleteEntityResponse<E>
        where E : Enum
    {
        public bool EntityRemoved { get; set; }

        public ServiceValidationResultModel<E> ValidationResult { get; set; }

        public APIDeleteEntityResponse ToAPIResponse()
        {
            // The success value sent to the API is ValidationResult.IsValid, not EntityRemoved.
            // ValidationResult must be set first, because nothing initialises it.
            return new APIDeleteEntityResponse(ValidationResult.IsValid, ValidationResult.FailedReasons);
        }
    }
}
