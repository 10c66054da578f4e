/*
 * Display form of an event. It adds the venue, a link, start and end times, and a one-line
 * location text built from the venue's non-empty parts.
 */
using Bridetia.Mobile.Api;
using System;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayEvent : DisplayBaseWithContent
    {
        public Location Location { get; set; }

        public string EventUrl { get; set; }

        public DateTime DateStart { get; set; }

        public DateTime DateEnd { get; set; }

        public string LocationString
        {
            get
            {
                // With no venue the text is empty rather than null.
                if (Location == null)
                {
                    return "";
                }
                // Each non-empty part is followed by ", ", and then the leading comma and the
                // trailing separator are trimmed. For Name "Hall" and City "Springfield", the text
                // ",Hall, Springfield, " becomes "Hall, Springfield".
                return (","
                    + (string.IsNullOrEmpty(Location.Name) ? "" : Location.Name + ", ")
                    + (string.IsNullOrEmpty(Location.Address) ? "" : Location.Address + ", ")
                    + (string.IsNullOrEmpty(Location.City) ? "" : Location.City + ", ")
                    + (string.IsNullOrEmpty(Location.State) ? "" : Location.State + ", ")
                    + (string.IsNullOrEmpty(Location.Country) ? "" : Location.Country + ", ")).Trim().Trim(',');
            }
        }
    }
}
