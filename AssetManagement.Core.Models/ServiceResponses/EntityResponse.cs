/*
 * Base for responses that carry one entity and an authorisation flag.
 */
namespace AssetManagement.Core.Models.ServiceResponses
{
    public abstract class EntityResponse<T>
    {
        public bool IsAuthorised { get; set; }

        public T Entity { get; set; }
    }
}
