using System;
using System.Globalization;
using Xamarin.Forms;

namespace QUATETIA.Converters
{
    /// <summary>
    /// Converts today's date to a colour for one event day, whose 1-based number is the converter
    /// parameter ("1" to "4"): HighlightedColor when that day is today, NormalColor otherwise.
    /// </summary>
    public class DayHighlightConverter : IValueConverter
    {
        /// <summary>
        /// The event's first day (Date23); day n falls n - 1 days later.
        /// </summary>
        public static readonly DateTime FirstEventDay = new DateTime(2018, 6, 23);

        /// <summary>
        /// Colour for the day that is today.
        /// </summary>
        public Color HighlightedColor { get; set; }

        /// <summary>
        /// Colour for every other day.
        /// </summary>
        public Color NormalColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime today && parameter != null
                && int.TryParse(parameter.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int dayNumber)
                && FirstEventDay.AddDays(dayNumber - 1) == today.Date)
            {
                return HighlightedColor;
            }

            return NormalColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
