/*
 * Checks the mappers that turn API models into cache rows and cache rows or API models into
 * display models. Events make the full trip through `CacheService`. The story mappers for videos,
 * blog posts and interviews are checked from both the API model and the cache row. Every mapper
 * takes the big and small `DisplayImageSize` it uses for the images of each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Mappers;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Models.Cache;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Services;
using Xunit;

namespace MinoVel.Tests
{
    [Collection("shared")]
    public class MappersTests
    {
        /// <summary>
        /// `Big` sets only a width of 360, and `Small` is a 75x75 crop.
        /// </summary>
        static readonly DisplayImageSize Big = new DisplayImageSize(360);
        static readonly DisplayImageSize Small = new DisplayImageSize(75, 75, true);

        /// <summary>
        /// The first image has no size, and every expected source names a.jpg, so the mappers pass
        /// over the zero-sized entry.
        /// </summary>
        static List<Image> Images() => new List<Image>
        {
            new Image { OriginalWidth = 0, OriginalHeight = 0, SrcTemplate = "https://img.example/[size]/none.jpg" },
            new Image { OriginalWidth = 1200, OriginalHeight = 800, SrcTemplate = "https://img.example/[size]/a.jpg" },
        };

        [Fact]
        public async Task EventsGoFromApiToCacheToDisplayOnceEach()
        {
            var mapper = new EventMapper(Big, Small);
            var cache = new CacheService<EventCache>(SharedFixture.NewDbPath());
            var item = new Event
            {
                Id = 5, Title = "Port days", DatePublished = new DateTime(2026, 12, 1), DateStart = new DateTime(2027, 1, 10),
                Location = new Location { Name = "Hall", City = "Oslo", Country = "Norway" }, Images = Images(), Content = "<p>Come</p>",
            };

            // Upserting the same Id twice leaves one row, which the Single call below relies on.
            await cache.UpsertAsync(mapper.ToStore(item));
            await cache.UpsertAsync(mapper.ToStore(item));
            var stored = (await cache.GetListByDate(DateTime.MaxValue)).Value;

            var display = mapper.ToDisplay(stored.Single());
            Assert.Equal(("Port days", new DateTime(2027, 1, 10), "<p>Come</p>"), (display.Title, display.DateStart, display.Content));
            Assert.Equal("Hall, Oslo, Norway", display.LocationString);
            // The 1200x800 image scaled to width 360 gives a height of 360*800/1200 = 240.
            Assert.Equal(("https://img.example/w360/a.jpg", 240), (display.BigImage.Src, display.BigImage.Height));
            Assert.Equal("https://img.example/w75h75c/a.jpg", display.SmallImage.Src);
            // Mapping straight from the API model builds the same location string as mapping from
            // the cache.
            Assert.Equal("Hall, Oslo, Norway", mapper.ToDisplay(item).LocationString);

            // An event with no location and null images maps to an empty location string and no
            // big image, with no exception.
            var bare = mapper.ToDisplay(mapper.ToStore(new Event { Id = 6, Images = null }));
            Assert.Equal("", bare.LocationString);
            Assert.Null(bare.BigImage);
        }

        [Fact]
        public void VideosBlogPostsAndInterviewsMapFromApiAndFromCache()
        {
            var story = new ApiFitsAllStory
            {
                Id = 9, Title = "Launch", Name = "Ola Nord", AuthorName = "Kari", YoutubeUrl = "https://video.example/9",
                Content = "<iframe width=\"640\" height=\"360\"></iframe>", Images = Images(),
            };
            var video = new DisplayVideoMapper(Big, Small);
            var blog = new DisplayBlogPostMapper(Big, Small);
            var interview = new DisplayInterviewMapper(Big, Small);

            foreach (var shown in new[] { video.ToDisplay(story), video.ToDisplay(video.ToStore(story)) })
            {
                Assert.Equal(("Launch", "Kari", "https://video.example/9"), (shown.Title, shown.AuthorName, shown.YoutubeUrl));
                Assert.Equal("https://img.example/w75h75c/a.jpg", shown.SmallImage.Src);
                // The 640x360 iframe is scaled to width 340, which gives 340*360/640 = 191.25,
                // kept as 191.
                Assert.Equal((340, 191), (shown.VideoWidth, shown.VideoHeight));
            }
            Assert.Equal("Kari", blog.ToDisplay(blog.ToStore(story)).AuthorName);
            Assert.Equal(("Ola Nord", "https://img.example/w360/a.jpg"), (interview.ToDisplay(story).Name, interview.ToDisplay(story).BigImage.Src));

            // A cache row whose Images text is not JSON maps to null rather than throwing.
            Assert.Null(video.ToDisplay(new CacheFitsAllStories { Id = 1, Images = "not json" }));
        }

        [Theory]
        [InlineData("<iframe src=\"x\"></iframe>")]
        [InlineData("<iframe width=\"0\" height=\"360\"></iframe>")]
        [InlineData(null)]
        public void VideoHeightIsZeroForMarkupWithoutAUsableSize(string content)
        {
            // Markup with no width, with a zero width, and null content all give a height of 0.
            Assert.Equal(0, new DisplayVideo { Content = content }.VideoHeight);
        }
    }
}
