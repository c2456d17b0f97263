/*
 * Combines three bound values into one bool for a multi-binding. The result is true only when the
 * first two values are booleans that are both true and the third value's text parses as true.
 * Whenever the first value is false, it also sends an edit-cell reset message through the shared
 * mediator.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ZALVETIX.Author.Converter.Tabella {
	public class TabellaPopupIsEditCellAndIsEditToBool : IMultiValueConverter {

		#region private members

		private static MVVm.Core.Mediator Mediator => MVVm.Core.Mediator.Instance;

		#endregion private members
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			bool result = false;
			if (values.Length > 0 && values[0] != DependencyProperty.UnsetValue && values[0] is bool && values[1] != DependencyProperty.UnsetValue && values[1] is bool) {
				bool isValid = false;
				// isValid stays false unless the third value's text parses as a boolean, so any
				// other text makes the result false.
				bool.TryParse(values[2].ToString(), out isValid);
				result = ((bool)values[0] && (bool)values[1]) && isValid;

				// when popup is closed set as unknown
				if (!(bool)values[0]) {
					Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.Spreadsheet.EditCell.SetFalse", new object());
				}

			}
			return result;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
