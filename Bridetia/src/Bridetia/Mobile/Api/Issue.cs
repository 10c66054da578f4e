/*
 * One magazine issue: its publish date, original page size, page count, feature text, page and PDF
 * links, and cover. Id is the SQLite primary key, so the cache holds one row per issue id.
 * DisplayIssueMapper uses the two original page sizes to scale the cover.
 */
using System;
using Bridetia.Mobile.Interfaces;

namespace Bridetia.Mobile.Api
{
    public class Issue : IStory
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public DateTime DatePublished { get; set; }

        public int PageHeightOriginal { get; set; }

        public string CanonicalUrl { get; set; }

        public int PageWidthOriginal { get; set; }

        public int PagesCount { get; set; }

        public string Feature { get; set; }

        public string FeatureDescription { get; set; }

        public string PagesUrl { get; set; }

        public string Cover { get; set; }

        public string IssueDateFormated { get; set; }

        public string PdfDownloadUrl { get; set; }
        public string PdfUrl { get; set; }
    }
}
