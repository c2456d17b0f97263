/*
 * Maps the tag name of an item to a display label: eleven known element names are each tied to a
 * translation key, and the CurrentValue of that entry in the ITranslationItems service from the
 * plugin container is returned. Any other name is returned unchanged, so unknown items still show
 * their raw tag name. Only the forward direction is supported.
 */
#region

using System;
using System.Globalization;
using System.Windows.Data;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;

#endregion

namespace ZALVETIX.Author.Converter.EKB
{
    public class ItemNameToLocalizationConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            // The translation service is resolved from the container on every call rather than
            // cached.
            var t = EntryPoint.Instance.Container.GetInstance<ITranslationItems>();
            // Equals here is ordinal and case-sensitive, so "Tabella" does not match "tabella" and
            // falls through.
            if (name.Equals("paragrafo"))
            {
                return t["ITEM_NAME_PARA"].CurrentValue;
            }
            if (name.Equals("elemento"))
            {
                return t["ITEM_NAME_ELEMENT"].CurrentValue;
            }
            if (name.Equals("riferimento_oi"))
            {
                return t["ITEM_NAME_OI"].CurrentValue;
            }
            if (name.Equals("blocco_testo"))
            {
                return t["ITEM_NAME_BT"].CurrentValue;
            }
            if (name.Equals("gruppo_logico"))
            {
                return t["ITEM_NAME_GL"].CurrentValue;
            }
            if (name.Equals("box_ancorato"))
            {
                return t["ITEM_NAME_BA"].CurrentValue;
            }
            if (name.Equals("spaziatore"))
            {
                return t["ITEM_NAME_SPAZIATORE"].CurrentValue;
            }
            if (name.Equals("spaziale"))
            {
                return t["ITEM_NAME_SPAZIALE"].CurrentValue;
            }
            if (name.Equals("tabella"))
            {
                return t["ITEM_NAME_TAB"].CurrentValue;
            }
            if (name.Equals("immagine"))
            {
                return t["ITEM_NAME_IMG"].CurrentValue;
            }
            if (name.Equals("EKB_piatto"))
            {
                return t["ITEM_NAME_EKB"].CurrentValue;
            }
            // Example: "paragrafo" returns the current text of ITEM_NAME_PARA, while "nota" comes
            // back as "nota".
            return name;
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
