/*
 * Order-check grid view whose view model receives a search callback. The callback selects and
 * scrolls to the first grid row matching a predicate, then loads stock data for every match.
 * Expander handlers open and close the row details of whichever row holds the expander.
 */
using ERP.Core.ViewModels.OrdersCheck;
using ERP.Database;
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ERP.Core.UserControls.OrdersChecks
{
    /// <summary>
    /// Interaction logic for OrdersChecks.xaml
    /// </summary>
    public partial class OrdersChecks : System.Windows.Controls.UserControl
    {
        public OrdersChecks()
        {
            // The callback can only run after InitializeComponent, since it reads
            // OrdersCheckDynaGrid.
            DataContext = new OrdersChecksViewModel(_lookFor);
            InitializeComponent();
        }

        /// <summary>
        /// Filters the grid's items with the predicate. If nothing matches, the selection stays as
        /// it was and nothing loads. Example: three matches select and scroll to the first, then
        /// load stocks for all three.
        /// </summary>
        private async Task _lookFor(Func<OrderCheckItemWrapper, bool> expression)
        {
            var initialIndex = OrdersCheckDynaGrid.SelectedIndex;
            var results = OrdersCheckDynaGrid.ItemsSource.Cast<OrderCheckItemWrapper>().Where(expression).ToList();
            var firstElement = results.FirstOrDefault();
            if (firstElement != null)
            {
                OrdersCheckDynaGrid.SelectedItem = firstElement;
                // Layout is refreshed before each scroll so the grid has the row in place; the
                // scroll is done twice.
                OrdersCheckDynaGrid.UpdateLayout();
                OrdersCheckDynaGrid.ScrollIntoView(firstElement);
                OrdersCheckDynaGrid.UpdateLayout();
                OrdersCheckDynaGrid.ScrollIntoView(firstElement);

                // Loads run one after another, each awaited, using the deposits held by the view
                // model, with a no-op completion callback.
                foreach (var currentItem in results)
                {

                    await currentItem.LoadStocks((DataContext as OrdersChecksViewModel).AvailableDeposits, () => { });
                    await currentItem.LoadProductionOrderRowsStocks();
                }

            }
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Climbs the visual tree from the expander to its DataGridRow and stops at the first
            // one found; outside a row, nothing happens.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Flips the current details state, as Expanded does, rather than setting it from the
        /// expander's state.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
