/*
 * Visibility converter that shows an element only when it is a box_ancorato XmlElement nested
 * exactly as box_ancorato, componente, flusso, natura_OI. LocalName is used at each level, so
 * prefixes are ignored. Any mismatch, non-element parent or non-XmlElement value keeps the result
 * Collapsed, and ConvertBack is not supported.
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
    public class BoxAncoratoInOIToVisibilityConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is the default, so a box_ancorato placed outside that chain takes no
            // layout space.
            var res = Visibility.Collapsed;
            var node = value as XmlElement;
            if (node != null && node.LocalName.Equals("box_ancorato"))
            {
                var parNode = node.ParentNode as XmlElement;
                if (parNode != null && parNode.LocalName.Equals("componente"))
                {
                    var grandParNode = parNode.ParentNode as XmlElement;
                    if (grandParNode != null && grandParNode.LocalName.Equals("flusso"))
                    {
                        // The natura_OI must be the direct great-grandparent; one further up
                        // leaves the element collapsed.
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
