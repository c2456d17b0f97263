/*
 * Visibility converter that shows an element only when it is a blocco_testo XmlElement sitting
 * exactly in the chain blocco_testo, componente, flusso, natura_OI. Names are compared by
 * LocalName, so namespace prefixes do not matter. Each ancestor is checked in turn, and a wrong
 * name, a non-element parent or a value that is not an XmlElement leaves the result Collapsed.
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
    public class BloccoTestoInOIToVisibilityConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Collapsed rather than Hidden, so the control takes no layout space when the node is
            // elsewhere.
            var res = Visibility.Collapsed;
            var node = value as XmlElement;
            if (node != null && node.LocalName.Equals("blocco_testo"))
            {
                var parNode = node.ParentNode as XmlElement;
                if (parNode != null && parNode.LocalName.Equals("componente"))
                {
                    var grandParNode = parNode.ParentNode as XmlElement;
                    if (grandParNode != null && grandParNode.LocalName.Equals("flusso"))
                    {
                        // Only the great-grandparent is tested; a natura_OI higher up the tree
                        // does not count.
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
