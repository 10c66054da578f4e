/*
 * Checks the services and globals the app runs on. `CacheService` is checked for lookup, date
 * paging, upsert and delete. The magazine service reads issues from a served JSON response, and
 * the console is captured to see what opening an issue prints. `AppGlobals` is checked for screen
 * layout and the stored font size. `InternetStatus` is checked for when it raises changes and
 * alerts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Bridetia.Mobile.Mappers;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;
using Xunit;

namespace MinoVel.Tests
{
    [Collection("shared")]
    public class ServicesTests
    {
        /// <summary>
        /// The story with a given day is dated that day of December 2026 and has an empty image
        /// list.
        /// </summary>
        static CacheFitsAllStories Story(int id, int day) => new CacheFitsAllStories { Id = id, Title = "t" + id, DatePublished = new DateTime(2026, 12, day), Images = "[]" };

        [Fact]
        public async Task CacheServiceGetsPagesUpsertsAndDeletes()
        {
            var cache = new CacheService<CacheFitsAllStories>(SharedFixture.NewDbPath());
            foreach (var day in new[] { 1, 2, 3, 4, 5 }) { await cache.UpsertAsync(Story(day, day)); }

            Assert.Equal("t3", (await cache.GetById(3)).Value.Title);
            // An unknown id gives a failure result rather than an exception.
            Assert.True((await cache.GetById(9)).IsFailure);

            // Pages hold stories dated strictly before the given date, newest first, up to the
            // count. With Dec 4 the story of day 4 is left out, and nothing before Dec 1 gives a
            // failure, not an empty list.
            var page = await cache.GetListByDate(DateTime.MaxValue, 2);
            Assert.Equal(new[] { 5, 4 }, page.Value.Select(s => s.Id));
            page = await cache.GetListByDate(new DateTime(2026, 12, 4), 20);
            Assert.Equal(new[] { 3, 2, 1 }, page.Value.Select(s => s.Id));
            Assert.True((await cache.GetListByDate(new DateTime(2026, 12, 1))).IsFailure);

            var changed = Story(3, 3);
            changed.Title = "changed";
            // Upserting an existing id replaces the row, so the count stays 5.
            await cache.UpsertAsync(changed);
            Assert.Equal("changed", (await cache.GetById(3)).Value.Title);
            Assert.Equal(5, (await cache.GetListByDate(DateTime.MaxValue)).Value.Count);

            await cache.DeleteByIdAsync(5);
            // Deleting old rows with Dec 2 removes only day 1, so rows strictly older than the
            // date go and day 2 stays.
            await cache.DeleteOldAsync(new DateTime(2026, 12, 2));
            Assert.Equal(new[] { 4, 3, 2 }, (await cache.GetListByDate(DateTime.MaxValue)).Value.Select(s => s.Id));
        }

        [Fact]
        public async Task MagazinesReadIssuesAndOpenThemWithAnAnalyticsEvent()
        {
            // The first request gets one issue and the second a 500 error, which the last
            // assertion relies on.
            var (url, _) = SharedFixture.Serve((200, "{\"MagazineID\":7,\"MagazineName\":\"Ports\",\"Issues\":[{\"Id\":31,\"Feature\":\"Winter ports\",\"FeatureDescription\":\"Ice and trade\"," +
                    "\"PageWidthOriginal\":1000,\"PageHeightOriginal\":1400,\"PagesUrl\":\"https://mag.example/pages?id=31\",\"IssueDateFormated\":\"2026-12\"," +
                    "\"CanonicalUrl\":\"https://mag.example/31\",\"PdfUrl\":\"https://mag.example/31.pdf\"}]}"),
                (500, "{\"Message\":\"An error has occurred.\"}"));

            var issues = await new JsonMagazinesService().Get(url + "magazine");
            var issue = new DisplayIssueMapper().ToDisplay(issues.Value.Single());
            Assert.Equal(("Winter ports", "Ice and trade"), (issue.Title, issue.Description));
            // The 1000x1400 page scaled to width 300 gives 420. The cover source adds page=1 and
            // width=300 to `PagesUrl`.
            Assert.Equal((300, 420), (issue.CoverImage.Width, issue.CoverImage.Height));
            Assert.Equal("https://mag.example/pages?id=31&page=1&width=300", issue.CoverImage.Src);

            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                await Task.Delay(1100);
                issue.View.Execute(null);
                issue.DownloadPDF.Execute(null);
            }
            finally
            {
                Console.SetOut(console);
            }
            // The PDF follows within a second of the view, so only the view opens a browser.
            Assert.Contains("[browser] https://mag.example/31 toolbar 21,101,192", output.ToString());
            Assert.DoesNotContain("31.pdf", output.ToString());
            Assert.Contains("[analytics] Magazines ViewIssue", output.ToString());
            // The analytics label is built from the issue date, and the value sent is -1.
            Assert.Contains("Label=MaritimeLogistics-2026-12, Value=-1", output.ToString());
            Assert.Contains("[analytics] Magazines DownloadPDF", output.ToString());

            // A malformed URL and a 500 response both give failure results.
            Assert.True((await new JsonMagazinesService().Get("not a url")).IsFailure);
            Assert.True((await new JsonMagazinesService().Get(url + "magazine")).IsFailure);
        }

        [Fact]
        public void AppGlobalsLayOutTheScreenAndStoreTheFontSize()
        {
            Assert.Equal((360, 640, 3.0), (AppGlobals.ScreenWidth, AppGlobals.ScreenHeight, AppGlobals.ScreenScaleFactor));
            Assert.Equal((360, 300, 75), (AppGlobals.FullWidth, AppGlobals.FullWidthList, AppGlobals.SmallWidth));
            // The padded full width is 20 less than the 360 screen width.
            Assert.Equal(340, AppGlobals.FullWidthPadding);

            Assert.Equal(14, AppGlobals.FontSize);
            AppGlobals.FontSize = 21;
            Assert.Equal(21, AppGlobals.FontSize);
            Assert.Equal(21, AppGlobals.FontSizeAndroid);
            // The font size is also stored under "fontsize" in the application properties.
            Assert.Equal(21, Application.Current.Properties["fontsize"]);
            // A size of zero is rejected with `ArgumentOutOfRangeException`.
            Assert.Throws<ArgumentOutOfRangeException>(() => AppGlobals.FontSize = 0);
        }

        [Fact]
        public void InternetStatusAlertsOnceWhenGoingOfflineAndWaitsBeforeTrying()
        {
            var status = new InternetStatus();
            var changes = "";
            var alerts = 0;
            status.OnlineStatusChange += (s, online) => changes += online + " ";
            // Alerts sent under "message" are counted; the subscription is removed in finally so
            // later tests are not counted.
            MessagingCenter.Subscribe<MessagingCenterAlert>(this, "message", alert => alerts++);
            try
            {
                status.GoOffline();
                // Going offline a second time raises no further change. After going online,
                // `GoOffline` with an empty string raises a change but no alert, which leaves one
                // alert and the changes False True False.
                status.GoOffline();
                Assert.True(status.IsOffline());
                Assert.False(status.CanAccessInternet());
                status.GoOnline();
                status.GoOffline("");
            }
            finally
            {
                MessagingCenter.Unsubscribe<MessagingCenterAlert>(this, "message");
            }
            Assert.Equal(1, alerts);
            Assert.Equal("False True False ", changes);
        }
    }
}
