/*
 * Request body pairing a filter of any type T with pagination settings.
 */
using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.Models.APIRequests
{
    public class FilterEntityRequestModel<T>
    {
        public T Filter { get; set; }
        public PaginationModel Pagination { get; set; }
    }
}
