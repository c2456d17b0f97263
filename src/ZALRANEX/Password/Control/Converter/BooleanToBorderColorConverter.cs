/*
 * WPF value converter that maps a bool binding value to one of two fixed brushes. Each brush is
 * parsed from an ARGB hex string by a new BrushConverter on every call.
 */
using System;
using System.Text;
using System.Windows.Media;

namespace ZALRANEX.Password.Control.Converter
{
    public class BooleanToBorderColorConverter : System.Windows.Data.IValueConverter
    {
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BrushConverter converter = new BrushConverter();
            // The unboxing cast throws for null or any non-bool value, so the bound source must
            // always supply a bool.
            bool isVerified = (bool)value;
            if (isVerified)
            {
                return converter.ConvertFromString("#FF0BA100") as Brush;
            }
            return converter.ConvertFromString("#FFAA000A") as Brush;
        }

        object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
