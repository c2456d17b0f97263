/*
 * Visibility converter that shows an element only when it is a spaziatore XmlElement nested
 * exactly as spaziatore, componente, flusso, natura_OI. Each level is matched by LocalName,
 * ignoring prefixes. A wrong name at any level, a non-element parent or a value that is not an
 * XmlElement leaves the result Collapsed; ConvertBack throws.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Xml;

#endregion

namespace ZALVETIX.Author.Converter.EKB
{
    public class SpaziatoreInOIToVisibilityConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed by default, so the control takes no layout space unless the full chain
            // matches.
            var res = Visibility.Collapsed;
            var node = value as XmlElement;
            if (node != null && node.LocalName.Equals("spaziatore"))
            {
                var parNode = node.ParentNode as XmlElement;
                if (parNode != null && parNode.LocalName.Equals("componente"))
                {
                    var grandParNode = parNode.ParentNode as XmlElement;
                    if (grandParNode != null && grandParNode.LocalName.Equals("flusso"))
                    {
                        // The natura_OI must be the direct great-grandparent, not any higher
                        // ancestor.
                        var parOi = grandParNode.ParentNode as XmlElement;
                        if (parOi != null && parOi.LocalName.Equals("natura_OI"))
                        {
                            res = Visibility.Visible;
                        }
                    }
                }
            }

            return res;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
