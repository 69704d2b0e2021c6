/*
 * Code-behind for a header that builds its layout from XAML and keeps each combo box closed by
 * shutting its drop-down the moment it opens.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good
{
    public partial class Header : UserControl, SolmelioUserControl
    {
        public Header()
        {
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
    }
}
