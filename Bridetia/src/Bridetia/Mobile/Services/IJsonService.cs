/*
 * Gets a URL's data as an array of T, wrapped in a success-or-failure Result.
 */
using CSharpFunctionalExtensions;
using System.Threading.Tasks;

namespace Bridetia.Mobile.Services
{
    public interface IJsonService<T>
    {
        Task<Result<T[]>> Get(string url);
    }
}
