/*
 * Multi-value converter that decides visibility from three bound values: a SharedEkbsOis at index
 * 0, an XmlNode at index 1 and a show-all bool at index 2. When the shared object has no
 * ServerLang, the result follows the show-all flag; otherwise it follows IsNodeDifferentLang for
 * the node. If the first two values are null or of the wrong types, the result stays Hidden.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using ZALVETIX.Author.ViewModel;

#endregion

namespace ZALVETIX.Author.Converter.OI
{
    public class OIIsNodeDifferentLangOrNoServerLangToVisibilityConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var showAll = false;
            // Hidden, not Collapsed, so the element keeps its layout space while invisible.
            var res = Visibility.Hidden;
            if (values != null && values[0] != null && values[1] != null)
            {
                if (values[1] is XmlNode && values[0] is SharedEkbsOis)
                {
                    // An unset binding or a non-bool third value leaves showAll false, so with no
                    // ServerLang the result stays Hidden.
                    if (values[2] != DependencyProperty.UnsetValue && values[2] is bool)
                    {
                        showAll = (bool)values[2];
                    }

                    // values[0] has been checked to be a SharedEkbsOis, so the cast does not
                    // give null.
                    var sharedEkbsOis = values[0] as SharedEkbsOis;
                    if (string.IsNullOrEmpty(sharedEkbsOis.ServerLang))
                    {
                        if (showAll)
                        {
                            res = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // The node is passed as XmlElement; an XmlNode that is not an element
                        // arrives there as null.
                        if (sharedEkbsOis.IsNodeDifferentLang(values[1] as XmlElement))
                        {
                            res = Visibility.Visible;
                        }
                    }
                }
            }
            
            return res;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
