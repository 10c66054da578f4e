/*
 * Extends a story with a single Content string.
 */
namespace Bridetia.Mobile.Interfaces
{
    public interface IStoryWithContent : IStory
    {
        string Content { get; set; }
    }
}
