/*
 * Keeps each row item's IsSelected flag in step with the grid's cell selection in the
 * rows-selection step. On every change, it first clears the flag for rows whose cells were
 * removed, then sets it for rows whose cells were added. A row that appears in both lists
 * therefore ends up selected.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.ConsignmentStockManager;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ConsignmentStockManager.Steps
{
    public partial class RowsSelection : UserControl
    {
        public RowsSelection()
        {
            InitializeComponent();
        }

        private void InvoiceOutboundProductTransactionRowsDynaGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            foreach (DataGridCellInfo cell in e.RemovedCells)
            {
                // Cells that carry UnsetValue instead of a row item are skipped, because the cast
                // below would give null.
                if (cell.Item == DependencyProperty.UnsetValue)
                    continue;

                (cell.Item as ConsignmentStockOutboundProductTransactionRowItem).IsSelected = false;
            }

            foreach (DataGridCellInfo cell in e.AddedCells)
            {
                if (cell.Item == DependencyProperty.UnsetValue)
                    continue;

                (cell.Item as ConsignmentStockOutboundProductTransactionRowItem).IsSelected = true;
            }
        }
    }
}
