/*
 * Shows the inbound product transaction list with its own view model and lets an expander in a row
 * open or close that row's details. Both handlers climb the visual tree from the expander to the
 * nearest DataGridRow and flip its DetailsVisibility.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView;
using ERP.Database;
using ERP.Database.Views;
using LinqKit;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionsViewList.xaml
    /// </summary>
    public partial class InboundProductTransactionsViewList : UserControl
    {
        public InboundProductTransactionsViewList()
        {
            // Each instance creates its own view model instead of receiving one from a caller.
            DataContext = new InboundProductTransactionsViewListViewModel();

            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // The walk stops at null when the sender is not a Visual, when a parent is not a
            // Visual, or when no DataGridRow lies above it; in each of these cases nothing
            // changes.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    // The handler flips the value rather than setting it, so the details match the
                    // expander only if they matched before the event.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    // The break means only the innermost enclosing row reacts, even when this grid
                    // sits inside another row's details.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
