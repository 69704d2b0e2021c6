/*
 * Hosts a grid for adding purchase-order rows in bulk. Tab and Shift+Tab are taken over so focus
 * jumps, wrapping around, only between item-row cells whose column is in _unskippables. The edit
 * is then started on the dispatcher. BeginningEdit cancels editing on any other column, and
 * PreparingCellForEdit focuses the cell's TextBox with its text selected.
 */
using ERP.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using static ERP.Core.ViewModels.DynaInboundNoUDCPurchaseOrderRowsBulkAddViewModel;

namespace ERP.Core.UserControls.ProductTransactions
{
    public partial class DynaInboundNoUDCPurchaseOrderRowsBulkAdd : DynaUserControl
    {
        /// <summary>
        /// Columns that Tab may land on and that may enter edit mode on item rows; the key handler,
        /// the cell search and BeginningEdit all test membership here.
        /// </summary>
        private readonly DataGridTemplateColumn[] _unskippables;

        public DynaInboundNoUDCPurchaseOrderRowsBulkAdd(
            int purchaseOrderId,
            DynaInboundProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel,
            Database.ErpDatabaseContainer dbContext)
        {
            // Assigned before InitializeComponent, so the view model is already the DataContext
            // when the markup loads.
            DataContext = new DynaInboundNoUDCPurchaseOrderRowsBulkAddViewModel(purchaseOrderId, sourceInnerEditableListViewModel, dbContext);
            InitializeComponent();
            // MainQuantity exists only once InitializeComponent has created the named elements, so
            // this must follow it.
            _unskippables = new[] { MainQuantity };
        }

        private void NoUDCPurchaseOrderRowsBulkAddDynaGridList_PreviewKeyDown(
           object sender,
           KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
                return;

            // Cell and row edits are committed first, so the typed value is saved before the
            // current cell moves away.
            NoUDCPurchaseOrderRowsBulkAddDynaGridList.CommitEdit(
                DataGridEditingUnit.Cell, true);
            NoUDCPurchaseOrderRowsBulkAddDynaGridList.CommitEdit(
                DataGridEditingUnit.Row, true);

            bool forward = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;
            DataGridCellInfo? next = GetNextEditableCell(
                NoUDCPurchaseOrderRowsBulkAddDynaGridList, forward);

            // With no target, e.Handled stays false and the grid's own Tab navigation runs
            // instead.
            if (next == null)
                return;

            e.Handled = true;

            NoUDCPurchaseOrderRowsBulkAddDynaGridList.CurrentCell = next.Value;
            NoUDCPurchaseOrderRowsBulkAddDynaGridList.ScrollIntoView(
                NoUDCPurchaseOrderRowsBulkAddDynaGridList.CurrentItem,
                 NoUDCPurchaseOrderRowsBulkAddDynaGridList.CurrentCell.Column);

            // BeginEdit is queued at Input priority rather than called now, so it runs after this
            // key event has finished.
            NoUDCPurchaseOrderRowsBulkAddDynaGridList.Dispatcher.BeginInvoke(
                DispatcherPriority.Input,
                new Action(() =>
                {
                    NoUDCPurchaseOrderRowsBulkAddDynaGridList.BeginEdit();
                }));
        }

        private DataGridCellInfo? GetNextEditableCell(DataGrid grid, bool moveRight)
        {
            // Without a current column there is no starting point for the walk.
            if (grid.CurrentCell.Column == null)
                return null;

            List<DataGridColumn> columns = grid.Columns
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // The new-row placeholder is dropped so navigation never lands on the empty add row.
            List<object> rows = grid.Items
                .Cast<object>()
                .Where(x => x != CollectionView.NewItemPlaceholder)
                .ToList();

            bool IsCellEditable(object rowItem, DataGridColumn col)
            {
                if (col.IsReadOnly)
                    return false;

                if (!(rowItem is InboundNoUDCPurchaseOrderRowsBulkAddItem))
                    return false;

                return _unskippables.Contains(col);
            }

            if (columns.Count == 0 || rows.Count == 0)
                return null;

            int colIndex = columns.IndexOf(grid.CurrentCell.Column);
            int rowIndex = rows.IndexOf(grid.CurrentItem);

            if (colIndex < 0 || rowIndex < 0)
                return null;

            // Capping the walk at rows × columns steps visits each cell once, the start cell last,
            // so it ends even when nothing qualifies; 3 rows × 4 columns gives 12 steps.
            int totalCells = rows.Count * columns.Count;

            int r = rowIndex;
            int c = colIndex;

            for (int step = 0; step < totalCells; step++)
            {
                if (moveRight)
                {
                    // Past the last column the walk wraps to column 0 of the next row, and past
                    // the last row back to row 0: with 4 columns, row 0 column 3 becomes row 1
                    // column 0.
                    c++;
                    if (c >= columns.Count)
                    {
                        c = 0;
                        r++;
                        if (r >= rows.Count)
                            r = 0;
                    }
                }
                else
                {
                    // Backward mirrors this: with 3 rows and 4 columns, row 0 column 0 becomes row
                    // 2 column 3.
                    c--;
                    if (c < 0)
                    {
                        c = columns.Count - 1;
                        r--;
                        if (r < 0)
                            r = rows.Count - 1;
                    }
                }

                object rowItem = rows[r];
                DataGridColumn column = columns[c];

                if (IsCellEditable(rowItem, column))
                    return new DataGridCellInfo(rowItem, column);
            }

            return null;
        }

        private void NoUDCPurchaseOrderRowsBulkAddDynaGridList_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            //Ünskıppablelar dışında edit elemanını aktif etmesin, yalnız textboxları etkinleştirsin.
            if (!(e.Row.Item is InboundNoUDCPurchaseOrderRowsBulkAddItem item))
                return;

            // Only item rows reach this check; rows of other types keep the grid's default
            // editing.
            if (!_unskippables.Contains(e.Column))
                e.Cancel = true;
        }

        private void NoUDCPurchaseOrderRowsBulkAddDynaGridList_PreparingCellForEdit(
     object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // In a template column the editing element may only contain a TextBox, so the visual
            // tree is searched when the cast fails.
            var textBox =
                e.EditingElement as TextBox
                ?? FindVisualChild<TextBox>(e.EditingElement);

            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Depth-first: each child is tested, then its subtree is searched before the next sibling;
        /// a null input or no match gives null.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T found)
                    return found;

                var result = FindVisualChild<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
