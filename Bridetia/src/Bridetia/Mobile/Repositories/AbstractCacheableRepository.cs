/*
 * Pages stories from a web API, falling back to a local SQLite cache, and feeds them to two
 * bindable lists: Items, and ItemsWithBanners, which also gets a banner after the second story and
 * after every fourth one from there. LoadMore tries _loadFromAPI first and reads the cache only
 * when that fails. Both loaders hand mapped items to _storeItems, which holds new ones in
 * _itemsPreloaded until UppendItems shows them. Paging follows the last known item: its Id for the
 * API and its DatePublished for the cache. CanLoadMore checks the locks that both loaders keep.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Repositories
{
    public abstract class AbstractCacheableRepository<TApi, TCacheable, TDisplay> : ICacheableRepository<TDisplay>
            where TCacheable : class, IStory, new()
            where TDisplay : class, IStoryWithBanner, new()
    {
        public ObservableRangeCollection<TDisplay> Items { get; } =
            new ObservableRangeCollection<TDisplay>();
        public ObservableRangeCollection<TDisplay> ItemsWithBanners { get; } =
            new ObservableRangeCollection<TDisplay>();
        /// <summary>
        /// Mapped items waiting to be shown; UppendItems empties it into Items and
        /// ItemsWithBanners.
        /// </summary>
        protected List<TDisplay> _itemsPreloaded { get; } = new List<TDisplay>();

        protected bool _isLoadingMore;
        /// <summary>
        /// When set, the next _storeItems call shows its items at once; UppendItems resets it.
        /// </summary>
        protected bool _addImmediately;
        protected bool _adding;

        /// <summary>
        /// Dates whose cache query is running or returned no rows; Cache empties the list whenever
        /// it stores an item, so the cache can be read again.
        /// </summary>
        private readonly List<DateTime> _lockedCacheMinDates = new List<DateTime>();
        /// <summary>
        /// Ids sent as MinId in an API request that has not finished; _loadFromAPI empties the list
        /// when the request ends.
        /// </summary>
        protected List<int> _lockedAPI = new List<int>();

        protected AbstractCacheableRepository(
            string baseUrl, IJsonService<TApi> api,
            CacheService<TCacheable> cacheService,
            IMapper<TApi, TCacheable, TDisplay> mapper,
            InternetStatus internetStatus,
            BannersRepository banners)
        {
            _baseUrl = baseUrl;
            _api = api;
            _cacheService = cacheService;
            _mapper = mapper;
            _internetStatus = internetStatus;
            _banners = banners;
        }

        public void Clear()
        {
            Items.Clear();
            ItemsWithBanners.Clear();
            _itemsPreloaded.Clear();
        }

        public void Refresh() {
            Items.Refresh();
            ItemsWithBanners.Refresh();
        }
        /// <summary>
        /// Says no while a load runs, while more than 20 items are preloaded (unless
        /// ignorePreloaded), or while the last item's Id is locked. Offline, it also says no once
        /// the cache came back empty for the last item's date, or for DateTime.MaxValue when
        /// nothing is loaded.
        /// </summary>
        public virtual bool CanLoadMore(bool ignorePreloaded = false)
        {
            if (_isLoadingMore) { return false; }
            if (!ignorePreloaded && _itemsPreloaded.Count > 20) { return false; }

            var lastItem = _getLastItem();
            if (lastItem != null && _lockedAPI.Contains(lastItem.Id)) {
                return false;
            }

            if (_internetStatus.CanAccessInternet()) { return true; }
            var minDate = lastItem?.DatePublished ?? DateTime.MaxValue;
            if (_lockedCacheMinDates.Contains(minDate)) { return false; }
            return true;
        }

        /// <summary>
        /// Only a failed API load reaches the cache; an empty or skipped API page still counts as
        /// success. The take argument is passed only to the API, and the cache always reads 20.
        /// </summary>
        public virtual async Task LoadMore(bool fullContent = false, int take = 10)
        {
            if (_isLoadingMore) { return; }
            if (!CanLoadMore()) { return; }
            _isLoadingMore = true;

            var fromApi = await _loadFromAPI(0, fullContent, take);
            if (fromApi.IsSuccess)
            {
                _isLoadingMore = false;
                return;
            }

            await _loadFromCache(0,20);

            _isLoadingMore = false;
        }
        /// <summary>
        /// A newly stored item may be older than a date that had no rows, so the locked dates are
        /// dropped.
        /// </summary>
        protected virtual async Task Cache(TApi[] items)
        {
            foreach (var item in items)
            {
                if (!_isCacheable(item)) { continue; }
                var cacheItem = _mapper.ToStore(item);
                await _cacheService.UpsertAsync(cacheItem);
                _lockedCacheMinDates.Clear();
            }
        }
        protected abstract bool _isCacheable(TApi item);

        private string _baseUrl { get; }
        private IJsonService<TApi> _api { get; }
        private CacheService<TCacheable> _cacheService { get; }
        private IMapper<TApi, TCacheable, TDisplay> _mapper { get; }
        private InternetStatus _internetStatus { get; }
        private BannersRepository _banners { get; }

        protected virtual void _updateItems(IEnumerable<TDisplay> items){ }

        /// <summary>
        /// Items whose Id is already in Items go to _updateItems, which does nothing unless
        /// overridden; the rest are preloaded. They are shown at once only when _addImmediately is
        /// set or nothing is shown yet, so the first page appears without a call to UppendItems.
        /// </summary>
        protected virtual void _storeItems(IEnumerable<TDisplay> items)
        {
            var arIems = items as TDisplay[] ?? items.ToArray();
            if (!arIems.Any()) {return;}

            var itemsToUpdate = arIems.Where(
                    i => Items.Any(addedItem => addedItem.Id == i.Id));
            _updateItems(itemsToUpdate);

            var updated = arIems.Where(
                    i => Items.All(addedItem => addedItem.Id != i.Id));
            _itemsPreloaded.AddRange(updated);
            if (_addImmediately || !Items.Any()) {UppendItems(); }
        }
        public virtual bool HasSomethingToUppend()
        {
            return _itemsPreloaded.Any();
        }
        /// <summary>
        /// The preload list is copied and emptied before insertion; an error while inserting is
        /// written to the console and that batch is dropped. _adding is reset on every exit.
        /// </summary>
        public virtual void UppendItems()
        {
            try {
                _adding = true;
                if (!_itemsPreloaded.Any()){  _adding = false; return; };
                var items = new List<TDisplay>(_itemsPreloaded);
                _itemsPreloaded.Clear();
                _addImmediately = false;
                try
                {
                    var itemsToInsert = new List<TDisplay>();
                    var itemsWithBannersToInsert = new List<TDisplay>();
                    // idx counts on from the current end of Items, so the spacing carries across
                    // calls. With Items empty and five new stories, idx runs 1 to 5 and (idx-2)%4
                    // is 0 only at 2, so one banner follows the second story.
                    var idx = Items.Count;
                    foreach (var item in items)
                    {
                        idx++;
                        itemsToInsert.Add(item);
                        itemsWithBannersToInsert.Add(item);
                        if ((idx-2)%4==0) {
                            // GetBanner returns null when no banners are loaded, and then the slot
                            // is skipped; a banner row gets a negative Id from GetBannerId.
                            var nextBanner = _banners.GetBanner();
                            if (nextBanner != null)
                            {
                                var banner = new TDisplay {
                                    Id = _banners.GetBannerId(),
                                    Banner = nextBanner,
                                };
                                itemsWithBannersToInsert.Add(banner);
                            }
                        }
                    }
                    // Banners go only into ItemsWithBanners, so the Items count that sets the
                    // spacing counts stories alone.
                    Items.AddRange(itemsToInsert, NotifyCollectionChangedAction.Add);
                    ItemsWithBanners.AddRange(itemsWithBannersToInsert, NotifyCollectionChangedAction.Add);
                    Refresh();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
             }
            finally {
                _adding = false;
            }
        }

        /// <summary>
        /// Returns the last preloaded item, or the last shown one, or null when both lists are
        /// empty.
        /// </summary>
        protected TDisplay _getLastItem()
        {
            return _itemsPreloaded.Any()
                ? _itemsPreloaded.Last()
                : Items.Any()
                    ? Items.Last()
                    : default;
        }
        /// <summary>
        /// With id 0 it loads the page after the last item, sending its Id as MinId, or 0 when
        /// nothing is loaded. Any other id fetches that single item. Parameters are appended with
        /// '&amp;', so _baseUrl is expected to carry a query string already.
        /// </summary>
        protected async Task<Result> _loadFromAPI(int id = 0, bool fullContent = false, int take = 10)
        {
            if (!_internetStatus.CanAccessInternet())
            {
                return Result.Failure<TApi[]>("Can't access internet");
            }
            var url = _baseUrl;
            if (id == 0)
            {
                var minId = _getLastItem()?.Id ?? 0;
                // A locked MinId means that page is already being requested; returning success
                // stops LoadMore from reading the cache.
                if (minId > 0) { 
                    if (_lockedAPI.Contains(minId))
                    {
                        return Result.Success();
                    }
                    _lockedAPI.Add(minId);
                }
                url += "&MinId=" + minId;
                url += "&Take=" + take;

                // Unless full content is wanted, any Format parameter in the base URL is replaced
                // with ContentFormat.Empty.
                if (!fullContent)
                {
                    url = _removeGetParameter(url, "Format");
                    url += "&Format=" + ContentFormat.Empty;
                }
            }
            else {
                url += "&MinId=" + id;
                url += "&MaxId=" + id;
                url += "&Take=" + 1;
            }
            var fromApi = await _api.Get(url);
            // Success marks the app online. Items are shown or preloaded before they are cached.
            if (fromApi.IsSuccess)
            {
                _internetStatus.GoOnline();
                if (!fromApi.Value.Any()) { return Result.Success(); }
                _storeItems(fromApi.Value.Select(_mapper.ToDisplay));
                await Cache(fromApi.Value);
                _lockedAPI.Clear();
                return Result.Success();
            }
            // A failure unlocks the page and marks the app offline, which can show an alert.
            _lockedAPI.Clear();
            _internetStatus.GoOffline();
            return Result.Failure(fromApi.Error);
        }

        /// <summary>
        /// With id 0 the date is locked before the query and unlocked only when rows come back.
        /// GetListByDate fails when no rows match, so an exhausted cache keeps the date locked and
        /// later calls fail at once.
        /// </summary>
        protected async Task<Result> _loadFromCache(int id = 0, int take = 20)
        {
            if (id == 0)
            {
                var existing = _getLastItem();
                var minDate = existing?.DatePublished ?? DateTime.MaxValue;
                if (_lockedCacheMinDates.Contains(minDate))
                {
                    return Result.Failure("There is no cache");
                }
                _lockedCacheMinDates.Add(minDate);
                var r = await _cacheService.GetListByDate(minDate, take);
                if (r.IsFailure)
                {
                    return Result.Failure(r.Error);
                }

                _lockedCacheMinDates.Remove(minDate);
                _storeItems(r.Value.Select(_mapper.ToDisplay));
                return Result.Success();
            }
            else {
                var cacheItem = await _cacheService.GetById(id);
                if (cacheItem.IsFailure) {
                    return Result.Failure(cacheItem.Error);
                }
                _storeItems(new [] {cacheItem.Value}.Select(_mapper.ToDisplay));
                return Result.Success();
            }

        }
        /// <summary>
        /// Drops the parameter and its value, with its leading '&amp;', or with its trailing
        /// '&amp;' if there is no leading one. For "a=1&amp;Format=Full&amp;b=2" the result is
        /// "a=1&amp;b=2".
        /// </summary>
        private static string _removeGetParameter(string queryString, string parameterToRemove)
        {
            var keysToRemove = $"(&{parameterToRemove}=[^&]+|{parameterToRemove}=[^&]+&?)";
            return Regex.Replace(queryString, keysToRemove, "");
        }
    }
}
