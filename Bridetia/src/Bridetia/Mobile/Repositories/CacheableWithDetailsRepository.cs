/*
 * Repository for stories whose full text is fetched on demand. GetDetails fills one listed item's
 * Content, trying the cache first and then the API. Only items with content count as cacheable.
 * Loaded items do not replace the list; this override copies their content onto the matching items
 * already listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Result = CSharpFunctionalExtensions.Result;

namespace Bridetia.Mobile.Repositories
{
    public class CacheableWithDetailsRepository<TApi, TCacheable, TDisplay> : AbstractCacheableRepository<TApi, TCacheable, TDisplay>, ICacheableWithDetailsRepository<TDisplay>
        where TApi : IStoryWithContent
        where TCacheable : class, IStory, new()
        where TDisplay : class, IStoryWithBanner, IStoryWithContent, new()
    {
        public CacheableWithDetailsRepository(string baseUrl, IJsonService<TApi> api, CacheService<TCacheable> cacheService, IMapper<TApi, TCacheable, TDisplay> mapper, InternetStatus internetStatus, BannersRepository banners)
            : base(baseUrl, api, cacheService, mapper, internetStatus, banners)
        {
        }

        public async Task GetDetails(int id)
        {
            // First throws if the id is not in Items, so GetDetails works only for items already
            // listed.
            var item = Items.First(i => i.Id == id);
            if (!string.IsNullOrEmpty(item.Content))
            {
                // An item that already has content needs no loading.
                return;
            }
            try
            {
                var loaded = await _loadFromCache(id, 20);
                if (loaded.IsSuccess)
                {
                    // A cache hit ends here and the API is not called.
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                // Logs and rethrows, so a cache error reaches the caller and the API is never
                // tried.
                throw;
            }
            await _loadFromAPI(id, false, 10);
        }

        override protected bool _isCacheable(TApi item)
        {
            // Items without content are not cacheable, so list entries that lack text stay out of
            // the cache.
            return !string.IsNullOrEmpty(item.Content);
        }

        override protected void _updateItems(IEnumerable<TDisplay> items)
        {
            foreach (var item in items)
            {
                // Items without content are skipped, which leaves any text already on the listed
                // item intact.
                if (!string.IsNullOrEmpty(item.Content))
                {
                    // First throws if a loaded item's id is not already in Items.
                    var existing = Items.First(i => i.Id == item.Id);
                    existing.Content = item.Content;
                }
            }
        }
    }
}
