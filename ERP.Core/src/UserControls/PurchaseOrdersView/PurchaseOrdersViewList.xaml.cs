/*
 * Code-behind for the purchase orders view list. It creates its view model with false before
 * loading the XAML and lets an expander in a grid row show or hide that row's details.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.PurchaseOrdersView;

namespace ERP.Core.UserControls.PurchaseOrdersView
{
    /// <summary>
    /// Interaction logic for PurchaseOrdersViewList.xaml
    /// </summary>
    public partial class PurchaseOrdersViewList
    {
        public PurchaseOrdersViewList()
        {
            DataContext = new PurchaseOrdersViewListViewModel(false);
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the expander until it finds the enclosing DataGridRow.
            // It then flips that row's DetailsVisibility and stops. If no row is found before the
            // root, nothing changes. For example, a row with Collapsed details becomes Visible on
            // expand.
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
                if (vis is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // The same toggle as on expand, so a Visible row goes back to Collapsed. The expander
            // and the details stay in step only while each toggle starts from the opposite state.
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
                if (vis is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
        }
    }
}
