/*
 * Turns a story, either fresh from the API or read from the cache, into a DisplayVideo that
 * carries its YouTube link and two resized images. The cache overload first rebuilds an API story
 * with the base class's ToApi, so both sources go through one mapping.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Models.Cache;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Mappers
{
    public class DisplayVideoMapper : AbstractMapperFitsAll<DisplayVideo>
    {
        public DisplayVideoMapper(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }

        public override DisplayVideo ToDisplay(ApiFitsAllStory item)
        {
            // Any failure while copying, including a null item, is reported under the tag
            // ToDisplay and gives null instead of throwing, so callers must check for null.
            try
            {
                return new DisplayVideo
                {
                    Id = item.Id,
                    AuthorName = item.AuthorName,
                    YoutubeUrl = item.YoutubeUrl,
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

        public override DisplayVideo ToDisplay(CacheFitsAllStories item)
        {
            return ToDisplay(ToApi(item));
        }
    }
}
