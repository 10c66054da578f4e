/*
 * Shows one news item as a Xamarin.Forms page whose view model comes from a factory keyed by the
 * item id. Carousel position changes and the share button are handed to the view model's commands.
 * While the page is on screen it reports a screen view to analytics and shows alerts sent over
 * MessagingCenter under "message".
 */
using System.ComponentModel;

using CarouselView.FormsPlugin.Abstractions;

using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;

using MinoVel.Infrastructure;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinoVel.Features.News
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetails : ContentPage
    {
        NewsDetailsViewModel _viewModel { get; }

        public NewsDetails()
        {
            InitializeComponent();
        }
        public NewsDetails(int id)
        {
            InitializeComponent();

            // The same instance serves as binding context and as the target of the command calls
            // below.
            BindingContext = _viewModel = ViewModelsFactory.GetNewsDetailsViewModel(id);
        }

        private void BindableObject_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && e.PropertyName == "Position")
            {
                CarouselViewControl carousel = sender as CarouselViewControl;

                // A negative position triggers no load.
                if (carousel == null || carousel.Position < 0)
                {
                    return;
                }

                _viewModel.LoadDetailsCommand.Execute(null);
            }
        }

        private void OnShareButtonClicked(object sender, System.EventArgs e)
        {
            _viewModel.SocialShareCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnalyticsService.TrackScreen(_viewModel.ViewTrackingName, "");

            // The page passes itself as subscriber, so the matching Unsubscribe in OnDisappearing
            // removes this handler when the page leaves the screen.
            MessagingCenter.Subscribe<MessagingCenterAlert>(this, "message", (sender) => {
                DisplayAlert(sender.Title, sender.Message, sender.Cancel);
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<MessagingCenterAlert>(this, "message");
        }
    }
}
