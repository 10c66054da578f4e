/*
 * A BaseStory as received from the API, adding category and image lists that start empty.
 */
using Bridetia.Mobile.Api;
using System.Collections.Generic;

namespace Bridetia.Mobile.Models
{
    public class ApiFitsAllStory : BaseStory
    {
        public List<Category> Categories { get; set; } = new List<Category>();

        public List<Image> Images { get; set; } = new List<Image>();
    }
}
