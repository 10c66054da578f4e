/*
 * Banner with a source, a link and a size string. Width and height parse the size string:
 * "300x250" gives 300 and 250. Both are multiplied by the static scale, which all banners share.
 */
using System;
using System.Linq;

namespace Bridetia.Mobile.Models
{
    public class Banner
    {
        public string src { get; set; }
        public string info { get; set; }
        public string href { get; set; }

        public static int scale = 1;

        public int width { get { return scale * int.Parse(info.Split('x').FirstOrDefault()); } }
        public int height { get { return scale * int.Parse(info.Split('x').LastOrDefault()); } }
    }
}
