/*
 * Reports whether a bound value is null, for one-way bindings only, since converting back throws.
 * ProvideValue returns the instance XAML created, so no resource entry is needed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Converters
{
    /// <summary>
    /// True when the value is null; usable as {converters:IsNullConverter}.
    /// </summary>
    public class IsNullConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
