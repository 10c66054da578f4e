using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Models;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;

namespace Bridetia.Mobile.Repositories
{
    /// <summary>
    /// Holds the banner list loaded by LoadBannersCommand and hands banners out in rotation.
    /// </summary>
    public class BannersRepository
    {
        public Command LoadBannersCommand { get;}
        private string _url { get; }
        private readonly JsonService<List<Banner>> _jsonBanners =
            new JsonService<List<Banner>>();
        private List<Banner> banners{ get; set; } = new List<Banner>();
        private object lockable = new object();
        public BannersRepository(string url) {
            _url = url;
            LoadBannersCommand = new Command(async () => await ExecuteLoadBannersCommand());
        }

        private async Task ExecuteLoadBannersCommand()
        {
            var loaded = await _jsonBanners.Get(_url);
            // A failed load keeps the previous list.
            if (loaded.IsFailure) { return; }
            lock(lockable) {
                banners = loaded.Value;
                // A shorter list starts the rotation again from its first banner.
                idx = idx < banners.Count ? idx : 0;
            }
        }

        private int idx = 0;
        /// <summary>
        /// Static, so ids decrease across all instances: -1, -2, -3 and so on; the decrement is
        /// atomic, so no two threads get the same id.
        /// </summary>
        private static int _bannerId = 0;
        public int GetBannerId()
        {
            return Interlocked.Decrement(ref _bannerId);
        }
        public Banner GetBanner()
        {
            lock(lockable) {
                // Returns null when no banners are loaded.
                if (!banners.Any()) { return default; }
                var banner = banners[idx];
                // Wraps to the start; with 3 banners the order is 0, 1, 2, 0.
                idx = idx + 1 < banners.Count ? idx + 1 : 0;
                return banner;
            }
        }

    }
}
