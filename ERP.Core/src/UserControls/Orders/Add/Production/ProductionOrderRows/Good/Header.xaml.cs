/*
 * Code-behind for a production good header that shuts a combo box's drop-down as soon as it opens.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.ProductionOrderRows.Good {
    /// <summary>
    /// Interaction logic for Header.xaml
    /// </summary>
    public partial class Header : UserControl, DynaUserControl {
        public Header () => InitializeComponent();

        private void Combo_DropDownOpened ( object sender, System.EventArgs e ) {
            // The sender is cast with as, so the handler expects it to be a ComboBox.
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
