/*
 * Wraps an entity list and an authorisation flag and passes both unchanged to the API list
 * response. EntityList stays null unless it is assigned.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public class GetEntityListResponse<T> 
    {
        public List<T> EntityList { get; set; }
        public bool IsAuthorised { get; set; }

        public APIGetEntityListResponse<T> ToAPIResponse()
        {
            return new APIGetEntityListResponse<T>(IsAuthorised, EntityList);
        }
    }
}
