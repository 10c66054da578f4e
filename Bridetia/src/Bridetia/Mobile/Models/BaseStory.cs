/*
 * Common story shape that the API and cache models derive from. It carries identity, text content,
 * authorship, ranking and links. Implementing IStoryWithContent lets the repositories read
 * Content.
 */
using Bridetia.Mobile.Interfaces;
using System;

namespace Bridetia.Mobile.Models
{
    public class BaseStory : IStoryWithContent
    {
        public int Id { get; set; }

        public DateTime DatePublished { get; set; }
        public string Content { get; set; }
        public string AuthorName { get; set; }

        public string Name { get; set; }
        public bool IsPublished { get; set; }

        public int Rank { get; set; }
        public string Title { get; set; }

        public string CanonicalUrl { get; set; }
        public string Description { get; set; }
        public string YoutubeUrl { get; set; }
    }
}
