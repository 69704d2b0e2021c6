/*
 * Editable grid of inbound pallet rows with its own Tab navigation. Tab commits the current edit,
 * finds the next cell in the key columns, moves there and starts editing, while Shift+Tab searches
 * backward. The same key-column array limits which cells may enter edit mode, and an entered
 * cell's text box gets focus with its text selected.
 */
namespace ERP.Core.UserControls.DynaProductTransactionRowPallets
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Linq;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionRowPalletsEditableList.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionRowPalletsInnerEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Columns that may be edited; both Tab navigation and the beginning-edit check test
        /// membership in this array.
        /// </summary>
        private readonly DataGridTemplateColumn[] _unskippables;

        public DynaInboundProductTransactionRowPalletsInnerEditableList()
        {
            InitializeComponent();

            // Filled after InitializeComponent because the named columns exist only once the
            // markup has loaded.
            _unskippables = new[] { PalletQuantity, AlternativeQuantity, ExternalReference };
        }

        private void InboundProductTransactionRowPalletsDynaGridList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
                return;

            // Commits the cell and then the row so the edited value reaches the item before the
            // current cell moves.
            InboundProductTransactionRowPalletsDynaGridList.CommitEdit(DataGridEditingUnit.Cell, true);
            InboundProductTransactionRowPalletsDynaGridList.CommitEdit(DataGridEditingUnit.Row, true);

            bool moveRight = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;

            var next = GetNextEditableCell(InboundProductTransactionRowPalletsDynaGridList, moveRight);
            if (next == null)
                return;

            // Marked handled only once a target exists; otherwise the grid's default Tab behaviour
            // runs.
            e.Handled = true;

            InboundProductTransactionRowPalletsDynaGridList.CurrentCell = next.Value;
            InboundProductTransactionRowPalletsDynaGridList.ScrollIntoView(InboundProductTransactionRowPalletsDynaGridList.CurrentItem, InboundProductTransactionRowPalletsDynaGridList.CurrentCell.Column);

            // Editing is queued at input priority instead of started directly, so it runs after
            // this handler returns and the new current cell is in place.
            InboundProductTransactionRowPalletsDynaGridList.Dispatcher.BeginInvoke(new Action(() =>
            {
                InboundProductTransactionRowPalletsDynaGridList.BeginEdit();
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>
        /// Returns the next cell to edit, or null when there is no current column, there are no
        /// rows or columns, the current cell can't be located, or no candidate exists.
        /// </summary>
        private DataGridCellInfo? GetNextEditableCell(DataGrid grid, bool moveRight)
        {
            if (grid.CurrentCell.Column == null)
                return null;

            var colsInView = grid.Columns
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // The new-item placeholder row is left out so navigation never lands on it.
            var rowsInView = grid.Items.Cast<object>().Where(x => x != System.Windows.Data.CollectionView.NewItemPlaceholder).ToList();

            bool IsCellEditable(object rowItem, DataGridColumn col)
            {
                if (col.IsReadOnly)
                    return false;

                if (rowItem is not DynaInboundProductTransactionRowPalletCollectionItemViewModel p)
                    return false;

                return _unskippables.Contains(col);
            }

            if (colsInView.Count == 0 || rowsInView.Count == 0)
                return null;

            int startColIdx = colsInView.IndexOf(grid.CurrentCell.Column);
            int startRowIdx = rowsInView.IndexOf(grid.CurrentItem);

            if (startColIdx < 0 || startRowIdx < 0)
                return null;

            // Bounds the search to one pass over every cell; the last step comes back to the start
            // cell, so a lone editable cell can be chosen again.
            int total = rowsInView.Count * colsInView.Count;

            int rowIdx = startRowIdx;
            int colIdx = startColIdx;

            for (int i = 0; i < total; i++)
            {
                // Example with 3 columns and 2 rows: moving right from row 0, column 2 wraps to
                // row 1, column 0; moving left from row 0, column 0 wraps to row 1, column 2.
                if (moveRight)
                {
                    colIdx++;
                    if (colIdx >= colsInView.Count)
                    {
                        colIdx = 0;
                        rowIdx++;
                        if (rowIdx >= rowsInView.Count)
                            rowIdx = 0;
                    }
                }
                else
                {
                    colIdx--;
                    if (colIdx < 0)
                    {
                        colIdx = colsInView.Count - 1;
                        rowIdx--;
                        if (rowIdx < 0)
                            rowIdx = rowsInView.Count - 1;
                    }
                }

                var rowItem = rowsInView[rowIdx];
                var col = colsInView[colIdx];

                // Columns whose header matches the alternative quantity column's header are
                // skipped here, so Tab never lands there even though that column can still be
                // edited directly.
                if (IsCellEditable(rowItem, col) && col.Header != AlternativeQuantity.Header)
                    return new DataGridCellInfo(rowItem, col);
            }

            return null;
        }

        /// <summary>
        /// Cancels editing of any pallet row cell outside the key columns; items of other types
        /// pass through unchanged.
        /// </summary>
        private void InboundProductTransactionRowPalletsDynaGridList_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (e.Row.Item is not DynaInboundProductTransactionRowPalletCollectionItemViewModel pallet)
                return;

            if (!_unskippables.Contains(e.Column))
            {
                e.Cancel = true;
            }
        }

        private void InboundProductTransactionRowPalletsDynaGridList_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Case 1: editing column is already TextBox
            var textBox = e.EditingElement as TextBox
                // Case 2: element is wrapped (ContentPresenter / StackPanel)
                ?? FindVisualChild<TextBox>(e.EditingElement);

            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, or null when obj is null
        /// or none exists.
        /// </summary>
        private static T? FindVisualChild<T>(DependencyObject? obj) where T : DependencyObject
        {
            if (obj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child is T result)
                    return result;

                var childResult = FindVisualChild<T>(child);
                if (childResult != null)
                    return childResult;
            }

            return null;
        }
    }
}
