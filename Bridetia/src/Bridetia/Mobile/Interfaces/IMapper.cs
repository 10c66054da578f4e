/*
 * Maps one API item into a storable story and a display item; the display form can also come from
 * an already stored story.
 */
namespace Bridetia.Mobile.Interfaces
{
    public interface IMapper<in TApi, TCacheable, out TDisplay> where TCacheable : class, IStory, new()
    {
        TCacheable ToStore(TApi item);
        TDisplay ToDisplay(TApi item);
        TDisplay ToDisplay(TCacheable item);
    }
}
