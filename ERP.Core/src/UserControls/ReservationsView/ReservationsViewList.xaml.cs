/*
 * Code-behind for the reservations list: it creates its own ReservationsViewListViewModel, and its
 * expander handlers open and close the details pane of the grid row that holds the expander. Both
 * handlers do the same thing. Each climbs the visual tree from the expander to the first
 * DataGridRow and flips that row's DetailsVisibility.
 */
#region Usings

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.ReservationsView;

#endregion

namespace ERP.Core.UserControls.ReservationsView
{
    /// <summary>
    /// Interaction logic for ReservationsViewList.xaml
    /// </summary>
    public partial class ReservationsViewList : UserControl
    {
        #region Constructors

        public ReservationsViewList()
        {
            DataContext = new ReservationsViewListViewModel();
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Toggles rather than sets, so row details match the expander only if both start in the
        /// same state.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks parent by parent from the sender; if no DataGridRow is found, the loop ends on
            // a null parent and nothing changes.
            for (Visual visualParent = sender as Visual; visualParent != null; visualParent = VisualTreeHelper.GetParent(visualParent) as Visual)
            {
                // When we find out we're done
                if (visualParent is DataGridRow)
                {
                    DataGridRow row = (DataGridRow)visualParent;
                    // Example: details Collapsed, Expanded fires -> Visible; Collapsed then fires
                    // -> back to Collapsed.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Same walk and toggle as the expanded handler.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual visualParent = sender as Visual; visualParent != null; visualParent = VisualTreeHelper.GetParent(visualParent) as Visual)
            {
                // When we find out we're done
                if (visualParent is DataGridRow)
                {
                    DataGridRow row = (DataGridRow)visualParent;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
