/*
 * Pairs a filtered result of type T with its pagination details.
 */
using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.Models.ServiceResponses
{
    public class GetByFilterEntityResponse<T>
    {
        public T Items { get; set; }

        public PaginationModel Pagination { get; set; }
    }
}
