/*
 * Derives pager state from CurrentPage, ItemsPerPage and TotalItems: total pages, a window of
 * links up to two pages either side of the current one, the row offset to skip, and whether
 * ellipses show at either end. Every getter recomputes on each read. Example: page 5, 10 per page
 * and 57 items give 6 pages, links 3 to 6, skip 40, a start ellipsis and no end ellipsis.
 */
using System;

namespace AssetManagement.Core.Models.Common
{
    public class PaginationModel
    {
        private const int NumberPagesToDisplayBeforeCurrent = 2;
        private const int NumberPagesToDisplayAfterCurrent = 2;

        public bool ShowPagination
        {
            // False when everything fits on one page, e.g. 10 items at 10 per page.
            get { return TotalItems > ItemsPerPage; }
        }

        public int CurrentPage { get; set; }
        public int ItemsPerPage { get; set; }
        public int TotalItems { get; set; }

        public int StartPage 
        { 
            get
            {
                // Clamps the window start at 1; page 2 gives 1, page 5 gives 3.
                if(CurrentPage <= NumberPagesToDisplayBeforeCurrent)
                {
                    return 1;
                }
                else
                {
                    return CurrentPage - NumberPagesToDisplayBeforeCurrent;
                }
            }
        }
        public int LastPage
        {
            get
            {
                // Clamps the window end at TotalPages; with zero items this yields 0.
                if(CurrentPage + NumberPagesToDisplayAfterCurrent > TotalPages)
                {
                    return TotalPages;
                }
                else
                {
                    return CurrentPage + NumberPagesToDisplayAfterCurrent;
                }
            }
        }


        public int SkipItems
        {
            get
            {
                // Assumes 1-based pages: page 3 at 10 per page skips 20 rows.
                return (CurrentPage - 1) * ItemsPerPage;
            }
        }


        public bool ShowStartEllipsis
        {
            get
            {
                return StartPage != 1;
            }
        }

        public bool ShowEndEllipsis
        {
            get
            {
                return LastPage < TotalPages;
            }
        }
        

        public string UrlGetParameters { get; set; } = default!;
        public string UrlAction { get; set; } = default!;

        
        public int TotalPages 
        { 
            get 
            {
                // Zero items returns 0 before ItemsPerPage is checked, so an unset page size only
                // throws once items exist; LastPage and ShowEndEllipsis go through here too.
                if(TotalItems == 0)
                {
                    return 0;
                }
                else
                {
                    if(ItemsPerPage == 0)
                    {
                        throw new Exception("ItemsPerPage not set");
                    }
                    // Rounds up so a partial last page counts: 57 / 10 = 5.7 gives 6.
                    return Convert.ToInt32(Math.Ceiling((Convert.ToDouble(TotalItems) / Convert.ToDouble(ItemsPerPage))));
                }
            }
        }
    }
}
