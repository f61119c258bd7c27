using System;
using System.Globalization;
using Xamarin.Forms;

namespace TvSeriesBook.Converters
{
    /// <summary>
    /// On when the enum value's name equals the parameter; turning it on sets that value, turning
    /// it off gives the enum's first value (NotSet), which the view model ignores.
    /// </summary>
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Enum.Parse(targetType, (string)parameter) : Enum.ToObject(targetType, 0);
        }
    }
}
