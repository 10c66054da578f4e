using System;
using System.Text.RegularExpressions;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Models.Display
{
    /// <summary>
    /// Video story; size is taken from the embed markup in Content.
    /// </summary>
    public class DisplayVideo : DisplayBaseWithContent
    {
        public string YoutubeUrl { get; set; }
        public string AuthorName { get; set; }

        public int VideoHeight
        {
            get
            {
                try
                {
                    // Keeps the embed aspect ratio: width 640, height 360 and VideoWidth 300 give
                    // 168.
                    int height = int.Parse(Regex.Match(Content, "height=\"(\\d+)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline).Groups[1].Value);
                    int width = int.Parse(Regex.Match(Content, "width=\"(\\d+)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline).Groups[1].Value);
                    // Zero width throws DivideByZeroException, which the ArgumentException handler
                    // does not catch.
                    return VideoWidth * height / width;
                }
                catch (ArgumentException e)
                {
                    ExceptionHelper.Report(e, nameof(VideoHeight));
                    return 0;
                }
            }
        }

        public int VideoWidth
        {
            get
            {
                try
                {
                    // Screen width less 20 for margins.
                    return (int)AppGlobals.ScreenWidth - 20;
                }
                catch (ArgumentException e)
                {
                    ExceptionHelper.Report(e, nameof(VideoWidth));
                    return 0;
                }
            }
        }
    }
}
