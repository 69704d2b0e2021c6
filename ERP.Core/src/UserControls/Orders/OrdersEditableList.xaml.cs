/*
 * Editable orders list that creates its own OrdersEditableListViewModel, passing true, as
 * DataContext, and lets an expander inside a grid row show or hide that row's details. Both
 * expander handlers climb the visual tree from the sender to its DataGridRow and flip
 * DetailsVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrdersEditableList : UserControl, DynaUserControl
    {
        public OrdersEditableList()
        {
            DataContext = new OrdersEditableListViewModel(true);
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var parent = sender as Visual;
            // The walk ends when GetParent returns null at the root or an ancestor is not a
            // Visual; with no DataGridRow above the sender, nothing changes.
            while (parent != null)
            {

                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;
                    // Toggles instead of setting, so Expanded then Collapsed returns the row to
                    // its start: Collapsed becomes Visible, then Collapsed again.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

                    return;
                }
                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var parent = sender as Visual;
            while (parent != null)
            {

                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

                    return;
                }
                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }
    }
}
