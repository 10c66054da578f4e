/*
 * Starts the app by setting its global identity, analytics and view-model factory, then shows the
 * news list inside a navigation page. When the app starts, it also starts App Center crash and
 * analytics reporting.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Bridetia.Mobile.Services;
using Xamarin.Forms;

namespace MinoVel
{
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            const int screenWidth = 490;

            // AppGlobals must be set first, because the analytics call below reads its name,
            // version, id and screen size.
            AppGlobals.Init("MinoVel", "2.0", "com.examplepublisher.MinoVel", "com.examplepublisher.MinoVel", "com.examplepublisher.MinoVel");

            // The integer casts drop any fraction, so a 411.4 by 731.4 screen is sent as 411x731.
            AnalyticsService.Init("UA-XXXXXXXXX-X", AppGlobals.AppName, AppGlobals.AppVersion, AppGlobals.AppId, (int)AppGlobals.ScreenWidth + "x" + (int)AppGlobals.ScreenHeight, "", null);
            InitializeComponent();

            DLToolkit.Forms.Controls.FlowListView.Init();

            // MINOVEL_SERVER points the app at another news server, e.g. one on this machine.
            var server = System.Environment.GetEnvironmentVariable("MINOVEL_SERVER") ?? "https://app.newsfeed.example";
            // The factory receives the fixed width of 490, not the device width.
            ViewModelsFactory.Init(screenWidth, server + "/Json/", server + "/json/banners2017?websiteid=4006&group=300x100&random=true");

            MainPage = new NavigationPage(new Features.News.NewsList()) { Title = AppGlobals.AppName };
        }

        protected override void OnStart()
        {
            AppCenter.Start("ios=YOUR_IOS_APP_SECRET;uwp=YOUR_UWP_APP_SECRET;android=YOUR_ANDROID_APP_SECRET;", typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
