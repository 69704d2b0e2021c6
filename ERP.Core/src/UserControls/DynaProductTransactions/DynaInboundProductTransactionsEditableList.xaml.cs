/*
 * Hosts an editable list of inbound product transactions and lets the user show or hide a data
 * grid row's detail area. Each handler walks up the visual tree from the sender to the nearest
 * containing DataGridRow and flips that row's details visibility.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataGrid = System.Windows.Controls.DataGrid;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    public partial class DynaInboundProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionsEditableList()
        {
            // The view model is created by the control itself, so every instance gets its own list
            // state.
            DataContext = new DynaInboundProductTransactionsEditableListViewModel(true);
            InitializeComponent();
        }

        /// <summary>
        /// Expanding flips the row's current state. For example, Collapsed becomes Visible, and
        /// Visible becomes Collapsed.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;
            // If the sender is not a Visual, or no DataGridRow is an ancestor, the loop ends when
            // GetParent returns null and nothing changes.
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    var row = visual as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    // Only the nearest row is affected. Stopping here keeps an outer grid's row
                    // untouched when grids are nested.
                    break;
                }
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        /// <summary>
        /// Works the same way as exp_Expanded. It also flips rather than forcing Collapsed, so the
        /// result depends on the row's state when the event fires.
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
