/*
 * Customizes editing in the sheets catalog rows grid. Rows whose wrapper has no model may be
 * edited only in the price, discount and net price columns. BeginningEdit and Tab navigation both
 * enforce this rule through the shared _unskippables array. When a cell enters edit mode, its text
 * box is focused and its contents selected. Tab and Shift+Tab commit the current edit, move to the
 * next or previous editable cell, and queue BeginEdit there.
 */
namespace ERP.Core.UserControls.SheetsCatalogRows
{
	#region using

	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;

	using ERP.Core.Models;
	using ERP.Core.UserControls.Styles.Components.Grids;
	using ERP.Core.ViewModels;

	#endregion using

	/// <summary>
	///   Interaction logic for SheetsCatalogRowsInnerEditableList.xaml
	/// </summary>
	public partial class SheetsCatalogRowsInnerEditableList : UserControl, DynaUserControl
	{
		/// <summary>
		/// Columns that stay editable even on a row whose wrapper has no model yet.
		/// </summary>
		private readonly DataGridTemplateColumn[] _unskippables;

		public SheetsCatalogRowsInnerEditableList()
		{
			InitializeComponent();

			// Filled after InitializeComponent, because the named column fields are assigned only
			// there.
			_unskippables = new[]
			{
				PriceColumn,
				DiscountColumn,
				NetPriceColumn
			};
		}

		private void SheetsCatalogRowsDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
			// Non-wrapper items are left to the default editing behavior.
			if (e?.Row?.Item is not SheetsCatalogRowWrapper wrapper)
			{
				return;
			}

			// For example, editing Discount on a model-less row is allowed, but any other column
			// is cancelled.
			if (!_unskippables.Contains(e.Column) && wrapper.SheetsCatalogRowModel == null)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Depth-first search that checks each child before its descendants and returns the first
		/// match in child order, or null.
		/// </summary>
		private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
		{
			if (obj == null)
			{
				return null;
			}

			for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				var child = VisualTreeHelper.GetChild(obj, i);

				if (child is T result)
				{
					return result;
				}

				var descendant = FindVisualChild<T>(child);

				if (descendant != null)
				{
					return descendant;
				}
			}

			return null;
		}

		private void SheetsCatalogRowsDynaGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			// A text column's editing element is the TextBox itself; a template column's TextBox
			// sits deeper in its visual tree.
			var editTextBox = e.EditingElement as TextBox ?? FindVisualChild<TextBox>(e.EditingElement);

			if (editTextBox != null)
			{
				editTextBox.Focus();
				// Selecting all text lets typing replace the old value.
				editTextBox.SelectAll();
			}
		}

		private DataGridCellInfo? GetNextEditableCell(DataGrid grid, bool moveRight)
		{
			if (grid.CurrentCell.Column == null)
			{
				return null;
			}

			// Ordering by DisplayIndex makes navigation follow the on-screen order even after
			// columns are reordered.
			var columns = grid.Columns.OrderBy(c => c.DisplayIndex).ToList();
			// The new-item placeholder is excluded, so Tab never lands on it.
			var items = grid.Items.Cast<object>().Where(x => x != CollectionView.NewItemPlaceholder).ToList();

			// Helper to check if a specific cell is editable
			bool IsCellEditable(object rowItem, DataGridColumn col)
			{
				if (col.IsReadOnly)
				{
					return false;
				}

				if (rowItem is not SheetsCatalogRowWrapper wrapper)
				{
					return false;
				}

				// A row without a model (not yet confirmed) only allows editing the unskippable columns,
				// as in BeginningEdit.
				return wrapper.SheetsCatalogRowModel != null || _unskippables.Contains(col);
			}

			if (columns.Count == 0 || items.Count == 0)
			{
				return null;
			}

			var curColIdx = columns.IndexOf(grid.CurrentCell.Column);
			var curRowIdx = items.IndexOf(grid.CurrentItem);

			// The current cell is not among the visible columns or real items, so there is no
			// starting point.
			if (curColIdx < 0 || curRowIdx < 0)
			{
				return null;
			}

			// Iterate through all possible cells in the grid (starting from next)
			var totalCells = items.Count * columns.Count;
			var nextRowIdx = curRowIdx;
			var nextColIdx = curColIdx;

			// Walks at most every cell once, wrapping across rows and from the last row to the
			// first. For example, with 3 rows and 4 columns, moving right from row 2, column 3
			// goes to row 0, column 0. The final step returns to the current cell.
			for (var i = 0; i < totalCells; i++)
			{
				if (moveRight)
				{
					nextColIdx++;

					if (nextColIdx >= columns.Count)
					{
						nextColIdx = 0;
						nextRowIdx++;

						if (nextRowIdx >= items.Count)
						{
							nextRowIdx = 0;
						}
					}
				}
				else
				{
					// Shift+Tab mirrors the walk leftwards, wrapping from the first column to the
					// previous row.
					nextColIdx--;

					if (nextColIdx < 0)
					{
						nextColIdx = columns.Count - 1;
						nextRowIdx--;

						if (nextRowIdx < 0)
						{
							nextRowIdx = items.Count - 1;
						}
					}
				}

				// Candidate position
				var rowItem = items[nextRowIdx];
				var col = columns[nextColIdx];

				// Check validity
				if (IsCellEditable(rowItem, col))
				{
					return new DataGridCellInfo(rowItem, col);
				}
			}

			return null;
		}

		private void SheetsCatalogRowsDynaGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Tab)
			{
				return;
			}

			// Force current edit to commit so values aren't lost
			SheetsCatalogRowsDynaGrid.CommitEdit(DataGridEditingUnit.Cell, true);
			// The cell commit comes before the row commit, so the edited value reaches the item
			// before the row is finalized.
			SheetsCatalogRowsDynaGrid.CommitEdit(DataGridEditingUnit.Row, true);

			var moveRight = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;
			var nextCell = GetNextEditableCell(SheetsCatalogRowsDynaGrid, moveRight);

			if (!nextCell.HasValue)
			{
				// No editable cell found: let the standard Tab navigation happen.
				return;
			}

			// Default Tab handling is suppressed only when a target cell exists.
			e.Handled = true;

			// Explicitly change current cell so DataGrid handles the focus & editing
			SheetsCatalogRowsDynaGrid.CurrentCell = nextCell.Value;
			SheetsCatalogRowsDynaGrid.ScrollIntoView(SheetsCatalogRowsDynaGrid.CurrentItem, SheetsCatalogRowsDynaGrid.CurrentCell.Column);

			// Force Edit Mode
			SheetsCatalogRowsDynaGrid.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.Input,
				new System.Action(() =>
				{
					SheetsCatalogRowsDynaGrid.BeginEdit();
				}));
		}
	}
}
