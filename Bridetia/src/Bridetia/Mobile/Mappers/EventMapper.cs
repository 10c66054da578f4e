/*
 * Converts events between three shapes: the API Event, the flat EventCache record used for
 * storage, and the DisplayEvent shown on screen. ToStore packs the nested Location and image list
 * into JSON strings. The cache overload of ToDisplay unpacks those strings, and then both
 * ToDisplay overloads pick big and small images at the sizes given to the constructor. Neither
 * overload catches exceptions, so a malformed stored string reaches the caller.
 */
using Newtonsoft.Json;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Models.Cache;
using Bridetia.Mobile.Models.Display;
using System.Collections.Generic;

namespace Bridetia.Mobile.Mappers
{
    public class EventMapper : AbstractMapperWithImages, IMapper<Event, EventCache, DisplayEvent> 
    {
        public EventMapper(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize) : base(bigImageSize, smallImageSize)
        {
        }

        public DisplayEvent ToDisplay(Event item)
        {
            return new DisplayEvent
            {
                Location = item.Location,
                BigImage = GetResizedImage(item.Images, _bigImageSize),
                SmallImage = GetResizedImage(item.Images, _smallImageSize),
                CanonicalUrl = item.CanonicalUrl,
                DateEnd = item.DateEnd,
                DatePublished = item.DatePublished,
                DateStart = item.DateStart,
                Description = item.Description,
                EventUrl = item.EventUrl,
                Id = item.Id,
                Title = item.Title,
                Content = item.Content
            };
        }

        public DisplayEvent ToDisplay(EventCache item)
        {
            // Images must be the JSON that ToStore wrote, so changing the serialized shape in one
            // method without the other breaks reading of rows already in the cache.
            var images = JsonConvert.DeserializeObject<List<Image>>(item.Images);
            return new DisplayEvent
            {
                Location = string.IsNullOrEmpty(item.Location) ? null : JsonConvert.DeserializeObject<Location>(item.Location),
                BigImage = GetResizedImage(images, _bigImageSize),
                SmallImage = GetResizedImage(images, _smallImageSize),
                CanonicalUrl = item.CanonicalUrl,
                DateEnd = item.DateEnd,
                DatePublished = item.DatePublished,
                DateStart = item.DateStart,
                Description = item.Description,
                EventUrl = item.EventUrl,
                Id = item.Id,
                Title = item.Title,
                Content = item.Content
            };
        }

        public EventCache ToStore(Event item)
        {
            return new EventCache
            {
                Location = item.Location == null ? "" : JsonConvert.SerializeObject(item.Location),
                Images = JsonConvert.SerializeObject(item.Images),
                CanonicalUrl = item.CanonicalUrl,
                DateEnd = item.DateEnd,
                DatePublished = item.DatePublished,
                DateStart = item.DateStart,
                Description = item.Description,
                EventUrl = item.EventUrl,
                Id = item.Id,
                Title = item.Title,
                Content = item.Content
            };
        }
    }
}
