using System;
using System.Globalization;
using Xamarin.Forms;

namespace QUATETIA.Converters
{
    /// <summary>
    /// Converts a bool to TrueValue or FalseValue, e.g. to pick an image file name.
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        /// <summary>
        /// The result for true.
        /// </summary>
        public string TrueValue { get; set; }

        /// <summary>
        /// The result for false, and for anything that is not a bool.
        /// </summary>
        public string FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
