/*
 * Maps XML text values to bool and back for WPF bindings: Convert reads "true" ignoring case, and
 * ConvertBack writes "true" or "false".
 */
using System;
using System.Windows.Data;

namespace ZALVETIX.Author.Presets.Converter
{
    public class BooleanToXMLStringConverter : IValueConverter {
        
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture){

            bool returnValue = false;

            // A null or empty string gives false, as do "yes" and " true", while "TRUE" gives
            // true; a value that is not a string throws on the cast.
            if (!String.IsNullOrEmpty((string)value) && ((string)value).ToLower().Equals("true"))
                returnValue = true;
        
            return returnValue;

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture) {
            var returnValue = "false";

            if ((bool) value && (bool) value)
                returnValue = "true";
         
            return returnValue;
        }


    }
}
