/*
 * Two-way converter between the stored codes "0" to "3" and their translated labels, so a list can
 * show labels while the bound value keeps the code. Convert maps each code to the CurrentValue of
 * a fixed translation key, and ConvertBack compares the label against the same four keys to
 * recover the code. Text outside these sets passes through unchanged in both directions, and null
 * or empty input gives an empty string.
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
    public class NumberToImageTrimConverter : IValueConverter
    {
        #region Static Fields

        /// <summary>
        /// Static, so once resolved the translation service is shared by every instance of this
        /// converter.
        /// </summary>
        private static ITranslationItems _t;

        #endregion

        #region Public Properties

        public ITranslationItems T
        {
            get
            {
                // Resolution is retried on each access while the field is still null; an exception
                // from the container is swallowed and the getter then returns null.
                if (_t == null)
                {
                    try
                    {
                        _t = EntryPoint.Instance.Container.GetInstance<ITranslationItems>();
                    }
                    catch (Exception)
                    {
                    }
                }
                return _t;
            }
        }

        #endregion

        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: "2" yields the current text of OI_BA_IMG_DD_TX_OG_PERC, "5" yields "5", and
            // null yields "".
            var sRes = "";
            var v = value as string;
            if (!string.IsNullOrEmpty(v) && v.Equals("0"))
            {
                sRes = T["OI_BA_IMG_DD_TX_BA_FIT"].CurrentValue;
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals("1"))
            {
                sRes = T["OI_BA_IMG_DD_TX_BA_PERC"].CurrentValue;
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals("2"))
            {
                sRes = T["OI_BA_IMG_DD_TX_OG_PERC"].CurrentValue;
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals("3"))
            {
                sRes = T["OI_BA_IMG_DD_TX_BA_FILL"].CurrentValue;
            }
            else if (!string.IsNullOrEmpty(v))
            {
                sRes = v;
            }
            return sRes;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var sRes = "";
            var v = value as string;
            // Labels are compared ordinally with the current translation text, so text from
            // another language falls through and is returned as is.
            if (!string.IsNullOrEmpty(v) && v.Equals(T["OI_BA_IMG_DD_TX_BA_FIT"].CurrentValue))
            {
                sRes = "0";
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals(T["OI_BA_IMG_DD_TX_BA_PERC"].CurrentValue))
            {
                sRes = "1";
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals(T["OI_BA_IMG_DD_TX_OG_PERC"].CurrentValue))
            {
                sRes = "2";
            }
            else if (!string.IsNullOrEmpty(v) && v.Equals(T["OI_BA_IMG_DD_TX_BA_FILL"].CurrentValue))
            {
                sRes = "3";
            }
            else if (!string.IsNullOrEmpty(v))
            {
                sRes = v;
            }
            return sRes;
        }

        #endregion
    }
}
