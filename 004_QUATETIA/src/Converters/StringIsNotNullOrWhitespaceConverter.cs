using System;
using System.Globalization;
using Xamarin.Forms;

namespace QUATETIA.Converters
{
    /// <summary>
    /// True when the value is a string with at least one non-white-space character.
    /// </summary>
    public class StringIsNotNullOrWhitespaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
