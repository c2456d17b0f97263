/*
 * Maps a string to a bool and back for two-way binding: Convert gives true only for "true" in any
 * letter case, and ConvertBack writes the bool as lowercase "true" or "false".
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

#endregion

namespace ZALVETIX.Author.Converter.EKB
{
    public class BooleanToXMLStringConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var res = false;
            // Null, empty and any other text such as "1" or "yes" give false; ToLower uses the
            // current culture.
            if (!string.IsNullOrEmpty((string)value) && ((string)value).ToLower().Equals("true"))
            {
                res = true;
            }

            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var res = "false";
            if ((bool)value)
            {
                res = "true";
            }

            return res;
        }

        #endregion
    }
}
