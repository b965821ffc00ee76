using System;
using System.Globalization;
using System.Windows.Data;

namespace LandaNia.Core.Converters
{
    /// <summary>
    /// An enum value to its number, for a list whose items stand in the enum's order.
    /// </summary>
    public class EnumIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Enum.ToObject(targetType, value);
        }
    }
}
