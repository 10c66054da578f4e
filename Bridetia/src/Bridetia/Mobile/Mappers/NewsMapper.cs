/*
 * Maps stories to DisplayNews the same way videos are mapped, but without the YouTube link; a
 * cache record is first turned back into an API story by ToApi.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Models.Cache;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Mappers
{
    public class NewsMapper : AbstractMapperFitsAll<DisplayNews>
    {
        public override DisplayNews ToDisplay(ApiFitsAllStory item)
        {
            // Errors from a bad or null story are reported under the ToDisplay tag and become a
            // null result, so a broken story does not throw out of the mapper.
            try
            {
                return new DisplayNews
                {
                    Id = item.Id,
                    AuthorName = item.AuthorName,
                    Content = item.Content,
                    DatePublished = item.DatePublished,
                    Description = item.Description,
                    Title = item.Title,
                    CanonicalUrl = item.CanonicalUrl,
                    BigImage = GetResizedImage(item.Images, _bigImageSize),
                    SmallImage = GetResizedImage(item.Images, _smallImageSize),
                    Banner = null
                };
            }
            catch (System.Exception ex)
            {
                ExceptionHelper.Report(ex, "ToDisplay");
                return null;
            }
        }

        public override DisplayNews ToDisplay(CacheFitsAllStories item)
        {
            return ToDisplay(ToApi(item));
        }
        /// <summary>
        /// The two image sizes are passed on to the base constructor, and ToDisplay reads them back
        /// as _bigImageSize and _smallImageSize.
        /// </summary>
        public NewsMapper(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }
    }
}
