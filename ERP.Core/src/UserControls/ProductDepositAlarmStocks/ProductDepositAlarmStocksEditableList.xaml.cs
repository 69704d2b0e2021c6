/*
 * Editable list of deposit alarm stock entries; its only code-behind logic stops a combo box's
 * drop-down from staying open.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductDepositAlarmStocks
{
    /// <summary>
    /// Interaction logic for ProductDepositAlarmStocksEditableList.xaml
    /// </summary>
    public partial class ProductDepositAlarmStocksEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductDepositAlarmStocksEditableList() => InitializeComponent();

        /// <summary>
        /// Closes the drop-down as soon as it opens, so the combo shows its value but offers no
        /// choice; it assumes the sender is a ComboBox.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            System.Windows.Controls.ComboBox combo = sender as System.Windows.Controls.ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
