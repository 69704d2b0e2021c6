/*
 * Hosts an editable list of transformation product transactions and toggles data grid row details
 * from events raised inside a row. Each handler climbs the visual tree from the sender to the
 * closest DataGridRow and inverts its details visibility.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataGrid = System.Windows.Controls.DataGrid;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    public partial class DynaTransformationProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionsEditableList()
        {
            // The list view model is created per instance and set before InitializeComponent, so
            // bindings see it when the markup loads.
            DataContext = new DynaTransformationProductTransactionsEditableListViewModel(true);
            InitializeComponent();
        }

        /// <summary>
        /// Inverts the row's current state. For example, Collapsed turns Visible.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual visual = sender as Visual;
            // Ends without effect when the sender is not a Visual or has no DataGridRow ancestor,
            // because GetParent eventually returns null.
            while (visual != null)
            {
                if (visual is DataGridRow)
                {
                    var row = visual as DataGridRow;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    // Stops at the innermost enclosing row, so outer rows of nested grids keep
                    // their state.
                    break;
                }
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        /// <summary>
        /// Works the same way as exp_Expanded. It toggles rather than forcing Collapsed, so
        /// repeated events alternate the row's details.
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
