/*
 * Turns an API Image into a DisplayImage sized for a target box. Both ToDisplayImage overloads
 * pass the original dimensions and the requested size to GetResizedImage. GetResizedImage
 * validates the request, builds a size token with SrcBuilder and computes the displayed width and
 * height, and ResizedImage packs these into an ImageStruct. The token replaces the "[size]"
 * placeholder in the image's SrcTemplate, so the URL and the reported dimensions come from the
 * same request.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Models.Display;
using System;
using System.Runtime.CompilerServices;

namespace Bridetia.Mobile.Helpers
{
    public static class ImageResizer
    {
        /// <summary>
        /// Zero for w or h means that side is omitted, but not both; GetResizedImage throws
        /// BadImageFormatException for 0 x 0 or for any negative size.
        /// </summary>
        public static DisplayImage ToDisplayImage(this Image image, int w = 0, int h = 0, bool crop = false, bool pad = false)
        {
            var r = GetResizedImage(image.OriginalWidth, image.OriginalHeight, w, h, crop, pad);
            return new DisplayImage()
            {
                Width = r.Width,
                Height = r.Height,
                Src = image.SrcTemplate.Replace("[size]", r.SrcSizeString),
                Caption = image.Caption
            };
        }

        /// <summary>
        /// Works like the other overload, with width, height, crop and pad all taken from a
        /// DisplayImageSize.
        /// </summary>
        public static DisplayImage ToDisplayImage(this Image image, DisplayImageSize size)
        {
            var r = GetResizedImage(image.OriginalWidth, image.OriginalHeight, size.Width, size.Height, size.Crop, size.Pad);
            return new DisplayImage()
            {
                Width = r.Width,
                Height = r.Height,
                Src = image.SrcTemplate.Replace("[size]", r.SrcSizeString),
                Caption = image.Caption
            };
        }

        /// <summary>
        /// If either new side is zero or negative, the original size is kept; the size token is
        /// stored either way.
        /// </summary>
        private static ImageStruct ResizedImage ( int originalWidth, int originalHeight, string newSrc, int newW = 0, int newH = 0)
        {
            var result = new ImageStruct();
            result.SrcSizeString = newSrc;
            if (newW <= 0 || newH <= 0)
            {
                result.Width = originalWidth;
                result.Height = originalHeight;
            }
            else
            {
                result.Width = newW;
                result.Height = newH;
            }
            return result;
        }

        private static ImageStruct GetResizedImage(int originalWidth, int originalHeight, int w, int h, bool crop = false, bool pad = false)
        {

            if (w == 0 && h == 0) throw new BadImageFormatException("Image size can't be 0 x 0");
            if (w < 0 || h < 0) throw new BadImageFormatException("Image size can't be negative");

            string src = SrcBuilder(w, h, crop, pad);
            var resultWidth = w;
            var resultingHeight = h;
            // height is given, width is omitted
            if (w == 0)
            {
                // A height-only request never upscales: an original of 1200x800 with h=300 gives
                // height 300 and width 300*1200/800 = 450, while h=1000 keeps the height at 800.
                // Integer division truncates the width.
                resultingHeight = Math.Min(h, originalHeight);
                resultWidth = resultingHeight * originalWidth / originalHeight;
                return ResizedImage(originalWidth, originalHeight, src, resultWidth, resultingHeight);
            }

            //width is given, height is omitted
            if (h == 0)
            {
                // This mirrors the height-only case for a width-only request: 1200x800 with w=600
                // gives 600x400, and widths above the original are capped.
                resultWidth = Math.Min(originalWidth, w);
                resultingHeight = resultWidth * originalHeight / originalWidth;
                return ResizedImage(originalWidth, originalHeight, src, resultWidth, resultingHeight);
            }

            //No crop, No pad. Proportional resize
            if (!crop && !pad)
            {
                var widthRatio = (decimal)originalWidth / w;
                var heightRatio = (decimal)originalHeight / h;
                // The larger ratio belongs to the side that must shrink most, so the result fits
                // inside the box: 800x600 into 400x400 gives ratios 2 and 1.5, so the ratio is 2
                // and the result is 400x300. A ratio below 1 means the image already fits, so the
                // original size is kept.
                var ratio = Math.Max(widthRatio, heightRatio);
                if (ratio < 1)
                    return ResizedImage(originalWidth, originalHeight, src);
                return ResizedImage(originalWidth, originalHeight, src, (int)(originalWidth / ratio), (int)(originalHeight / ratio));
            }

            //pad == true, padding is true
            if (pad)
            {
                //if one of new dimensions is below old dimension return new dimension
                if (w < originalWidth || h < originalHeight)
                {
                    // If the image exceeds the box on either side, the box size itself is
                    // returned; otherwise the zeros below make ResizedImage fall back to the
                    // original size.
                    return ResizedImage(originalWidth, originalHeight, src, w, h);
                }

                //if both of new dimensions reach the original - return original 
                return ResizedImage(originalWidth, originalHeight, src, 0, 0);
            }

            //crop == true but pad == false
            return ResizedImage(originalWidth, originalHeight, src, Math.Min(originalWidth, w), Math.Min(originalHeight, h));
        }

        /// <summary>
        /// Appends only the parts that are set, in the fixed order w, h, c, pad: w=200, h=0 with
        /// crop true gives "w200c".
        /// </summary>
        private static string SrcBuilder (int w, int h, bool crop, bool pad)
        {
            var r = new System.Text.StringBuilder();
            if (w > 0) r.Append("w").Append(w);
            if (h > 0) r.Append("h").Append(h);
            if (crop) r.Append("c");
            if (pad) r.Append("pad");
            return r.ToString();
        }
    }

    /// <summary>
    /// Carries the computed dimensions and size token from GetResizedImage back to the
    /// ToDisplayImage overloads.
    /// </summary>
    struct ImageStruct
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string SrcSizeString { get; set; }
    }
}
