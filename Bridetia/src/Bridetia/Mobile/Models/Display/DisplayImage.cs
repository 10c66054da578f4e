/*
 * Image as laid out on screen: its source URL, a caption, and the pixel width and height to draw
 * it at.
 */
using Bridetia.Mobile.Interfaces;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayImage
    {
        public string Src
        { get; set; }

        public string Caption
        { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
