/*
 * Fetch result whose EntityExists is a null test on Entity, so it is always true when T is a
 * non-nullable value type.
 */
namespace AssetManagement.Core.Models.APIResponses
{
    public class APIGetEntityResponse<T> : APIEntityResponse<T>
    {
        public bool EntityExists => Entity != null;

        public APIGetEntityResponse(T entity)  
            : base(entity)  
        {  
        }
    }
}
