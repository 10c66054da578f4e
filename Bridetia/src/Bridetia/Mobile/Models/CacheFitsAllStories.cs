/*
 * Cache row form of a story. Id is re-declared with new to mark it as the SQLite primary key, and
 * images are held as one string.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using SQLite;

namespace Bridetia.Mobile.Models
{
    public class CacheFitsAllStories : BaseStory
    {
        [PrimaryKey]
        public new int Id { get; set; }

        public string Images { get; set; }
    }
}
