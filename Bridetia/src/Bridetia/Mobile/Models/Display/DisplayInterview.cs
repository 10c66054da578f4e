/*
 * Interview display model: content plus a Name.
 */
using Newtonsoft.Json;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayInterview : DisplayBaseWithContent
    {
        public string Name
        {
            get; set;
        }
    }
}
