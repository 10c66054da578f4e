/*
 * Video display model that sizes an embedded player. The width is the screen width minus 20. The
 * height keeps the aspect ratio read from the width and height attributes in Content.
 */
using System;
using System.Text.RegularExpressions;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;

namespace Bridetia.Mobile.Models.Display
{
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
                    // Takes the first height="N" and width="N" attributes, matched
                    // case-insensitively. For width="640" height="360" on a 400-wide screen,
                    // VideoWidth is 380 and the result is 380*360/640 = 213 after integer
                    // division.
                    int height = int.Parse(Regex.Match(Content, "height=\"(\\d+)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline).Groups[1].Value);
                    int width = int.Parse(Regex.Match(Content, "width=\"(\\d+)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline).Groups[1].Value);
                    return VideoWidth * height / width;
                }
                // Markup without a size (FormatException) or with zero width
                // (DivideByZeroException) is reported like any other failure.
                catch (Exception e)
                {
                    ExceptionHelper.Report(e, nameof(VideoHeight));
                    // Zero tells callers that no size could be worked out.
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
