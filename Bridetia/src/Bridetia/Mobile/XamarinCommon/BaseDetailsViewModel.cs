/*
 * Shows the same repository collection that the list screen filled, positioned at the tapped
 * story. It starts loading that story's details as soon as it is built. The view sets
 * CurrentPosition as the user moves between stories. CurrentItem reads that position, and both
 * commands act on that item, returning quietly when the position is out of range.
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
    /// Details screen over the repository's stories, opened at storyId; the story at
    /// CurrentPosition gets its text loaded.
    /// </summary>
    public abstract class BaseDetailsViewModel<TDisplay> : BaseViewModel where TDisplay : IStoryWithBanner, IStoryWithContent, new()
    {
        private readonly ICacheableWithDetailsRepository<TDisplay> _repository;

        protected BaseDetailsViewModel(int storyId, string viewName, ICacheableWithDetailsRepository<TDisplay> repository)
            : base(viewName, viewName)
        {
            _repository = repository;
            // When no item has that id, IndexOf(default) gives -1. CurrentItem is then default, so
            // loading and sharing do nothing until the position changes.
            _currentPosition = Items.IndexOf(Items.FirstOrDefault(i => i.Id == storyId));

            LoadDetailsCommand = new Command(async () => await ExecuteLoadDetailsCommand());
            SocialShareCommand = new Command(async () => await ExecuteSocialShareCommand());
            // Runs once from the constructor and is not awaited. Moving to another story does not
            // run it again by itself.
            LoadDetailsCommand.Execute(null);
        }

        public ObservableRangeCollection<TDisplay> Items => _repository.Items;

        public ICommand LoadDetailsCommand { get; }
        public ICommand SocialShareCommand { get; }

        int _currentPosition;

        public int CurrentPosition
        {
            get { return _currentPosition; }
            set { SetProperty(ref _currentPosition, value); }
        }

        private TDisplay CurrentItem => Items.ElementAtOrDefault(CurrentPosition);

        private async Task ExecuteLoadDetailsCommand()
        {
            var item = CurrentItem;
            if (item == null) { return; }
            try
            {
                await _repository.GetDetails(item.Id);
            }
            catch (Exception e)
            {
                // Failures are reported and not rethrown, so the screen stays on whatever text it
                // already has.
                ExceptionHelper.Report(e, nameof(ExecuteLoadDetailsCommand));
            }
        }

        private async Task ExecuteSocialShareCommand()
        {
            var item = CurrentItem;
            if (item == null) { return; }
            await CrossShareService.SocialShare(item.Title, item.Description, item.CanonicalUrl);
        }
    }
}
