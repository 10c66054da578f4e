/*
 * Mutable request for a resized image: a target width, an optional height, and crop and pad flags,
 * handed to mappers that build display images.
 */
using Bridetia.Mobile.Services;

namespace Bridetia.Mobile.Models.Display
{
    public class DisplayImageSize
    {
        /// <summary>
        /// height defaults to 0 and crop, pad to false.
        /// </summary>
        public DisplayImageSize(int width, int height = 0, bool crop = false, bool pad = false)
        {
            Width = width;
            Height = height;
            Crop = crop;
            Pad = pad;
        }

        /// <summary>
        /// Setters are public, so one size instance shared between mappers can be changed after
        /// construction.
        /// </summary>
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
