/*
 * Code-behind for the inner editable list of purchase order rows. It has the same shape as the
 * outer list: it loads the XAML, subscribes to Unloaded and handles the grid's double-click.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsInnerEditableList.xaml
    /// </summary>
    public partial class PurchaseOrderRowsInnerEditableList : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsInnerEditableList()
        {
            this.InitializeComponent();   
            this.Unloaded += PurchaseOrderRowsEditableList_Unloaded;
        }

        private void PurchaseOrderRowsEditableList_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Flags the double-click as handled, so later handlers that skip handled events leave it
        /// alone.
        /// </summary>
        private void PurchaseOrderRowsDynaGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
