/*
 * Keeps Tab and Shift+Tab navigation in the inventory grid on whitelisted cells only, which at
 * present means the CurrentStock column on NoUdcInventoryItem rows. On Tab, PreviewKeyDown commits
 * the pending cell and row edit and asks GetNextEditableCell for the next target. That method
 * scans row by row and wraps around the grid. The handler then moves CurrentCell there, scrolls it
 * into view and queues BeginEdit at Input priority. BeginningEdit applies the same whitelist to
 * edits started any other way. PreparingCellForEdit then focuses the editor's TextBox and selects
 * its text. All of these read the _unskippables array, which is filled once in the constructor.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ERP.Core.UserControls.NoUdcInventory
{
    /// <summary>
    /// Interaction logic for NoUdcInventoryReportList.xaml
    /// </summary>
    public partial class NoUdcInventoryReportList : UserControl
    {
        // Only these columns are editable
        private readonly DataGridTemplateColumn[] _unskippables;

        public NoUdcInventoryReportList()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because CurrentStock is the XAML-named column field
            // assigned there and is null before it.
            _unskippables = new[] { CurrentStock };
        }

        private void NoUdcInventoryReportDynaGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any other key goes on to the grid's default handling untouched.
            if (e.Key != Key.Tab)
                return;

            // Commit current cell/row
            NoUdcInventoryReportDynaGrid.CommitEdit(DataGridEditingUnit.Cell, exitEditingMode: true);
            // Both commits run before the target search, so Tab ends the current edit even when no
            // editable cell is found.
            NoUdcInventoryReportDynaGrid.CommitEdit(DataGridEditingUnit.Row, exitEditingMode: true);

            // Direction: Shift+Tab = left, else right
            bool moveRight = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;

            var nextCell = GetNextEditableCell(NoUdcInventoryReportDynaGrid, moveRight);
            // With no target, e.Handled stays false and the grid's own Tab handling takes over.
            if (nextCell.HasValue == false)
                return;

            // Marking the key handled stops the grid's built-in Tab navigation from moving the
            // cell a second time.
            e.Handled = true;

            // Move
            NoUdcInventoryReportDynaGrid.CurrentCell = nextCell.Value;
            NoUdcInventoryReportDynaGrid.ScrollIntoView(NoUdcInventoryReportDynaGrid.CurrentItem, NoUdcInventoryReportDynaGrid.CurrentCell.Column);

            // Begin edit
            NoUdcInventoryReportDynaGrid.Dispatcher
                .BeginInvoke(new Action(() => { NoUdcInventoryReportDynaGrid.BeginEdit(); }), System.Windows.Threading.DispatcherPriority.Input);
        }

        // Returns next/prev editable cell that obeys the whitelist; null if none.
        private DataGridCellInfo? GetNextEditableCell(DataGrid grid, bool moveRight)
        {
            // Without a current column there is no starting point for the scan.
            if (grid.CurrentCell.Column == null)
                return null;

            // Columns sorted by display order
            List<DataGridColumn> cols = grid.Columns.OrderBy(c => c.DisplayIndex).ToList();

            // Exclude the NewItemPlaceholder row
            List<object> items = grid.Items.Cast<object>().Where(x => x != CollectionView.NewItemPlaceholder).ToList();

            // A cell qualifies only if its column is not read-only, its row is a
            // NoUdcInventoryItem and its column is in the whitelist.
            bool IsCellEditable(object rowItem, DataGridColumn col)
            {
                if (col.IsReadOnly)
                    return false;

                // Rows are NoUdcInventoryItem
                var vm = rowItem as NoUdcInventoryItem;
                if (vm == null)
                    return false;

                return _unskippables.Contains(col);
            }

            if (cols.Count == 0 || items.Count == 0)
                return null;

            int colIndex = cols.IndexOf(grid.CurrentCell.Column);
            int rowIndex = items.IndexOf(grid.CurrentItem);
            // An index of -1 arises when the current item or column is not in these lists, for
            // example when the current row is the new-item placeholder filtered out above.
            if (colIndex < 0 || rowIndex < 0)
                return null;

            // This bounds the scan to one pass. With 3 rows and 5 columns it takes 15 steps, and
            // the last step lands back on the start cell, so if that is the only editable cell it
            // is chosen again.
            int totalCells = items.Count * cols.Count;

            // Scan forward/backward across the grid (wrapping)
            int row = rowIndex;
            int col = colIndex;

            for (var step = 0; step < totalCells; step++)
            {
                if (moveRight)
                {
                    col++;
                    // Moving right from column 4 of 5 goes to column 0 of the next row, and past
                    // the last row the scan wraps to row 0.
                    if (col >= cols.Count)
                    {
                        col = 0;
                        row++;
                        if (row >= items.Count)
                            row = 0; // wrap to first row
                    }
                }
                else
                {
                    col--;
                    // This mirrors the rightward case: from column 0 the scan goes to the last
                    // column of the previous row, and from row 0 it wraps to the last row.
                    if (col < 0)
                    {
                        col = cols.Count - 1;
                        row--;
                        if (row < 0)
                            row = items.Count - 1; // wrap to last row
                    }
                }

                var rowItem = items[row];
                var column = cols[col];

                if (IsCellEditable(rowItem, column))
                    return new DataGridCellInfo(rowItem, column);
            }

            // Nothing editable found
            return null;
        }

        /// <summary>
        /// Also covers edits started by mouse or typing; rows that are not NoUdcInventoryItem are
        /// left uncancelled.
        /// </summary>
        private void NoUdcInventoryReportDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // allow edit only on whitelisted columns
            var vm = e.Row.Item as ERP.Core.ViewModels.NoUdcInventoryItem;
            if (vm == null)
                return;

            if (_unskippables.Contains(e.Column) == false)
                e.Cancel = true;
        }

        /// <summary>
        /// Selecting all makes typed input replace the old value. A template column's editor may
        /// wrap its TextBox, so the visual tree is searched when the element itself is not one.
        /// </summary>
        private void NoUdcInventoryReportDynaGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            if (e.EditingElement is TextBox tb)
            {
                tb.Focus();
                tb.SelectAll();
                return;
            }
            var textBox = FindVisualChild<TextBox>(e.EditingElement);
            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// A depth-first search that tests each child before descending into it and returns the
        /// first match in child order. It never tests obj itself, and it returns null when obj is
        /// null or nothing matches.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null)
                return null;
            for (var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child is T t)
                    return t;
                var result = FindVisualChild<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
