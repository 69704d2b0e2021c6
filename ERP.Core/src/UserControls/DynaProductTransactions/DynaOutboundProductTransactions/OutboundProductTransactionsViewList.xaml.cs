/*
 * Grid of outbound transactions whose rows show details through expanders. Both expander handlers
 * climb the visual tree to the enclosing DataGridRow and flip that row's details visibility.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class OutboundProductTransactionsViewList : UserControl
    {
        public OutboundProductTransactionsViewList()
        {
            // The view model is built before InitializeComponent, so the XAML's bindings resolve
            // against it as soon as it loads.
            this.DataContext = new OutboundProductTransactionsViewListViewModel(true);

            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)sender;

            // Walks up one visual parent at a time from the expander until it reaches a
            // DataGridRow or the tree runs out at null.
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            // An expander that is not inside a DataGridRow leaves the handler nothing to change.
            if (dep == null)
                return;

            if (dep is DataGridRow)
            {
                DataGridRow dgr = (DataGridRow)dep;
                // Flips the value rather than setting it: Collapsed becomes Visible, and Visible
                // or Hidden becomes Collapsed, so each Expanded or Collapsed event reverses the
                // row's details once.
                dgr.DetailsVisibility = dgr.DetailsVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)sender;

            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null)
                return;

            if (dep is DataGridRow)
            {
                DataGridRow dgr = (DataGridRow)dep;
                dgr.DetailsVisibility = dgr.DetailsVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
