/*
 * Cleans HTML text for display. ToPlainText strips tags to plain text and tidies whitespace
 * through TrimLines. FixHtml rewrites markup into a flat run of paragraphs and wraps each piece
 * through FormatString.
 */
using Bridetia.Mobile.XamarinCommon;
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Bridetia.Mobile.Helpers
{
    public static class StringsHelper
    {
        public static string ToPlainText(this string html)
        {
            if (string.IsNullOrEmpty(html)) return "";
            // Paragraph ends and the three break spellings become newlines before tags are
            // dropped, so the line structure survives.
            html = html.Replace("</p>", "\n").Replace("<br>", "\n").Replace("<br/>", "\n").Replace("<br />", "\n");
            // The output can never be longer than the input, so an array of the input length is
            // enough; ind counts the characters kept.
            char[] array = new char[html.Length];
            int ind = 0;
            bool br = false;
            for (int i = 0; i < html.Length; i++)
            {
                char let = html[i];
                // Everything from '<' to the next '>' is skipped, so an unclosed '<' drops the
                // rest of the text.
                if (let == '<')
                    br = true;
                else if (let == '>')
                    br = false;
                else if (br == false)
                {
                    array[ind] = let;
                    ind++;
                }
            }
            // Entities are decoded after the tag scan, so an encoded "&lt;" stays text.
            return WebUtility.HtmlDecode(new string(array, 0, ind)).TrimLines();
        }

        /// <summary>
        /// Without Multiline, the first pattern anchors only at the start of the string, so it
        /// removes blank or whitespace-only lines at the top and none in the middle. The other two
        /// patterns strip spaces and tabs at the start and end of every line.
        /// </summary>
        public static string TrimLines(this string s, bool keepEmptyLines = false)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // preventing empty lines on top
            if (keepEmptyLines == false)
                s = Regex.Replace(s, @"^(?:[\t ]*(?:\r?\n|\r))+", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // preventing tabs and whitespaces on lines beginning
            s = Regex.Replace(s, @"^(?:[\t ]+)", "", RegexOptions.Multiline);
            // preventing tabs and whitespaces on lines endings
            s = Regex.Replace(s, @"(?:[\t ]+)$", "", RegexOptions.Multiline);
            return s;
        }

        public static string FixHtml(this string html)
        {
            try
            {
                if (string.IsNullOrEmpty(html)) return html;


                html = html.Replace("<span></span>", "").Replace("&nbsp;", " ").Replace("<p><span></span></p>", "");
                // On Android, list items turn into paragraphs and list wrappers are removed, so
                // the split below treats them like any other paragraph.
                if (Device.RuntimePlatform == Device.Android)
                {
                    html = html.Replace("li>", "p>").Replace("<ul>", "").Replace("</ul>", "");
                }

                html = Regex.Replace(html, "<div>|<div [^>]*>|<p>|<p [^>]*>", "", RegexOptions.IgnoreCase);

                // Opening div and p tags are already gone, so splitting on breaks and closing tags
                // leaves pieces of text. Empty or &nbsp;-only pieces are dropped, and the rest are
                // joined after passing through FormatString.
                return Regex.Split(html, "<br[ /]*>|</div>|</p>", RegexOptions.IgnoreCase).
                    Where(p => !string.IsNullOrEmpty(p) &&
                    !string.IsNullOrEmpty(p.Trim().Replace("&nbsp;", "")))
                    .Aggregate("", (current, p) => current + FormatString(p));
            }
            catch (Exception e)
            {
                // On failure the error is reported and html is returned as far as it had been
                // rewritten.
                ExceptionHelper.Report(e, "FixHtml");
                return html;
            }

        }

        /// <summary>
        /// Wraps a trimmed piece in a p element unless it contains list tags, in which case it is
        /// left unwrapped.
        /// </summary>
        internal static string FormatString(string s)
        {
            s = s.Replace(">&nbsp;", "> ").Trim();
            if (!Regex.IsMatch(s, "<ul[^>]*>|<li[^>]*>|</li>|</ul>", RegexOptions.IgnoreCase))
                return $"<p>{s}</p>";

            return s;
        }
    }
}
