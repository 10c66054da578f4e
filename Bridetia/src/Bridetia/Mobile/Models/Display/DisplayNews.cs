/*
 * News display model that adds an author and a caption built from it. A null author yields just
 * "by ".
 */
using Newtonsoft.Json.Linq;
using Bridetia.Mobile.XamarinCommon;
using Bridetia.Mobile.Helpers;
using Xamarin.Forms;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayNews : DisplayBaseWithContent
    {
        public string AuthorName { get; set; }

        public string ByName { get { return "by " + AuthorName; } }
        
    }
}
