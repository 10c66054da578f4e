// Stand-in for Mono.Android on the phone stand-in: only the members the Android head calls, with
// the display of a 1080 x 1920 px phone at density 3.
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed values, whereas Android reports the device's real display. Every Context shares
        /// this one Resources.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Content
{
    public class Context
    {
        public virtual Android.Content.Res.Resources Resources => Android.App.Application.Context.Resources;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        internal void Create(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public class Application
    {
        class ApplicationContext : Android.Content.Context
        {
            public override Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        }

        public static Android.Content.Context Context { get; } = new ApplicationContext();
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        N = 24,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always P (28), whatever the device runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Android.Content.Context context)
        {
        }
    }
}

namespace Android.Text
{
    public interface ISpanned
    {
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0
    }

    public static class Html
    {
        class Spanned : ISpanned
        {
            readonly string _text;

            public Spanned(string text)
            {
                _text = text;
            }

            public override string ToString() => _text;
        }

        /// <summary>
        /// Paragraphs and line breaks become newlines, other tags go and entities are decoded.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            // Strips tags with regular expressions and keeps no styling spans, unlike Android,
            // whose Html.FromHtml builds styled text.
            var text = Regex.Replace(source ?? "", @"</p>|<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new Spanned(WebUtility.HtmlDecode(text).Trim());
        }

        [Obsolete("deprecated")]
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public enum BufferType
        {
            Normal,
            Spannable,
            Editable
        }

        public TextView(Android.Content.Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public float TextSize { get; set; }

        public void SetText(Android.Text.ISpanned text, BufferType type)
        {
            // Ignores the buffer type and keeps only the plain text, dropping any styling, unlike
            // Android.
            Text = text.ToString();
        }
    }
}
