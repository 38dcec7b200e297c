/*
 * Single-entity response in which EntityExists is true exactly when Entity is non-null.
 * ToAPIResponse passes on only the entity and leaves IsAuthorised out.
 */
using AssetManagement.Core.Models.APIResponses;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public class GetEntityResponse<T> : EntityResponse<T>
    {
        public bool EntityExists { get { return this.Entity != null; } }

        public APIGetEntityResponse<T> ToAPIResponse()
        {
            return new APIGetEntityResponse<T>(Entity);
        }
    }
}
