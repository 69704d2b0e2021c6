/*
 * Hosts an editable list of outbound product transactions and lets the user toggle a data grid
 * row's detail area. Each handler climbs the visual tree from the sender until it reaches a
 * DataGridRow and inverts that row's details visibility.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataGrid = System.Windows.Controls.DataGrid;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    public partial class DynaOutboundProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionsEditableList()
        {
            // Each control instance creates its own list view model before the markup loads.
            DataContext = new DynaOutboundProductTransactionsEditableListViewModel(true);
            InitializeComponent();
        }

        /// <summary>
        /// Flips the row's current state. For example, Visible becomes Collapsed, and Collapsed
        /// becomes Visible.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;
            // The climb stops at the root, when GetParent returns null. A sender outside any
            // DataGridRow, or one that is not a Visual, changes nothing.
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    var row = visual as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    // Breaking at the first match limits the change to the innermost enclosing
                    // row.
                    break;
                }
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        /// <summary>
        /// Uses the same toggle as exp_Expanded rather than setting Collapsed, so the outcome
        /// follows the row's state at the moment of the event.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow row = visual as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }
    }
}
