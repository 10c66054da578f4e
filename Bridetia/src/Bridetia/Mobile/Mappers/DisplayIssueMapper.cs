/*
 * Turns an Issue into a DisplayIssue for the screen. Storage needs no conversion, so ToStore hands
 * back the same object. ToDisplay copies the issue's fields and builds a cover image at the app's
 * list width, keeping the page's aspect ratio.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Services;

namespace Bridetia.Mobile.Mappers
{
    public class DisplayIssueMapper : IMapper<Issue, Issue, DisplayIssue>
    {
        public Issue ToStore(Issue item)
        {
            return item;
        }

        public DisplayIssue ToDisplay(Issue issue)
        {
            var fullWidth = AppGlobals.FullWidthList;
            // Keeps the original page ratio. With a list width of 360 and pages 600 wide and 800
            // high, the height is 360*800/600 = 480.
            var fullHeight = fullWidth * issue.PageHeightOriginal / issue.PageWidthOriginal;
            // The cover is page 1 of the issue at the list width, added to PagesUrl as extra query
            // parameters that begin with &.
            var image = new DisplayImage()
            {
                Width = (int)fullWidth,
                Height = (int)fullHeight,
                Caption = "",
                Src = issue.PagesUrl + "&page=1&width=" + fullWidth,
            };
            // Banner is set to null, so issues mapped here carry no banner.
            return new DisplayIssue()
            {
                DatePublished = issue.DatePublished,
                Feature = issue.Feature,
                FeatureDescription = issue.FeatureDescription,
                IssueDateFormated = issue.IssueDateFormated,
                Id = issue.Id,
                PageHeightOriginal = issue.PageHeightOriginal,
                PageWidthOriginal = issue.PageWidthOriginal,
                PagesCount = issue.PagesCount,
                PagesUrl = issue.PagesUrl,
                PdfDownloadUrl = issue.PdfDownloadUrl,
                PdfUrl = issue.PdfUrl,
                CanonicalUrl = issue.CanonicalUrl,
                CoverImage = image,
                Banner = null,
            };
        }
    }
}
