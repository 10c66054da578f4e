/*
 * Holds app-wide settings and builds the news feature's objects. Init must run first: it stores
 * the area and base URL, starts banner loading and registers the image sizes. After that,
 * GetNewsRepository lazily builds one shared repository from a URL made by _getUrl, a JSON
 * service, a local cache database and a mapper that uses the registered sizes. Both view model
 * getters hand out that same repository, so the list and the details share one cache.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Mappers;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Repositories;
using Bridetia.Mobile.Services;
using System.Collections.Generic;
using MinoVel.Features.News;
using Xamarin.Forms;

namespace MinoVel
{
    public static class ViewModelsFactory
    {
        static bool _isInitialised = false;
        private static BannersRepository _banners { get; set; }
        private static string _baseUrl { get; set; }
        private static int _areaId { get; set; }

        public static Dictionary<ImageSizes, DisplayImageSize> AppImageSizes = new Dictionary<ImageSizes, DisplayImageSize>();
        public enum ImageSizes { FullSize, ThumbProportional, Squired, InterviewSmall, FullWidthList }

        public static void Init(int areaId, string baseUrl, string bannersUrl)
        {
            // Later calls return at once, so the first call's values stay, and the dictionary Adds
            // below, which would throw on a repeated key, run only once.
            if (_isInitialised) return;
            _isInitialised = true;

            _areaId = areaId;
            _baseUrl = baseUrl;

            _banners = new BannersRepository(bannersUrl);
            // Banner loading starts here, before any repository is requested; the same banners
            // repository is later passed to the news repository.
            _banners.LoadBannersCommand.Execute(null);
            var fw = AppGlobals.FullWidth;
            var fwl = AppGlobals.FullWidthList;
            var smallIw = AppGlobals.SmallWidth;


            // These keys are read by GetNewsRepository; if it runs before Init, the lookup of a
            // missing size throws.
            AppImageSizes.Add(ImageSizes.Squired, new DisplayImageSize(smallIw, smallIw, true));
            AppImageSizes.Add(ImageSizes.FullSize, new DisplayImageSize(fw, 0));
            AppImageSizes.Add(ImageSizes.ThumbProportional, new DisplayImageSize(smallIw, 0));
            AppImageSizes.Add(ImageSizes.InterviewSmall, new DisplayImageSize(fw, 200));
            AppImageSizes.Add(ImageSizes.FullWidthList, new DisplayImageSize((int)fwl, 0));
        }

        #region Repositories

        static ICacheableWithDetailsRepository<DisplayNews> _newsRepository;
        public static ICacheableWithDetailsRepository<DisplayNews> GetNewsRepository()
        {
            // The repository is built on the first call and reused by every later caller.
            if (_newsRepository != null) return _newsRepository;

            var url = _getUrl("StreamNews", 250, 300, ContentFormat.Default);

            var js = new JsonStoriesService<ApiFitsAllStory>();
            var cs = new CacheService<CacheFitsAllStories>(AppGlobals.FilePathService.GetDbPath("news.db3"));
            var newsMapper = new NewsMapper(AppImageSizes[ImageSizes.FullSize], AppImageSizes[ImageSizes.Squired]);
            _newsRepository = new CacheableWithDetailsRepository<ApiFitsAllStory, CacheFitsAllStories, DisplayNews>(url, js, cs, newsMapper, AppGlobals.InternetStatus, _banners);
            return _newsRepository;
        }

        #endregion

        #region ViewModels
        public static NewsListViewModel GetListViewModel(INavigation navigation)
        {
            return new NewsListViewModel("News", "NewsList", GetNewsRepository(), navigation, typeof(NewsDetails));
        }

        public static NewsDetailsViewModel GetNewsDetailsViewModel(int id)
        {
            return new NewsDetailsViewModel(id, "News", GetNewsRepository());
        }

        #endregion

        #region Url

        static string _getUrl(string name,
                        int min = 250,
                        int max = 300,
                        ContentFormat format = ContentFormat.Default, int areaOverride = 0)
        {
            var ar = areaOverride == 0 ? _areaId : areaOverride;
            // The base URL is followed by the endpoint name and the query. With name StreamNews,
            // area 5 and the defaults, this gives
            // StreamNews?AreaId=5&DescriptionLengthMax=300&DescriptionLengthMin=250&Format=
            // followed by the format value. An areaOverride of 0 means the area from Init is used.
            return string.Format(_baseUrl + "{0}?AreaId={1}&DescriptionLengthMax={2}&DescriptionLengthMin={3}&Format={4}",
                 name, ar, max, min, format);
        }

        #endregion
    }
}
