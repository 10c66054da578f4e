/*
 * Holds the settings screen state for choosing the story text size and previewing it. Each value
 * change runs the command, which waits 200 ms and is cancelled if another change comes first. Only
 * the last change in a burst saves FontSize to AppGlobals, resizes the Android sample label and
 * re-raises HtmlContent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;

namespace MinoVel.Features
{
    public class SettingsViewModel : AbstractViewModel
    {
        // Cancellation token for changes in font size setting
        private CancellationTokenSource _fontChandedToken = new CancellationTokenSource();

        /// <summary>
        /// Truncates width and height and shows the scale with one decimal, e.g. 1080.4, 1920, 2
        /// gives "1080 x 1920 x 2.0".
        /// </summary>
        public string ScreenSize => $"{(int)AppGlobals.ScreenWidth} x {(int)AppGlobals.ScreenHeight} x {AppGlobals.ScreenScaleFactor.ToString("F1")}";

        public SettingsViewModel(HtmlFormattedLabel sampleLabel) : base("Settings", "Settings")
        {
            FontSize = AppGlobals.FontSize;
            ValueChangedCommand = new Command(ExecuteValueChangedCommand);

            _sampleLabel = sampleLabel;
        }

        int _fontSize;

        /// <summary>
        /// User preference in story text size
        /// </summary>
        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                SetProperty(ref _fontSize, value);

                // Raised on every assignment after SetProperty, so bindings to that name follow
                // the slider immediately.
                OnPropertyChanged("FontSizeAndroid");
            }
        }

        HtmlFormattedLabel _sampleLabel { get; }

        public string HtmlContent
        {
            get
            {
                // iOS embeds the size as inline CSS points, e.g. FontSize 18 gives font-size:18pt;
                // other platforms get plain text sized through the label.
                if (Device.RuntimePlatform != Device.iOS)
                    return "Here is the sample text for body content of the stories";

                return "<html><head></head>" +
                       $"<body style='font-size:{FontSize}pt;'>" +
                       "<p>Here is the sample text for body content of the stories</p>" +
                       "</body></html>";
            }
        }

        void ExecuteValueChangedCommand()
        {
            // Cancel existing operation
            Interlocked.Exchange(ref _fontChandedToken, new CancellationTokenSource()).Cancel();

            // The continuation runs only if the delay finished uncancelled, and on the caller's
            // synchronization context so UI objects are touched there.
            Task.Delay(TimeSpan.FromMilliseconds(200), _fontChandedToken.Token).ContinueWith(
                 (c) =>
                    {
                        AppGlobals.FontSize = FontSize;

                        if (Device.RuntimePlatform == Device.Android)
                        {
                            _sampleLabel.FontSize = FontSize;
                        }

                        OnPropertyChanged(nameof(HtmlContent));
                    },
                  CancellationToken.None,
                  TaskContinuationOptions.OnlyOnRanToCompletion,
                  TaskScheduler.FromCurrentSynchronizationContext()
             );
        }

        public ICommand ValueChangedCommand { get; }
    }
}
