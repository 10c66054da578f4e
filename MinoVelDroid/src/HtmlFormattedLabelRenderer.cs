using System;
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HtmlFormattedLabel), typeof(MinoVel.Droid.HtmlFormattedLabelRenderer))]

namespace MinoVel.Droid
{
    public class HtmlFormattedLabelRenderer : LabelRenderer
    {
        bool _isFormatted;

        public HtmlFormattedLabelRenderer(Context context) : base(context)
        {
            this.AutoPackage = false;
        }

        /// <summary>
        /// this function is called if the underlying .net object of a xmarinForm's control changed.
        /// in the label-renderer is the native-androidd-objects accessible by the property Control.
        /// </summary>
        /// <param name="e">Event</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// this method is called if one of the properties of the .net-object of xamarin-forms have changed.
        /// </summary>
        /// <param name="sender">control that was changed</param>
        /// <param name="e">event (e.g. ListField)</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // This cast throws if the renderer is attached to a plain Label.
            HtmlFormattedLabel label = (HtmlFormattedLabel)Element;
            // Null or empty text leaves the flag unset, so formatting waits for the first
            // non-empty text.
            if (string.IsNullOrEmpty(label?.Text)) return;
            // Formats once per text: a new Text, which the base renderer sets unformatted, is
            // formatted again; other property changes leave the native text untouched.
            if (_isFormatted && e.PropertyName != Label.TextProperty.PropertyName) return;

            // The flags overload exists only from API 24. ModeLegacy keeps the same parsing as the
            // older call below.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                Control.SetText(Html.FromHtml(label.Text, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            else
#pragma warning disable CS0618 // Type or member is obsolete
                Control.SetText(Html.FromHtml(label.Text), TextView.BufferType.Spannable);
#pragma warning restore CS0618 // Type or member is obsolete

            _isFormatted = true;
        }
    }
}
