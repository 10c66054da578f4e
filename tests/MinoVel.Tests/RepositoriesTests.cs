/*
 * Checks the repositories against the shared `NewsServer`, a dead address for offline runs, and a
 * per-test SQLite cache file. `BannersRepository` rotates banners loaded in the background.
 * `CacheableRepository` pages stories into `Items` and holds later pages until `UppendItems`,
 * mixing banners into `ItemsWithBanners` and falling back to the cache when the server is
 * unreachable. The details and cache-first repositories build on the same constructor arguments.
 * Online and offline repositories in one test share the cache file, so the offline results depend
 * on what the online one stored first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Bridetia.Mobile.Mappers;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Repositories;
using Bridetia.Mobile.Services;
using Xunit;

namespace MinoVel.Tests
{
    [Collection("shared")]
    public class RepositoriesTests
    {
        readonly NewsServer _server;
        readonly NewsMapper _mapper = new NewsMapper(new DisplayImageSize(360), new DisplayImageSize(75, 75, true));
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own path from
        /// `NewDbPath`.
        /// </summary>
        readonly string _cachePath = SharedFixture.NewDbPath();

        public RepositoriesTests(SharedFixture fixture)
        {
            _server = fixture.Server;
        }

        string Url(string server = null) => (server ?? _server.Url) + "/Json/StreamNews?AreaId=490&DescriptionLengthMax=300&DescriptionLengthMin=250&Format=Default";

        /// <summary>
        /// Each use asks for a fresh free port, an address where nothing listens.
        /// </summary>
        string DeadServer => $"http://127.0.0.1:{NewsServer.FreePort()}";

        CacheService<CacheFitsAllStories> Cache() => new CacheService<CacheFitsAllStories>(_cachePath);

        /// <summary>
        /// Banners as the app loads them; the first banner is taken to see that they are there.
        /// </summary>
        async Task<(BannersRepository, Banner)> Banners(string query = "")
        {
            var banners = new BannersRepository(_server.Url + "/json/banners2017" + query);
            banners.LoadBannersCommand.Execute(null);
            Banner first = null;
            // The command loads in the background, so this polls up to 100 times at 50 ms, about
            // five seconds, until a banner is there.
            for (var i = 0; i < 100 && (first = banners.GetBanner()) == null; i++) { await Task.Delay(50); }
            return (banners, first);
        }

        [Fact]
        public async Task BannersComeInTurnWithFallingIds()
        {
            var (banners, first) = await Banners();
            var next = Enumerable.Range(0, 3).Select(i => banners.GetBanner().href).ToArray();
            Assert.Equal("https://www.mediahub.example/partner/1", first.href);
            // After partner/1 the rotation goes 2, 3 and wraps back to 1.
            Assert.Equal(new[] { "partner/2", "partner/3", "partner/1" }, next.Select(h => h.Substring(h.LastIndexOf("partner"))));
            Assert.Equal((300, 100), (first.width, first.height));
            var id = banners.GetBannerId();
            // Each call returns an id one lower than the call before.
            Assert.Equal(id - 1, banners.GetBannerId());
            // A repository whose load was never run has no banner to give.
            Assert.Null(new BannersRepository(DeadServer).GetBanner());

            // The first load is answered with three banners and the second with one; done is
            // awaited before the reloaded list is checked.
            var (url, done) = SharedFixture.Serve((200, "[{\"href\":\"a\"},{\"href\":\"b\"},{\"href\":\"c\"}]"), (200, "[{\"href\":\"d\"}]"));
            var reloaded = new BannersRepository(url);
            reloaded.LoadBannersCommand.Execute(null);
            for (var i = 0; i < 100 && reloaded.GetBanner() == null; i++) { await Task.Delay(50); }
            // The polling call already took "a", so the next banner is "b".
            Assert.Equal("b", reloaded.GetBanner().href);
            reloaded.LoadBannersCommand.Execute(null);
            await done;
            await Task.Delay(500);
            // After the second load the rotation uses the new list, which holds only "d".
            Assert.Equal("d", reloaded.GetBanner().href);
        }

        [Fact]
        public async Task CacheableRepositoryPagesWithBannersAndFallsBackToTheCacheOffline()
        {
            var (banners, _) = await Banners();
            var online = new CacheableRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            await online.LoadMore();
            // The server's ids fall from 1000, so a first page of 10 is 1000 down to 991.
            Assert.Equal(Enumerable.Range(991, 10).Reverse(), online.Items.Select(s => s.Id));
            // Banners sit at 2, 7 and 12: two stories, a banner, then a banner after every four
            // stories, so 10 stories become 13 entries.
            Assert.Equal(new[] { 2, 7, 12 }, online.ItemsWithBanners.Select((s, i) => (s, i)).Where(x => x.s.Banner != null).Select(x => x.i));

            await online.LoadMore();
            Assert.Contains("MinId=991&Take=10&Format=Empty", _server.Output);
            Assert.Equal(10, online.Items.Count);
            // The second page is not added to `Items` by `LoadMore`. It waits until `UppendItems`
            // brings `Items` to 20 and `ItemsWithBanners` to 25 (20 stories, banners at 2, 7, 12,
            // 17, 22).
            Assert.True(online.HasSomethingToUppend());
            online.UppendItems();
            Assert.Equal(20, online.Items.Count);
            Assert.Equal(25, online.ItemsWithBanners.Count);

            var status = new InternetStatus();
            var offline = new CacheableRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(DeadServer), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, status, banners);
            // The dead address makes the load fail, the status goes offline, and the items come
            // from the cache file the online repository filled.
            await offline.LoadMore();
            Assert.True(status.IsOffline());
            Assert.Equal(online.Items.Select(s => s.Id), offline.Items.Select(s => s.Id));
            await offline.LoadMore();
            // Once the cache has nothing older, no further page is offered.
            Assert.False(offline.CanLoadMore());
        }

        [Fact]
        public async Task PagingStopsAfterAnEmptyPage()
        {
            var (banners, _) = await Banners();
            var repository = new CacheableRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            // Asking for 30 returns all 25 stories the server has. A short page still leaves
            // `CanLoadMore` true; only the following empty page turns it false.
            await repository.LoadMore(take: 30);
            Assert.Equal(25, repository.Items.Count);
            Assert.True(repository.CanLoadMore());
            await repository.LoadMore();
            Assert.False(repository.CanLoadMore());
            Assert.False(repository.HasSomethingToUppend());
        }

        [Fact]
        public async Task DetailsRepositoryLoadsTheTextOnDemandAndKeepsOnlyStoriesWithText()
        {
            var (banners, _) = await Banners();
            var online = new CacheableWithDetailsRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            await online.LoadMore();
            var story = online.Items.Single(s => s.Id == 998);
            // The list load leaves `Content` empty; `GetDetails` asks the server for that one
            // story and fills the text into the item already in `Items`.
            Assert.Null(story.Content);
            await online.GetDetails(998);
            Assert.StartsWith("<p>City council budget vote", story.Content);
            Assert.Contains("MinId=998&MaxId=998&Take=1", _server.Output);
            // An id that is not in `Items` throws.
            await Assert.ThrowsAsync<InvalidOperationException>(() => online.GetDetails(1));

            var offline = new CacheableWithDetailsRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(DeadServer), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            await offline.LoadMore();
            // Offline, only the story whose text was fetched comes back from the cache, so stories
            // without text are left out.
            Assert.Equal(story.Content, offline.Items.Single().Content);
        }

        [Fact]
        public async Task CacheFirstRepositoryShowsTheCacheThenAsksTheServer()
        {
            var (banners, _) = await Banners();
            var first = new CacheFirstRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            await first.LoadMore();
            // With an empty cache the first load shows 1000, 999 and 998.
            Assert.Equal(new[] { 1000, 999, 998 }, first.Items.Select(s => s.Id));

            var cached = new CacheFirstRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(Url(), new JsonStoriesService<ApiFitsAllStory>(), Cache(), _mapper, new InternetStatus(), banners);
            await cached.LoadMore();
            // The second repository shows the same three from the cache, then its server answer
            // arrives in the background; the loop waits up to about five seconds for it before
            // `UppendItems` brings the list to all 25.
            Assert.Equal(new[] { 1000, 999, 998 }, cached.Items.Select(s => s.Id));
            for (var i = 0; i < 100 && !cached.HasSomethingToUppend(); i++) { await Task.Delay(50); }
            cached.UppendItems();
            Assert.Equal(25, cached.Items.Count);
        }
    }
}
