/*
 * Carries one page of Items, started empty, plus an ItemsCount that is set separately and not
 * derived from Items.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Common
{
    public class PagedResults<T>
    {
        public List<T> Items { get; set; } = default!;
        public int ItemsCount { get; set; }

        public PagedResults()
        {
            Items = new List<T>();
        }
    }
}
