/*
 * Turns an XML node bound in a WPF view into a font weight, choosing Bold or Normal from the tipo
 * attributes of the node and of up to two ancestors.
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
    /// <summary>
    /// Makes elemento or paragrafo bold when its own tipo, its parent's tipo or its grandparent's
    /// tipo contains TITOLO, or when either ancestor's tipo contains TITOLETTO.
    /// </summary>
    public class TipoToBoldConverter : IValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// The tests run in order and the first match wins, but each branch gives Bold, so the
        /// order changes only how many tests run, not the result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Normal stays the result for null, for values that are not an XmlElement and for
            // elements with no matching tipo.
            var res = FontWeights.Normal;
            // The as cast gives null for strings, attributes and other non-element nodes, so those
            // skip every test.
            var node = value as XmlElement;

            // All other element names always stay Normal.
            if (node != null && (node.LocalName.Equals("elemento") || node.LocalName.Equals("paragrafo")))
            {
                // ToUpper makes the match case-insensitive. Contains also matches longer values
                // such as a TITOLETTO value containing TITOLO.
                if (node.Attributes.Count > 0 && node.Attributes["tipo"] != null
                    && node.Attributes["tipo"].Value.ToUpper().Contains("TITOLO"))
                {
                    res = FontWeights.Bold;
                }
                else if (node.ParentNode != null && node.ParentNode.Attributes.Count > 0
                         && node.ParentNode.Attributes["tipo"] != null
                         && node.ParentNode.Attributes["tipo"].Value.ToUpper().Contains("TITOLO"))
                {
                    res = FontWeights.Bold;
                }
                else if (node.ParentNode != null && node.ParentNode.Attributes.Count > 0
                         && node.ParentNode.Attributes["tipo"] != null
                         && node.ParentNode.Attributes["tipo"].Value.ToUpper().Contains("TITOLETTO"))
                {
                    // TITOLETTO does not contain the letters TITOLO, so the parent needs this
                    // second test. For example, a parent with tipo="titoletto" turns bold here
                    // after upper-casing.
                    res = FontWeights.Bold;
                }
                else if (node.ParentNode != null && node.ParentNode.ParentNode != null
                         && node.ParentNode.ParentNode.Attributes != null
                         && node.ParentNode.ParentNode.Attributes.Count > 0
                         && node.ParentNode.ParentNode.Attributes["tipo"] != null
                         && node.ParentNode.ParentNode.Attributes["tipo"].Value.ToUpper().Contains("TITOLO"))
                {
                    // The node's own tipo has no TITOLETTO test, so an element whose own tipo is
                    // TITOLETTO stays Normal unless the parent or grandparent matches.
                    res = FontWeights.Bold;
                }
                else if (node.ParentNode != null && node.ParentNode.ParentNode != null
                         && node.ParentNode.ParentNode.Attributes != null
                         && node.ParentNode.ParentNode.Attributes.Count > 0
                         && node.ParentNode.ParentNode.Attributes["tipo"] != null
                         && node.ParentNode.ParentNode.Attributes["tipo"].Value.ToUpper().Contains("TITOLETTO"))
                {
                    res = FontWeights.Bold;
                }
            }
            
            // The FontWeight is returned boxed, ready for a FontWeight target.
            return res;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Only one-way bindings work, because any write back from the view throws here.
            throw new NotSupportedException();
        }

        #endregion
    }
}
