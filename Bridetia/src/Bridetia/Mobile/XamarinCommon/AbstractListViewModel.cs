/*
 * Drives a paged list screen over a shared repository, whose ItemsWithBanners collection the view
 * binds to. The view calls OnAppearing and OnResize and fires the three commands. Every load goes
 * through LoadMore, which holds IsBusy for its duration and reports failures instead of rethrowing
 * them. The last row appearing drives paging. A refresh clears the repository and loads again. A
 * tap either opens a banner link or pushes the details page. IsOffline follows the app-wide
 * internet status from construction onwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Repositories;
using Bridetia.Mobile.Services;
using Xamarin.Forms;

namespace Bridetia.Mobile.XamarinCommon
{
    /// <summary>
    /// List screen over a repository: pages on scrolling, refreshes on pull and opens the tapped
    /// story in detailsPage, a page type built with the story id.
    /// </summary>
    public abstract class AbstractListViewModel<TDisplay> : AbstractViewModel where TDisplay : IStoryWithBanner, new()
    {
        private readonly ICacheableRepository<TDisplay> _repository;
        private readonly INavigation _navigation;
        private readonly Type _detailsPage;

        protected AbstractListViewModel(string viewTitle, string viewTrackingName, ICacheableRepository<TDisplay> repository, INavigation navigation, Type detailsPage = null)
            : base(viewTitle, viewTrackingName)
        {
            _repository = repository;
            _navigation = navigation;
            _detailsPage = detailsPage;

            // Command takes an Action, so these tasks are not awaited by anyone. Load failures are
            // caught inside LoadMore.
            RefreshItemsCommand = new Command(async () => await ExecuteRefreshItemsCommand());
            OnItemAppearingCommand = new Command<TDisplay>(async item => await ExecuteOnItemAppearingCommand(item));
            ItemTappedCommand = new Command<TDisplay>(async item => await ExecuteItemTappedCommand(item));

            // The flag is seeded here because the handler below only reacts to later status
            // changes.
            _isOffline = AppGlobals.InternetStatus.IsOffline();
            AppGlobals.InternetStatus.OnlineStatusChange += (s, isOnline) => IsOffline = !isOnline;
        }

        public ObservableRangeCollection<TDisplay> Items => _repository.ItemsWithBanners;

        public ICommand RefreshItemsCommand { get; }
        public ICommand OnItemAppearingCommand { get; }
        public ICommand ItemTappedCommand { get; }

        int _columnCount = 1;

        public int ColumnCount
        {
            get { return _columnCount; }
            set { SetProperty(ref _columnCount, value); }
        }

        bool _isOffline;

        public bool IsOffline
        {
            get { return _isOffline; }
            set { SetProperty(ref _isOffline, value); }
        }

        bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public override void OnResize(double width, double height)
        {
            base.OnResize(width, height);
            // The comparison is strict: a width exactly at the break keeps one column.
            ColumnCount = width > AppGlobals.ColumnnBreak ? 2 : 1;
        }

        /// <summary>
        /// Loads only while the collection is empty, so returning to the screen keeps the items
        /// already loaded. The screen view is tracked on every appearance, with an empty title.
        /// </summary>
        public async void OnAppearing()
        {
            AnalyticsService.TrackScreen(ViewTrackingName, "");
            if (!Items.Any())
            {
                await LoadMore();
            }
        }

        public void OnDisappearing()
        {
        }

        private async Task LoadMore()
        {
            IsBusy = true;
            try
            {
                await _repository.LoadMore();
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(LoadMore));
            }
            finally
            {
                // Cleared in finally so the spinner also stops when the load fails.
                IsBusy = false;
            }
        }

        private async Task ExecuteRefreshItemsCommand()
        {
            _repository.Clear();
            await LoadMore();
            // Reached whether or not the load succeeded, because LoadMore swallows its errors.
            IsRefreshing = false;
        }

        /// <summary>
        /// When the last item appears, queued stories are shown and the next page is asked for;
        /// with nothing queued, that page is shown as soon as it arrives.
        /// </summary>
        private async Task ExecuteOnItemAppearingCommand(TDisplay item)
        {
            // Only the last row triggers paging. A row that appears while an earlier one is last
            // does nothing.
            if (!Equals(Items.LastOrDefault(), item)) { return; }
            // The flag is read before loading. When items were already queued, they are shown now
            // and the freshly loaded page stays queued until the end is reached again. Checking
            // after LoadMore would show that page at once.
            var hasQueued = _repository.HasSomethingToUppend();
            if (hasQueued) { _repository.UppendItems(); }
            if (_repository.CanLoadMore()) { await LoadMore(); }
            if (!hasQueued) { _repository.UppendItems(); }
        }

        private async Task ExecuteItemTappedCommand(TDisplay item)
        {
            if (item == null) { return; }
            // Banner rows open their link in the browser and never navigate.
            if (item.Banner != null)
            {
                CrossShareService.OpenBrowser(item.Banner.href);
                return;
            }
            if (_detailsPage == null) { return; }
            // The page type needs a public constructor that takes the item's Id; otherwise
            // Activator throws. Without a page type, taps on stories do nothing.
            await _navigation.PushAsync((Page)Activator.CreateInstance(_detailsPage, item.Id));
        }
    }
}
