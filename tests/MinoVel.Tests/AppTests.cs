/*
 * End-to-end tests that start the app on a Phone against a NewsServer, touch it with the phone
 * program's typed commands (tap, scroll, refresh, swipe, slide, rotate, back) and check the screen
 * text, the phone's output and the server's request log. ServerFixture starts one server for the
 * "app" collection, and xUnit runs that collection's tests one after another. Each test makes and
 * disposes its own Phone. Giving a later Phone the same home from Phone.NewHome keeps the stored
 * font size and the stories read before. In screen text, "label [N]" shows N as the font size, as
 * the settings test proves.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace MinoVel.Tests
{
    /// <summary>
    /// Made once for the "app" collection and disposed by xUnit after its last test, so every
    /// AppTests test talks to the same server.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public NewsServer Server { get; } = new NewsServer(NewsServer.FreePort());

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// Binds the name in [Collection("app")] to ServerFixture; without it xUnit could not supply
    /// AppTests' constructor argument.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// The app's jobs, run from MainActivity on the phone stand-in against the news server
    /// stand-in, with a person's touches.
    /// </summary>
    [Collection("app")]
    public class AppTests
    {
        readonly NewsServer _server;

        public AppTests(ServerFixture fixture)
        {
            _server = fixture.Server;
        }

        [Fact]
        public void StartShowsNewestStoriesWithBannersAndTwoColumnsOnWideScreens()
        {
            using var phone = new Phone(_server.Url);
            // rows[0] is the screen's row 1. On the first page, banners sit at indices 2 and 7
            // among the stories, with 13 rows in all.
            var rows = phone.Rows;
            Assert.StartsWith("row 1: Harbour expansion approved | Anna Berg | 13 Dec 2026 | image: https://img.mediahub.example/w75h75c/1000.jpg", rows[0]);
            Assert.Contains("New rail link opens", rows[1]);
            Assert.Contains("image: https://ads.mediahub.example/banner", rows[2]);
            Assert.Contains("image: https://ads.mediahub.example/banner", rows[7]);
            Assert.Equal(13, rows.Length);

            // The rotated, wider screen puts two stories in one row joined by " || ", so the
            // second story moves up into row 1.
            phone.Touch("rotate");
            Assert.Contains("row 1: Harbour expansion approved", phone.Rows[0]);
            Assert.Contains(" || New rail link opens", phone.Rows[0]);
        }

        [Fact]
        public void ScrollingToTheLastStoryLoadsTheNextPage()
        {
            using var phone = new Phone(_server.Url);
            Assert.DoesNotContain("Fishing quotas agreed", phone.Screen);
            phone.Touch("scroll");
            Assert.Contains("Fishing quotas agreed", phone.WaitFor("Fishing quotas agreed"));
            // MinId=991 asks for the stories after 991, the last of the first page, whose ids run
            // down from 1000. Take=10 is the page size.
            Assert.Contains("MinId=991&Take=10", _server.Output);
        }

        [Fact]
        public void PullToRefreshLoadsTheNewestStoriesAgain()
        {
            using var phone = new Phone(_server.Url);
            phone.Touch("scroll");
            phone.WaitFor("Fishing quotas agreed");
            // Refresh must replace the list, not add to it: the second page's story is gone and
            // the newest is row 1 again.
            var screen = phone.Touch("refresh");
            Assert.DoesNotContain("Fishing quotas agreed", screen);
            Assert.Contains("row 1: Harbour expansion approved", screen);
        }

        [Fact]
        public void TappingAStoryOpensItsDetailsWithItsText()
        {
            using var phone = new Phone(_server.Url);
            phone.Touch("tap City council budget vote");
            var screen = phone.WaitFor("full report");
            // The details page shows the title at size 17, story 998's w360 image, and the text at
            // 14, the slider's starting size in the settings test.
            Assert.Contains("== News ==", screen);
            Assert.Contains("label [17]: City council budget vote", screen);
            Assert.Contains("image: https://img.mediahub.example/w360/998.jpg", screen);
            Assert.Contains("label [14]: City council budget vote – full report.", screen);
        }

        [Fact]
        public void SwipingShowsTheNextStoryWithItsText()
        {
            using var phone = new Phone(_server.Url);
            phone.Touch("tap Harbour expansion approved");
            phone.Touch("swipe left");
            var screen = phone.WaitFor("New rail link opens – full report.");
            Assert.Contains("label [17]: New rail link opens", screen);
            // MinId and MaxId both 999 select the single id between them, inclusive, so swiping
            // fetches only the next story.
            Assert.Contains("MinId=999&MaxId=999&Take=1", _server.Output);
        }

        [Fact]
        public void SharingHandsTitleDescriptionAndLinkToTheShareSheet()
        {
            using var phone = new Phone(_server.Url);
            phone.Touch("tap New rail link opens");
            phone.Touch("tap Share");
            // The share sheet gets the title, the description (which here begins with the title)
            // and the story link.
            Assert.Matches(@"\[share\] New rail link opens \| New rail link opens\. The story so far.* \| https://www\.mediahub\.example/news/999", phone.Output);
        }

        [Fact]
        public void TappingABannerOpensItsLinkInTheBrowser()
        {
            using var phone = new Phone(_server.Url);
            var banner = phone.Rows[2];
            // "banner" is six characters long, so this is the character right after it in the
            // image URL. Reading it from row 3 keeps the test right for whichever banner shows.
            var number = banner[banner.IndexOf("banner") + 6];
            phone.Touch("tap ads.mediahub.example");
            Assert.Contains($"[browser] https://www.mediahub.example/partner/{number}", phone.Output);
        }

        [Fact]
        public void SettingsStoreTheFontSizeAcrossARestart()
        {
            // One home for both phones, so what the first phone stores is there when the second
            // starts.
            var home = Phone.NewHome();
            using (var phone = new Phone(_server.Url, home))
            {
                var screen = phone.Touch("tap gear.png");
                Assert.Contains("== Settings ==", screen);
                Assert.Contains("label [22]: MinoVel 2.0", screen);
                Assert.Contains("slider: 14 (8 to 32)", screen);
                Assert.Contains("label [14]: Here is the sample text for body content of the stories", screen);
                Assert.Contains("label [16]: 360 x 640 x 3.0", screen);
                Assert.Contains("label [16]: 360", screen);

                screen = phone.Touch("slide 20");
                Assert.Contains("label [20]: Here is the sample text for body content of the stories", screen);
            }
            using (var phone = new Phone(_server.Url, home))
            {
                Assert.Contains("slider: 20 (8 to 32)", phone.Touch("tap gear.png"));
                phone.Touch("back");
                phone.Touch("tap Harbour expansion approved");
                Assert.Contains("label [20]: Harbour expansion approved – full report.", phone.WaitFor("full report"));
            }
        }

        [Fact]
        public void SettingsButtonsOpenTheSupportAddressAndTheWebsite()
        {
            using var phone = new Phone(_server.Url);
            phone.Touch("tap gear.png");
            phone.Touch("tap Support");
            Thread.Sleep(1000);
            phone.Touch("tap Website");
            Assert.Contains("[open] mailto:support@mediahub.example", phone.Output);
            Assert.Contains("[browser] https://www.mediahub.example/ toolbar 21,101,192", phone.Output);
        }

        [Fact]
        public void OfflineTheCacheServesStoriesReadBeforeUntilTheServerAnswersAgain()
        {
            // A port of its own, so this test can stop its server and start another at the same
            // address without touching the shared one.
            var port = NewsServer.FreePort();
            var home = Phone.NewHome();
            using (var server = new NewsServer(port))
            using (var phone = new Phone(server.Url, home))
            {
                phone.Touch("tap Port traffic hits record");
                phone.WaitFor("full report");
            }
            // The server is disposed, so the address is built from the port. The same home still
            // holds what the first phone cached.
            using (var phone = new Phone($"http://127.0.0.1:{port}", home))
            {
                // (char)10 splits the output into lines; the connection error must be alerted
                // exactly once.
                Assert.Single(phone.Output.Split((char)10), l => l.StartsWith("[alert] Error: Can't access Internet"));
                Assert.Contains("Can't connect to the server. Pull to refresh news list.", phone.Screen);
                // Only the story opened on the first phone is listed.
                Assert.Equal("row 1: Port traffic hits record | 12 Dec 2026 | image: https://img.mediahub.example/w75h75c/997.jpg", phone.Rows.Single());

                // A new server on the old port, so the address the phone already uses answers
                // again.
                using var server = new NewsServer(port);
                Thread.Sleep(TimeSpan.FromSeconds(31));
                var screen = phone.Touch("refresh");
                Assert.DoesNotContain("Can't connect to the server", screen);
                Assert.Contains("row 1: Harbour expansion approved", screen);
            }
        }
    }
}
