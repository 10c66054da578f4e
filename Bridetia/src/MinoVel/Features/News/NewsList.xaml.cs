/*
 * A Xamarin.Forms page that shows a list of news items bound to a view model from the factory,
 * passes its size and appear/disappear events on to that view model, and shows alerts sent through
 * MessagingCenter while it is on screen.
 */
using System;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinoVel.Features.News
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsList : ContentPage
    {
        private AbstractListViewModel<DisplayNews> _viewModel { get; }

        public NewsList()
        {
            InitializeComponent();

            // The page's Navigation is handed to the factory, and the same object becomes the
            // BindingContext, so XAML bindings and the lifecycle calls below share one view model.
            BindingContext = _viewModel = ViewModelsFactory.GetListViewModel(Navigation);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            _viewModel.OnResize(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription lasts only while the page is visible, because the matching
            // Unsubscribe runs in OnDisappearing.
            MessagingCenter.Subscribe<MessagingCenterAlert>(this, "message", sender =>
            {
                DisplayAlert(sender.Title, sender.Message, sender.Cancel);
            });
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<MessagingCenterAlert>(this, "message");
            _viewModel.OnDisappearing();
        }

        void NavigateToSettings(object sender, EventArgs e)
        {
            // Settings is pushed onto this page's own navigation stack.
            Navigation.PushAsync(new Settings());
        }
    }
}
