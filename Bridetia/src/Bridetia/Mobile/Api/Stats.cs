/*
 * Paging details returned with a page of stories: take and skip counts, plus record counts and
 * date ranges for the whole set and for this page.
 */
using System;

namespace Bridetia.Mobile.Api
{
    public class Stats
    {
        public int Take
        { get; set; }
        public int Skip
        { get; set; }
        public int TotalRecordCount
        { get; set; }
        public DateTime TotalMinDate
        { get; set; }
        public DateTime TotalMaxDate
        { get; set; }
        public int PageRecordCount
        { get; set; }
        public DateTime PageMinDate
        { get; set; }
        public DateTime PageMaxDate
        { get; set; }

    }
}
