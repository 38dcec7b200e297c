/*
 * Abstract base holding one entity, fixed by the constructor and read-only afterwards.
 */
namespace AssetManagement.Core.Models.APIResponses
{
    public abstract class APIEntityResponse<T>
    {
        public T Entity { get; }

        public APIEntityResponse(T entity)
        {
            Entity = entity;
        }
    }
}
