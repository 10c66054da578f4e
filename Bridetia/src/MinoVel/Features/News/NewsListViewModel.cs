/*
 * Specializes the shared list view model for DisplayNews items without adding behavior of its own.
 */
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Repositories;
using System;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;

namespace MinoVel.Features.News
{
    public class NewsListViewModel : AbstractListViewModel<DisplayNews>
    {
        /// <summary>
        /// Passes every argument unchanged to the base constructor; detailsPage stays null when no
        /// details page type is given.
        /// </summary>
        public NewsListViewModel(string viewTitle,
            string viewTrackingName,
            ICacheableRepository<DisplayNews> repository,
            INavigation navigation,
            Type detailsPage = null) : base(viewTitle, viewTrackingName, repository, navigation, detailsPage)
        {
        }
    }
}
