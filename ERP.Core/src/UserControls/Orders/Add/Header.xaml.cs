/*
 * Code-behind for a header whose combo boxes close their drop-down as soon as it opens, so no list
 * item can be picked.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add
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
