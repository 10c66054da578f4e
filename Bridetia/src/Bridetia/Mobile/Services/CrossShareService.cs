/*
 * Opens links in the in-app browser and shows the system share sheet through Plugin.Share's
 * CrossShare API. Where CrossShare is not supported, links go to Device.OpenUri.
 */
using System;
using System.Threading.Tasks;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Services
{
    public static class CrossShareService
    {
        public static void OpenBrowser(string url) {
            if (string.IsNullOrEmpty(url)) { return; }
            // Calls within one second of the last open are dropped; the time is recorded before
            // the link opens.
            if ((DateTime.Now - _lastOpenOn).TotalSeconds < 1) { return; }
            _lastOpenOn = DateTime.Now;
            if (!CrossShare.IsSupported) {
                Device.OpenUri(new Uri(url));
                return;
            }
            // mailto links always go to the system handler, never to the in-app browser.
            if (url.StartsWith("mailto:")) {
                Device.OpenUri(new Uri(url));
                return;
            }
            var shareColor = (Color)Application.Current.Resources["Primary"];
            // Xamarin color parts run from 0 to 1 and ShareColor takes 0 to 255, so 0.5 becomes
            // 127.
            var barColor = new ShareColor((int)(shareColor.R*255), (int)(shareColor.G*255), (int)(shareColor.B*255));
            var controlColor = new ShareColor(255, 255, 255);
            var browserOptions = new BrowserOptions {
                    ChromeShowTitle = true, 
                    ChromeToolbarColor = barColor, 
                    SafariBarTintColor = barColor, 
                    SafariControlTintColor = controlColor,
                    UseSafariReaderMode = false,
                    UseSafariWebViewController = true,
                };

            CrossShare.Current.OpenBrowser(url, browserOptions);
        }

        /// <summary>
        /// Returns false when sharing is unsupported or throws; otherwise it returns the plugin's
        /// own result.
        /// </summary>
        public static async Task<bool> SocialShare(string title, string text, string url = null)
        {
            if (!CrossShare.IsSupported) { return false; }
            try
            {
                return await CrossShare.Current.Share(new ShareMessage{ 
                    Title = title,
                    Text = text,
                    Url = url,
                }, null);
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(SocialShare));
                return false;
            }
        }
        private static DateTime _lastOpenOn = DateTime.MinValue;
    }

}
