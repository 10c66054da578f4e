/*
 * Value converters for Xamarin.Forms bindings, all one-way. ConvertBack always throws
 * NotSupportedException, so they fit only bindings that never write back to the source. They turn
 * a value into a visibility flag, a date into fixed English text, or marked-up text into plain
 * text.
 */
using System;
using System.Globalization;
using Bridetia.Mobile.Helpers;
using Xamarin.Forms;

namespace MinoVel.Infrastructure
{
    /// <summary>
    /// True when the value is set (not null, not an empty string); the parameter "Inverted" turns
    /// it round.
    /// </summary>
    public class InvertableVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null or a zero-length string counts as unset. "  " or 0 counts as set.
            var isSet = value != null && !(value is string s && s.Length == 0);
            // Calling Equals on the literal keeps a null parameter harmless. The match is exact
            // and case-sensitive, so "inverted" does not invert.
            return "Inverted".Equals(parameter) ? !isSet : isSet;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class NotEmptyStringConverter : IValueConverter
    {
        /// <summary>
        /// Non-string values, such as an int, give false because the as-cast yields null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A date as short readable text, e.g. "14 Dec 2026".
    /// </summary>
    public class DateToReadableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The invariant culture keeps month names English whatever the phone's culture.
            // Anything that is not a DateTime, DateTimeOffset included, gives "".
            return value is DateTime date ? date.ToString("d MMM yyyy", CultureInfo.InvariantCulture) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class PlainTextConverter : IValueConverter
    {
        /// <summary>
        /// Non-string values reach ToPlainText as null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as string).ToPlainText();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
