/*
 * Builds an interview display object from a story in the same way as the blog post mapper, but
 * keeps Name rather than AuthorName.
 */
namespace Bridetia.Mobile.Mappers
{
    using Bridetia.Mobile.Api;
    using Bridetia.Mobile.Models;
    using Bridetia.Mobile.Models.Display;
    using Bridetia.Mobile.XamarinCommon;
    using System;

    public class DisplayInterviewMapper : AbstractMapperFitsAll<DisplayInterview>
    {
        public DisplayInterviewMapper(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }

        public override DisplayInterview ToDisplay(ApiFitsAllStory item)
        {
            try
            {
                // Banner is set to null here, so an interview built by this mapper has no banner.
                return new DisplayInterview
                {
                    Id = item.Id,
                    Name = item.Name,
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
            catch (Exception e)
            {
                ExceptionHelper.Report(e, "ToDisplay");
                return null;
            }
        }

        /// <summary>
        /// A cache row goes through ToApi first. A null from either step makes this return null,
        /// and each failure is reported.
        /// </summary>
        public override DisplayInterview ToDisplay(CacheFitsAllStories item) => ToDisplay(ToApi(item));
    }
}
