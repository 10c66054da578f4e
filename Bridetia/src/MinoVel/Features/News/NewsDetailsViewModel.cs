/*
 * Builds a news details view model that adds no behaviour of its own and hands the story id, view
 * name and repository to its base.
 */
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Repositories;
using Bridetia.Mobile.XamarinCommon;

namespace MinoVel.Features.News
{
    public class NewsDetailsViewModel : BaseDetailsViewModel<DisplayNews>
    {
        public NewsDetailsViewModel(int storyId, string viewName, ICacheableWithDetailsRepository<DisplayNews> repository)
            : base(storyId, viewName, repository)
        {
        }
    }
}
