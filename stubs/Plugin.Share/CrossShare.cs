// Stand-in for the Xam.Plugin.Share package (not served here). Opening a browser and sharing
// belong to the phone: this writes what it would open or share to the console and answers true.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;

        public static IShare Current { get; } = new ConsoleShare();

        class ConsoleShare : IShare
        {
            public Task<bool> OpenBrowser(string url, BrowserOptions options = null)
            {
                // Of the options, only ChromeToolbarColor is printed. ChromeShowTitle and the
                // Safari settings, which the plugin applies to the real browser, are ignored in
                // this stub.
                var color = options?.ChromeToolbarColor;
                Console.WriteLine($"[browser] {url}" + (color == null ? "" : $" toolbar {color.R},{color.G},{color.B}"));
                return Task.FromResult(true);
            }

            public Task<bool> Share(ShareMessage message, ShareOptions options = null)
            {
                Console.WriteLine($"[share] {message.Title} | {message.Text} | {message.Url}");
                return Task.FromResult(true);
            }
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public interface IShare
    {
        Task<bool> OpenBrowser(string url, BrowserOptions options = null);
        Task<bool> Share(ShareMessage message, ShareOptions options = null);
    }

    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareOptions
    {
    }

    public class ShareColor
    {
        public ShareColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
    }

    public class BrowserOptions
    {
        public bool ChromeShowTitle { get; set; }
        public ShareColor ChromeToolbarColor { get; set; }
        public ShareColor SafariBarTintColor { get; set; }
        public ShareColor SafariControlTintColor { get; set; }
        public bool UseSafariReaderMode { get; set; }
        public bool UseSafariWebViewController { get; set; }
    }
}
