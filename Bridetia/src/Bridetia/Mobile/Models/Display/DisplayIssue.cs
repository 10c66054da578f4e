/*
 * An issue as shown on screen. It exposes Feature and FeatureDescription under the Title and
 * Description names that the story interfaces use, and adds a cover image, a banner and two
 * commands. Each command opens a link in the browser through CrossShareService. It then logs an
 * analytics event labelled with the issue's formatted date.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayIssue :Issue, IStoryWithBanner
    {
        public DisplayImage CoverImage
        { get; set; }

        /// <summary>
        /// Reads and writes pass straight through to Feature, so Title and Feature always hold the
        /// same value.
        /// </summary>
        public string Title
        {
            get { return Feature; }
            set { Feature = value; }
        }

        public string Description
        {
            get { return FeatureDescription; }
            set { FeatureDescription = value; }
        }

        public Banner Banner
        { get; set; }

        public string ViewUrl
        {
            get
            {
                return CanonicalUrl;
            }
        }

        public ICommand View { get; }
        public ICommand DownloadPDF { get; }

        /// <summary>
        /// The commands are created once here. Their properties are get-only, so bindings always
        /// see these same instances.
        /// </summary>
        public DisplayIssue()
        {
            View = new Command(ExecuteViewCommand);
            DownloadPDF = new Command(ExecutePdfCommand);
        }

        private async void ExecuteViewCommand()
        {
            CrossShareService.OpenBrowser(ViewUrl);
            AnalyticsService.TrackEvent("Magazines", "ViewIssue", "MaritimeLogistics-" + IssueDateFormated, -1);
        }

        private async void ExecutePdfCommand()
        {
            CrossShareService.OpenBrowser(PdfUrl);
            AnalyticsService.TrackEvent("Magazines", "DownloadPDF", "MaritimeLogistics-" + IssueDateFormated, -1);
        }

    }
}
