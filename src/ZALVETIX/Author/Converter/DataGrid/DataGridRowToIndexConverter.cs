/*
 * Binding converter that turns a DataGridRow into its zero-based row position as returned by
 * GetIndex, so XAML can show or bind a row number; ConvertBack throws NotSupportedException.
 */
#region

using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

#endregion

namespace ZALVETIX.Author.Converter.DataGrid
{
    public class DataGridRowToIndexConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(
            object value,
            Type TargetType,
            object parameter,
            CultureInfo culture)
        {
            // The value must be a DataGridRow; the direct cast throws InvalidCastException for any
            // other type.
            var p = (System.Windows.Controls.DataGridRow)value;
            var index = p.GetIndex();
            ItemsControl.ItemsControlFromItemContainer(p);

            return index;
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
