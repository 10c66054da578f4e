/*
 * Event data covering its dates, venue, link, text and images. It implements IStoryWithContent, so
 * the details repository can test its Content like any other story.
 */
using System;
using System.Collections.Generic;
using Bridetia.Mobile.Interfaces;

namespace Bridetia.Mobile.Api
{
    public class Event : IStoryWithContent
    {
        public int Id { get; set; }
        public DateTime DatePublished { get; set; }
        public Location Location { get; set; }
        public string EventUrl { get; set; }

        public string Title { get; set; }

        public string CanonicalUrl { get; set; }
        public DateTime DateStart { get; set; }

        public DateTime DateEnd { get; set; }

        public string Description { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Starts as an empty list, so an event that is never given images still reads as an empty
        /// list.
        /// </summary>
        public List<Image> Images { get; set; } = new List<Image>();
    }
}
