/*
 * Base for mappers that turn API images into display images. Subclasses pass a big and a small
 * size when constructed, then call GetResizedImage with one of them and get null when no usable
 * image exists.
 */
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Helpers;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Mappers
{
    public abstract class AbstractMapperWithImages
    {
        public AbstractMapperWithImages(DisplayImageSize bigImageSize, DisplayImageSize smallImageSize)
        {
            _bigImageSize = bigImageSize;
            _smallImageSize = smallImageSize;
        }

        /// <summary>
        /// Returns the first image with positive dimensions, or null if none or on error.
        /// </summary>
        protected static DisplayImage GetResizedImage(IEnumerable<Image> images, DisplayImageSize size)
        {
            try
            {
                
                // Reuses the array when images already is one, so the sequence is enumerated only
                // once for both the Any and First scans below.
                var imagesArray = images as Image[] ?? images.ToArray();
                if (!imagesArray.Any(i => i.OriginalHeight > 0 && i.OriginalWidth > 0))
                {
                    return null;
                }
                // First cannot throw here because Any has already confirmed a match. For example,
                // images sized 600x0 and 600x400 yield the second one.
                var image = imagesArray.First(i => i.OriginalHeight > 0 && i.OriginalWidth > 0);
                return image?.ToDisplayImage(size);
            }
            catch (Exception e)
            {
                // A null images argument throws inside the try and ends up here, so callers get
                // null rather than an exception.
                ExceptionHelper.Report(e, nameof(GetResizedImage));
                return null;
            }
        }

        protected DisplayImageSize _bigImageSize { get; }

        protected DisplayImageSize _smallImageSize { get; }
    }
}
