/*
 * Adds loading details by id to the paged repository, for display items that also carry content.
 */
using Bridetia.Mobile.Interfaces;
using System.Threading.Tasks;

namespace Bridetia.Mobile.Repositories
{
    public interface ICacheableWithDetailsRepository<TDisplay> : ICacheableRepository<TDisplay>
        where TDisplay : IStoryWithBanner, IStoryWithContent, new()
    {
        Task GetDetails(int id);
    }
}
