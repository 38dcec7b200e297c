/*
 * List result plus an authorisation flag, both read-only; the constructor takes the flag first and
 * keeps the given list as is.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.APIResponses
{
    public class APIGetEntityListResponse<T>
    {
        public List<T> EntityList { get; }
        public bool IsAuthorised { get; }

        public APIGetEntityListResponse(bool isAuthorised, List<T> entityList)
        {
            EntityList = entityList;
            IsAuthorised = isAuthorised;
        }
    }
}
