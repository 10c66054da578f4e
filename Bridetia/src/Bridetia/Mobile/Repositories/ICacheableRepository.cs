/*
 * Describes a paged repository of banner-carrying stories kept in observable collections; LoadMore
 * takes ten items by default, and CanLoadMore can be told to ignore preloaded items.
 */
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.XamarinCommon;
using System.Threading.Tasks;

namespace Bridetia.Mobile.Repositories
{
    public interface ICacheableRepository<TDisplay>where TDisplay : IStoryWithBanner, new()
    {
        ObservableRangeCollection<TDisplay> Items { get; }
        ObservableRangeCollection<TDisplay> ItemsWithBanners { get; }

        void Clear();
        bool CanLoadMore(bool ignorePreloaded = false);
        Task LoadMore(bool fullContent = false, int take = 10);
        void UppendItems();
        bool HasSomethingToUppend();
        void Refresh();
    }
}
