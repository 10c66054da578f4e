/*
 * Extends a story with title, description, canonical URL and a Banner object.
 */
using Bridetia.Mobile.Models;

namespace Bridetia.Mobile.Interfaces
{
    public interface IStoryWithBanner : IStory
    {
        string Title { get; set; }
        string Description { get; set; }
        string CanonicalUrl { get; set; }
        Banner Banner { get; set; }
    }
}
