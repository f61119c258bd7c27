using System;
using System.Globalization;
using Xamarin.Forms;

namespace TvSeriesBook.Converters
{
    /// <summary>
    /// Visible only when there is a value (an empty text counts as none).
    /// </summary>
    public class NullVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? !string.IsNullOrEmpty(text) : value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
