/*
 * List control whose grid starts cell editing on key preview, but only when the grid is not
 * read-only.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.SeriesChangeProductTransactions
{
    using System.Windows;

    public partial class SeriesChangeProductTransactionsList : UserControl
    {
        public SeriesChangeProductTransactionsList()
        {
            InitializeComponent();
        }

        private void SeriesChangeProductTransactionsDynaGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGridTest = sender as DataGrid;
            if (!dataGridTest.IsReadOnly)
            {
                // Passing the key event to BeginEdit gives the current cell the event that started
                // the edit.
                dataGridTest.BeginEdit(e);
            }
        }
    }
}
