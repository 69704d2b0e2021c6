/*
 * Code-behind for the editable list of purchase order rows. It loads the XAML, subscribes to
 * Unloaded and handles the grid's double-click, but it sets no DataContext of its own.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsEditableList.xaml
    /// </summary>
    public partial class PurchaseOrderRowsEditableList : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsEditableList()
        {
            this.InitializeComponent();   
            this.Unloaded += PurchaseOrderRowsEditableList_Unloaded;
        }

        private void PurchaseOrderRowsEditableList_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Marks the grid's double-click as handled and does nothing else with it, so handlers
        /// further along the route that skip handled events ignore it.
        /// </summary>
        private void PurchaseOrderRowsDynaGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
