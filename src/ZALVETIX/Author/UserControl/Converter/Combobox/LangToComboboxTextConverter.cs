/*
 * Translates between a language tag and its display name for binding, using the language list of
 * the translations configuration pallet, which is fetched from the DI container on every access.
 * Convert maps a tag to a name and ConvertBack maps a name to a tag; either one returns its input
 * unchanged when nothing matches or no languages are configured.
 */
namespace ZALVETIX.Author.UserControl.Converter.Combobox
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows; //converter requirement
    using System.Windows.Controls; //converter requirement
    using System.Windows.Data; //converter requirement

    class LangToComboboxTextConverter : IValueConverter
    {
        #region "ivaluecoverter members"
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When several entries share a tag, the first listed one wins: for value "en" matched
            // by entries named "English" and then "Inglese", the result is "English".
            if (value != null && settingsLang != null && settingsLang.langs.Count > 0)
            {
                IEnumerable<ZALVETIX.Schema.ConfigurationPallet.Lang> descrLangs = settingsLang.langs.Where(l => l.tag == value.ToString());
                if (descrLangs.Count() > 0) return descrLangs.First().name;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && settingsLang != null && settingsLang.langs.Count > 0)
            {
                IEnumerable<ZALVETIX.Schema.ConfigurationPallet.Lang> descrLangs = settingsLang.langs.Where(l => l.name == value.ToString());
                if (descrLangs.Count() > 0) return descrLangs.First().tag;
            }
            return value;
        }

        #endregion

        /// <summary>
        /// Returns null when the pallet key is missing or its entry is null; otherwise the entry is
        /// cast to SettingsLang, and the cast throws if the entry holds another type.
        /// </summary>
        private ZALVETIX.Schema.ConfigurationPallet.SettingsLang settingsLang
        {
            get
            {
                var settings = (ZALRANEX.Plugin.IZalvetixSettings)ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALRANEX.Plugin.ISettings>();
                if (!settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Translations") || settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"] == null) return null;
                return (ZALVETIX.Schema.ConfigurationPallet.SettingsLang)settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"];
            }
        }
    }
}
