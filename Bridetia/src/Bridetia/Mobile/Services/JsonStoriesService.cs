/*
 * Fetches an ApiTStoriesRoot<T> and returns its Stories array, passing a failure's error text on
 * unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Bridetia.Mobile.Api;

namespace Bridetia.Mobile.Services
{
    public class JsonStoriesService<T>: IJsonService<T>
    {
        public async Task<Result<T[]>> Get(string url)
        {
            var r = await new JsonService<ApiTStoriesRoot<T>>().Get(url);
            return r.IsSuccess 
                ? Result.Success(r.Value.Stories)
                : Result.Failure<T[]>(r.Error);
        }
    }
}
