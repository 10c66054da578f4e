using Bridetia.Mobile.Services;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayImageSize
    {
        /// <summary>
        /// h defaults to 0 and c, p to false.
        /// </summary>
        public DisplayImageSize(int w, int h = 0, bool c = false, bool p = false)
        {
            Width = w;
            Height = h;
            Crop = c;
            Pad = p;
        }

        public int Width
        {
            get; set;
        }

        public int Height
        {
            get; set;
        }

        public bool Crop
        {
            get; set;
        }

        public bool Pad
        {
            get; set;
        }
    }
}
