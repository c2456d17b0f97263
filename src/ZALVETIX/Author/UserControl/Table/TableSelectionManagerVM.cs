/*
 * Exposes table-editing commands whose actions all forward to the TableSelection assigned from
 * outside, so that property must be set before any command is run or queried. Each command is
 * built lazily on first read of its property and then reused. The second lambda of each command
 * decides when it applies: row and column inserts and deletes need exactly one selected cell,
 * merging needs a multi-cell range, and splitting needs a single cell that already spans more than
 * one row or column.
 */
using MVVm.Core;
using System.Windows;

namespace ZALVETIX.Author.UserControl.Table
{
	internal class TableSelectionManagerVM : MediatorEnabledViewModel<object>
	{
		/// <summary>
		/// Static, so every instance shares one translation lookup, and assigning T on any instance
		/// replaces it for all of them.
		/// </summary>
		private static ZALRANEX.Plugin.ITranslationItems _t;
		public ZALRANEX.Plugin.ITranslationItems T
		{
			get
			{
				// The container is queried only on the first read; later reads return the cached
				// instance.
				if (_t == null)
					_t = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALRANEX.Plugin.ITranslationItems>();
				return _t;
			}
			set
			{
				_t = value;
				OnPropertyChanged("T");
			}
		}
		private RelayCommand _commandDeleteRow;
		private RelayCommand _commandDeleteColumn;
		private RelayCommand _commandAddRowBefore;
		private RelayCommand _commandAddRowAfter;
		private RelayCommand _commandAddColumnBefore;
		private RelayCommand _commandAddColumnAfter;
		private RelayCommand _commandMergeCells;
		private RelayCommand _commandSplitCells;
		private RelayCommand _commandShowSelectionrange;
		/// <summary>
		/// Sets the current managed table selection
		/// </summary>
		public TableSelection TableSelection
		{
			// Only this class reads the selection; callers can assign it but not get it back.
			private get;
			set;
		}
		/// <summary>
		/// Deletes the current row
		/// </summary>
		public RelayCommand CommandDeleteRow
		{
			get
			{
				// Enabled only for a single-cell selection: IsEmpty is true only when both Start
				// and End are null, and IsRange is true when Start and End differ in row or
				// column.
				if (_commandDeleteRow == null)
					_commandDeleteRow = new RelayCommand(
						param => TableSelection.DeleteRow(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandDeleteRow;
			}
		}
		/// <summary>
		/// Deletes the current column
		/// </summary>
		public RelayCommand CommandDeleteColumn
		{
			get
			{
				if (_commandDeleteColumn == null)
					_commandDeleteColumn = new RelayCommand(
						param => TableSelection.DeleteColumn(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandDeleteColumn;
			}
		}
		/// <summary>
		/// Adds a new row before the current one
		/// </summary>
		public RelayCommand CommandAddRowBefore
		{
			get
			{
				if (_commandAddRowBefore == null)
					_commandAddRowBefore = new RelayCommand(
						param => TableSelection.AddRowBefore(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandAddRowBefore;
			}
		}
		/// <summary>
		/// Adds a new row after the current one
		/// </summary>
		public RelayCommand CommandAddRowAfter
		{
			get
			{
				if (_commandAddRowAfter == null)
					_commandAddRowAfter = new RelayCommand(
						param => TableSelection.AddRowAfter(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandAddRowAfter;
			}
		}
		/// <summary>
		/// Adds a new column before the current one
		/// </summary>
		public RelayCommand CommandAddColumnBefore
		{
			get
			{
				if (_commandAddColumnBefore == null)
					_commandAddColumnBefore = new RelayCommand(
						param => TableSelection.AddColumnBefore(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandAddColumnBefore;
			}
		}
		/// <summary>
		/// Adds a new column after the current one
		/// </summary>
		public RelayCommand CommandAddColumnAfter
		{
			get
			{
				if (_commandAddColumnAfter == null)
					_commandAddColumnAfter = new RelayCommand(
						param => TableSelection.AddColumnAfter(),
						param => (!TableSelection.IsEmpty && !TableSelection.IsRange)
						);
				return _commandAddColumnAfter;
			}
		}
		/// <summary>
		/// Merges two or more selected cells
		/// </summary>
		public RelayCommand CommandMergeCells
		{
			get
			{
				// Merging is the only command that requires a range, the opposite of the row and
				// column commands above.
				if (_commandMergeCells == null)
					_commandMergeCells = new RelayCommand(
						param => TableSelection.MergeCells(),
						param => (!TableSelection.IsEmpty && TableSelection.IsRange)
						);
				return _commandMergeCells;
			}
		}
		public RelayCommand CommandSplitCells
		{
			get
			{
				// Mirrors the early-return checks inside SplitCells: a start cell, no range, and a
				// row span or column span above 1.
				if (_commandSplitCells == null)
					_commandSplitCells = new RelayCommand(
						param => TableSelection.SplitCells(),
						param => (TableSelection.Start != null && !TableSelection.IsRange && TableSelection.Start.IsMerged));
				return _commandSplitCells;
			}
		}
		/// <summary>
		/// Shows the current selection range: start and end
		/// </summary>
		public RelayCommand CommandShowSelectionRange
		{
			get
			{
				// Reads both ends and the computed sizes. For example, Start (0,0) and End (1,0)
				// over unspanned cells show Columns 2 and Rows 1.
				if (_commandShowSelectionrange == null)
					_commandShowSelectionrange = new RelayCommand(
						param => MessageBox.Show(string.Format("Start: {0}, {1}\nEnd: {2}, {3}\nColumns: {4}\nRows: {5}", TableSelection.Start.Position.Col, TableSelection.Start.Position.Row, TableSelection.End.Position.Col, TableSelection.End.Position.Row, TableSelection.SelectedColumns, TableSelection.SelectedRows))
						);
				return _commandShowSelectionrange;
			}
		}
	}
}
