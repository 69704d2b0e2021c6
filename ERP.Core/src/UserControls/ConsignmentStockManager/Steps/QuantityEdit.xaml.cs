/*
 * Code-behind for the quantity-edit step's grid, adding two editing behaviors. When a cell enters
 * edit mode, all of its text is selected, so typing replaces the old value. Pressing Delete while
 * a row is selected first shows a Yes/No prompt.
 */
using ERP.Core.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ConsignmentStockManager.Steps
{
    public partial class QuantityEdit : UserControl
    {
        public QuantityEdit()
        {
            InitializeComponent();
        }

        private void ConsignmentRowsDynaGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            var textBox = e.EditingElement as TextBox;
            textBox?.SelectAll();
        }

        /// <summary>
        /// Nothing happens without a selected item, so no prompt appears then.
        /// </summary>
        private void ConsignmentRowsDynaGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dynaGrid = (DataGrid) sender;

            if (dynaGrid.SelectedItem == null) return;

            if (e.Key == Key.Delete)
            {
                var dialogResult = MessageBox.Show(ERP.Core.Properties.Resources.Default_Actions_Remove_Button_Text, "", MessageBoxButton.YesNo);
                if (dialogResult == MessageBoxResult.No)
                {
                    // Marking the key handled keeps the grid from deleting the row when the user
                    // answers No.
                    e.Handled = true;
                }
            }
        }
    }
}
