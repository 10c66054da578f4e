/*
 * Checks the image, HTML and text helpers the display models rely on. Images are resized through
 * `DisplayImageSize` and named by filling the source template. HTML is turned into plain text or
 * rebuilt as flat paragraphs. The Android label renderer is driven with each new text, and
 * `DisplayNews` is checked to keep `ContentHtml` in step with `Content`.
 */
using System;
using Bridetia.Mobile.Api;
using Bridetia.Mobile.Helpers;
using Bridetia.Mobile.Models.Display;
using Bridetia.Mobile.XamarinCommon;
using Xunit;

namespace MinoVel.Tests
{
    [Collection("shared")]
    public class HelpersTests
    {
        /// <summary>
        /// The 1000x500 original is twice as wide as tall, so every expected size below keeps that
        /// 2:1 ratio unless crop or pad is set; the [size] part of the template is replaced by the
        /// size token.
        /// </summary>
        static readonly Image Original = new Image { OriginalWidth = 1000, OriginalHeight = 500, SrcTemplate = "https://img.example/[size]/a.jpg", Caption = "c" };

        /// <summary>
        /// Worked cases: a width of 800 alone gives 800x400, and a height of 300 alone gives
        /// 600x300. A 400x400 box fits to 400x200, or stays 400x400 with pad. Requests past the
        /// original are capped at 1000x500 while the token keeps the requested numbers (w2000).
        /// Crop fills the box exactly, but never beyond the original width (2000x300 crop gives
        /// 1000x300).
        /// </summary>
        [Theory]
        [InlineData(800, 0, false, false, 800, 400, "w800")]
        [InlineData(2000, 0, false, false, 1000, 500, "w2000")]
        [InlineData(0, 300, false, false, 600, 300, "h300")]
        [InlineData(0, 900, false, false, 1000, 500, "h900")]
        [InlineData(400, 400, false, false, 400, 200, "w400h400")]
        [InlineData(2000, 2000, false, false, 1000, 500, "w2000h2000")]
        [InlineData(400, 400, false, true, 400, 400, "w400h400pad")]
        [InlineData(2000, 2000, false, true, 1000, 500, "w2000h2000pad")]
        [InlineData(300, 300, true, false, 300, 300, "w300h300c")]
        [InlineData(2000, 300, true, false, 1000, 300, "w2000h300c")]
        public void ImageResizerSizesAndNamesTheImage(int w, int h, bool crop, bool pad, int width, int height, string token)
        {
            var image = Original.ToDisplayImage(new DisplayImageSize(w, h, crop, pad));
            Assert.Equal((width, height), (image.Width, image.Height));
            Assert.Equal($"https://img.example/{token}/a.jpg", image.Src);
            Assert.Equal("c", image.Caption);
        }

        [Fact]
        public void ImageResizerRefusesNoSizeAndNegativeSizes()
        {
            // A request with neither width nor height, or with a negative size, throws rather than
            // returning an image.
            Assert.Throws<BadImageFormatException>(() => Original.ToDisplayImage(0, 0));
            Assert.Throws<BadImageFormatException>(() => Original.ToDisplayImage(-1, 10));
        }

        [Fact]
        public void ToPlainTextKeepsParagraphsAsLinesAndEncodedText()
        {
            // Paragraph ends and br tags become line breaks and inline tags such as b are dropped.
            // The result is trimmed because surrounding whitespace is left in.
            Assert.Equal("First line\nSecond\nthird", "<p>  First <b>line</b></p><p>Second<br/>third</p>".ToPlainText().Trim());
            Assert.Equal("a < b & c", "<p>a &lt; b &amp; c</p>".ToPlainText().Trim());
            // Null input gives an empty string, not null.
            Assert.Equal("", ((string)null).ToPlainText());
        }

        [Fact]
        public void FixHtmlRebuildsBlocksAsParagraphsAndTurnsListItemsIntoParagraphsOnAndroid()
        {
            // A div becomes a paragraph, and paragraphs that are empty or hold only a non-breaking
            // space are dropped. Loose text is split at br into its own paragraphs.
            Assert.Equal("<p>One</p><p>Two</p><p>Three</p>", "<div class='x'>One</div><p></p><p>&nbsp;</p>Two<br/>Three".FixHtml());
            Assert.Equal("<p>Tea</p><p>Milk</p>", "<ul><li>Tea</li><li>Milk</li></ul>".FixHtml());
        }

        [Fact]
        public void HtmlFormattedLabelShowsEachNewTextAsHtml()
        {
            var label = new HtmlFormattedLabel();
            // The renderer is the Android one, built on the application context and bound to the
            // label before any text is set.
            var renderer = new MinoVel.Droid.HtmlFormattedLabelRenderer(Android.App.Application.Context);
            renderer.SetElement(label);
            label.Text = "<b>One</b> &amp; two";
            Assert.Equal("One & two", renderer.Text);
            label.Text = "<p>Three</p>";
            Assert.Equal("Three", renderer.Text);
        }

        [Fact]
        public void ContentHtmlFollowsContent()
        {
            var story = new DisplayNews();
            var changed = "";
            // The handler records the order of change notifications, so the assertion shows that
            // setting `Content` raises `ContentHtml` right after it.
            story.PropertyChanged += (s, e) => changed += e.PropertyName + " ";
            story.Content = "<div>Body</div>";
            Assert.Equal("<p>Body</p>", story.ContentHtml);
            Assert.Equal("Content ContentHtml ", changed);
        }
    }
}
