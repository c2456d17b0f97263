using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Xml;

namespace ZALVETIX.Author.UserControl.Converter.General
{
    /// <summary>
    /// Returns the texts tagged for the current OI's tag. It works only when exactly one tag node
    /// is present. "faccette-" is removed wherever it occurs, so "faccette-colore" looks up the key
    /// "colore". Wrong input types, zero or several tags, or a missing key all give an empty list.
    /// </summary>
    class FilterValueConverter : IMultiValueConverter
    {
        // values[0]: Value of TagContent binding
        // values[1]: Value of the currentNode of OI (This is a get return from OI class)
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Count() > 1)
            {
                Microsoft.Collections.Extensions.MultiValueDictionary<string, string> inXMLTaggedTexts = values[0] as Microsoft.Collections.Extensions.MultiValueDictionary<string, string>;
                ICollection<XmlNode> oiTags = values[1] as ICollection<XmlNode>;
                // Force to use only if oi contain one tag
                if (oiTags != null && oiTags.Count == 1)
                {
                    string oiTag = oiTags.First().Value.Replace("faccette-", "");
                    if (inXMLTaggedTexts != null && oiTag != null && inXMLTaggedTexts.ContainsKey(oiTag)) return inXMLTaggedTexts[oiTag];
                }
            }
            return new List<string>();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, so the binding must not write back.
            throw new NotSupportedException();
        }
    }
}
