/*
 * Builds a blog post display object from a story, picking two resized images and leaving Banner
 * empty.
 */
namespace Bridetia.Mobile.Mappers
{
    using Bridetia.Mobile.Api;
    using Bridetia.Mobile.Models;
    using Bridetia.Mobile.Models.Display;
    using Bridetia.Mobile.XamarinCommon;
    using System;

    public class DisplayBlogPostMapper : AbstractMapperFitsAll<DisplayBlogPost>
    {
        public DisplayBlogPostMapper(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }

        public override DisplayBlogPost ToDisplay(ApiFitsAllStory item)
        {
            try
            {
                // Name and YoutubeUrl are not copied; a blog post carries AuthorName instead.
                return new DisplayBlogPost
                {
                    Id = item.Id,
                    AuthorName = item.AuthorName,
                    Content = item.Content,
                    DatePublished = item.DatePublished,
                    Description = item.Description,
                    Title = item.Title,
                    CanonicalUrl = item.CanonicalUrl,
                    BigImage = GetResizedImage(item.Images, _bigImageSize),
                    SmallImage =  GetResizedImage(item.Images, _smallImageSize),
                    Banner = null
                };
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, "ToDisplay");
                return null;
            }
        }

        /// <summary>
        /// If ToApi fails it returns null. Reading item.Id in the other overload then throws, which
        /// its catch reports, so the result is null again.
        /// </summary>
        public override DisplayBlogPost ToDisplay(CacheFitsAllStories item) => ToDisplay(ToApi(item));
    }
}
