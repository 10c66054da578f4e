/*
 * Repository that shows cached stories first and then refreshes them from the API. On the first
 * load it reads the cache. If the cache read fails, it awaits a small API fetch; otherwise it
 * starts a full API refresh without waiting. Later loads always fetch from the API at offset 0. A
 * private counter allows at least four loads before the base class's paging rule applies.
 */
using System.Linq;
using System.Threading.Tasks;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Repositories
{
    public class CacheFirstRepository<TApi, TCacheable, TDisplay> : AbstractCacheableRepository<TApi, TCacheable, TDisplay>
        where TCacheable : class, IStory, new()
        where TDisplay : class, IStoryWithBanner, new()
    {
        private int _counter = 0;

        public CacheFirstRepository(string baseUrl, IJsonService<TApi> api, CacheService<TCacheable> cacheService, IMapper<TApi, TCacheable, TDisplay> mapper, InternetStatus internetStatus, BannersRepository banners)
            : base(baseUrl, api, cacheService, mapper, internetStatus, banners)
        {
        }

        public override bool CanLoadMore(bool ignorePreloaded = false)
        {
            // True while fewer than four loads have started. After that it is true only while
            // fewer than ten items are held and the base class also allows more.
            return _counter < 4 || (Items.Count < 10 && base.CanLoadMore(ignorePreloaded));
        }

        public override async Task LoadMore(bool fullContent = false, int take = 10)
        {
            if (_isLoadingMore)
            {
                return;
            }

            if (!CanLoadMore())
            {
                return;
            }
            // Counted before loading, so every started load uses up one of the four guaranteed
            // loads.
            _counter++;
            _isLoadingMore = true;
            if (Items.Any())
            {
                await _loadFromAPI(0, fullContent, 100);
            }
            else
            {
                var resultFromCache = await _loadFromCache(0, 100);
                if (resultFromCache.IsFailure)
                {
                    await _loadFromAPI(0, fullContent, 3);
                }
                else
                {
                    // Not awaited, so _isLoadingMore is cleared while this refresh may still be
                    // running.
                    _loadFromAPI(0, false, 100);
                }
            }
            _isLoadingMore = false;
        }

        override protected bool _isCacheable(TApi item)
        {
            return true;
        }

    }
}
