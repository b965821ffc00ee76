using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LandaNia.Core.Converters
{
    /// <summary>
    /// An icon resource's pack URI, as the models name it, to the icon it holds; nothing for an
    /// empty name.
    /// </summary>
    public class SvgIconResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string resource) || resource.Length == 0)
            {
                return null;
            }
            return Application.LoadComponent(new Uri(new Uri(resource).AbsolutePath, UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
