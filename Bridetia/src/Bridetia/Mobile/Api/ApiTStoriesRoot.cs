/*
 * Wraps an array of stories of type TStory together with the paging statistics for that page.
 */
namespace Bridetia.Mobile.Api
{
    public class ApiTStoriesRoot<TStory>
    {
        public TStory[] Stories
        { get; set; }
        public Stats Stats
        { get; set; }
    }
}
