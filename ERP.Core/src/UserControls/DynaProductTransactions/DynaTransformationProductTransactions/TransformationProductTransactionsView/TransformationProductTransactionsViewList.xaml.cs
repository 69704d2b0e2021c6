/*
 * Grid of transformation transactions with expandable row details. The code-behind makes its view
 * model the DataContext, and on each expander event it finds the owning DataGridRow and toggles
 * that row's details.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    public partial class TransformationProductTransactionsViewList : UserControl
    {
        public TransformationProductTransactionsViewList()
        {
            // Built before InitializeComponent so the XAML's bindings resolve against this view
            // model once it loads.
            this.DataContext = new TransformationProductTransactionsViewListViewModel();

            InitializeComponent();
        }

        /// <summary>
        /// Takes the same steps as the OutboundProductTransactionsViewList handler: climb to the
        /// row, then flip its details visibility.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)sender;

            // Stops at the first DataGridRow ancestor, so an expander inside a nested grid toggles
            // the innermost row.
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null)
                return;

            if (dep is DataGridRow)
            {
                DataGridRow dgr = (DataGridRow)dep;
                // Collapsed becomes Visible and any other value becomes Collapsed, so Hidden is
                // treated the same as Visible.
                dgr.DetailsVisibility = dgr.DetailsVisibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Also toggles instead of forcing Collapsed. Paired with exp_Expanded, it keeps the
        /// details in step with the expander only while both start in the same state.
        /// </summary>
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
