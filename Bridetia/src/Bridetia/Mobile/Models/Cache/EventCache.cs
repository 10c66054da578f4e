/*
 * Flat record for one cached event. It is stored as a row of a SQLite table with one column per
 * property and is exposed through IStory.
 */
using Newtonsoft.Json;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using SQLite;
using System;

namespace Bridetia.Mobile.Models.Cache
{
    /// <summary>
    /// Cache row for events; Location and Images are held as strings.
    /// </summary>
    public class EventCache : IStory
    {
        /// <summary>
        /// Id is the SQLite primary key, so no two cached events can share an Id.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public DateTime DatePublished { get; set; }
        public string Location { get; set; }
        public string EventUrl { get; set; }

        public string Title { get; set; }

        public string CanonicalUrl { get; set; }
        public DateTime DateStart { get; set; }

        public DateTime DateEnd { get; set; }

        public string Description { get; set; }

        public string Content { get; set; }
        public string Images { get; set; }

    }
}
