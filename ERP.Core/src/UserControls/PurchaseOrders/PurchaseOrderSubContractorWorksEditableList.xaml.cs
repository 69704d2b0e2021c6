/*
 * Editable purchase-order list for subcontractor work, backed by a
 * PurchaseOrdersEditableListViewModel built with (true, true). Expanders in grid rows open and
 * close their row's details, and double-clicks on the inner rows list are swallowed.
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
    /// Lógica de interacción para PurchaseOrderSubContractorWorksEditableList.xaml
    /// </summary>
    public partial class PurchaseOrderSubContractorWorksEditableList : DynaUserControl
    {
        public PurchaseOrderSubContractorWorksEditableList()
        {
            DataContext = new PurchaseOrdersEditableListViewModel(true, true);
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree to the nearest DataGridRow and flips its DetailsVisibility;
        /// with no row ancestor, the loop reaches the root and changes nothing.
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
        /// This handler also toggles, so an expander and its row details stay paired only if they
        /// start in step.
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
        /// Marked handled so that handlers which skip handled events ignore the double-click.
        /// </summary>
        private void PurchaseOrderRowsEditableList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
