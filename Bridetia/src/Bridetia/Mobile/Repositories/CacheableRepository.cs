/*
 * Repository that keeps the base class's loading and caching unchanged and treats every API item
 * as cacheable.
 */
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Result = CSharpFunctionalExtensions.Result;

namespace Bridetia.Mobile.Repositories
{
    public class CacheableRepository<TApi, TCacheable, TDisplay> : AbstractCacheableRepository<TApi, TCacheable, TDisplay>
        where TCacheable : class, IStory, new()
        where TDisplay : class, IStoryWithBanner, new()
    {
        public CacheableRepository(string baseUrl, IJsonService<TApi> api, CacheService<TCacheable> cacheService, IMapper<TApi, TCacheable, TDisplay> mapper, InternetStatus internetStatus, BannersRepository banners)
            : base(baseUrl, api, cacheService, mapper, internetStatus, banners)
        {
        }

        /// <summary>
        /// Accepts every item whatever it contains, unlike the details repository, which requires
        /// non-empty Content.
        /// </summary>
        override protected bool _isCacheable(TApi item)
        {
            return true;
        }

    }
}
