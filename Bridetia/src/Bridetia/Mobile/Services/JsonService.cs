using System;
using System.Net.Http;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Newtonsoft.Json;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Services
{
    public class JsonService<T>
    {
        /// <summary>
        /// Static inside a generic class, so there is one lazily created client per T, each with a
        /// 20-second timeout.
        /// </summary>
        private static HttpClient _client { get;set; } = null;
        public async Task<Result<T>> Get(string url)
        {
            try
            {
                // A malformed URL, timeout, network error, error status or JSON error all end in
                // the catch and come back as a failed Result.
                var uri = new Uri(url);
                if (_client == null)
                {
                    _client = new HttpClient{ Timeout = new TimeSpan(0,0,20) };
                }
                var response = await _client.GetAsync(uri);
                // An error status fails even when its body is JSON.
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync();
                return Result.Success(JsonConvert.DeserializeObject<T>(json));
            }
            catch (Exception e)
            {
                ExceptionHelper.Report(e, nameof(Get));
                return Result.Failure<T>(e.Message);
            }
        }
    }
}
