/*
 * Fetches an ApiMagazineRoot and returns its Issues array, passing a failure's error text on
 * unchanged.
 */
using System;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Api;

namespace Bridetia.Mobile.Services
{    
    public class JsonMagazinesService : IJsonService<Issue>
    {
        public async Task<Result<Issue[]>> Get(string url)
        {
            var r = await new JsonService<ApiMagazineRoot>().Get(url);
            return r.IsSuccess 
                ? Result.Success<Issue[]>(r.Value.Issues)
                : Result.Failure<Issue[]>(r.Error);
        }
    }
}
