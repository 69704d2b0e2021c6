/*
 * General editable purchase-order list, backed by a PurchaseOrdersEditableListViewModel built with
 * (true, false), where the subcontractor list passes (true, true). Row expanders show or hide row
 * details, and double-clicks on the inner rows list are consumed.
 */
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrdersEditableList.xaml
    /// </summary>
    public partial class PurchaseOrdersEditableList : DynaUserControl
    {
        public PurchaseOrdersEditableList()
        {
            DataContext = new PurchaseOrdersEditableListViewModel(true, false);
            InitializeComponent();
        }

        /// <summary>
        /// Finds the first DataGridRow above the expander and inverts its DetailsVisibility:
        /// Visible becomes Collapsed and any other value becomes Visible. With no row ancestor,
        /// nothing changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var dep = (DependencyObject)sender;
            while ((dep = VisualTreeHelper.GetParent(dep)) != null)
            {
                if (dep is DataGridRow)
                {
                    var row = dep as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Same inversion as on expand, so one expand followed by one collapse returns the details
        /// to their starting state.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var dep = (DependencyObject)sender;
            while ((dep = VisualTreeHelper.GetParent(dep)) != null)
            {
                if (dep is DataGridRow)
                {
                    var row = dep as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Setting Handled keeps handlers that skip handled events from reacting to the
        /// double-click.
        /// </summary>
        private void PurchaseOrderRowsEditableList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
