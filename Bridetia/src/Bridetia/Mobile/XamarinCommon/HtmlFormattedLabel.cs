using Xamarin.Forms;

namespace Bridetia.Mobile.XamarinCommon
{
    /// <summary>
    /// Label whose Text is HTML; the platform renderer formats it.
    /// </summary>
    public class HtmlFormattedLabel : Label
    {
    }
}
