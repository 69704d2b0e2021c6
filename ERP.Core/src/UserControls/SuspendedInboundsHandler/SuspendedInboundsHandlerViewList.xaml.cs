/*
 * Code-behind for the suspended inbounds list: it creates its own
 * SuspendedInboundsHandlerViewModel, and its expander handlers open and close the details pane of
 * the grid row holding the expander. Both handlers climb the visual tree from the expander to the
 * first DataGridRow and flip that row's DetailsVisibility.
 */
#region Usings

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.SuspendedInboundsHandler;
using ERP.Database.Views;

#endregion

namespace ERP.Core.UserControls.SuspendedInboundsHandler
{
    /// <summary>
    /// Interaction logic for SuspendedInboundsHandlerViewList.xaml
    /// </summary>
    public partial class SuspendedInboundsHandlerViewList : UserControl
    {
        public SuspendedInboundsHandlerViewList()
        {
            DataContext = new SuspendedInboundsHandlerViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Flips the state instead of forcing Visible, so the details follow the expander only
        /// while both start in step.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Moves up one visual parent at a time; a sender with no DataGridRow above it leaves
            // every row unchanged.
            for (Visual visualParent = sender as Visual; visualParent != null; visualParent = VisualTreeHelper.GetParent(visualParent) as Visual)
            {
                // When we find out we're done
                if (visualParent is DataGridRow)
                {
                    DataGridRow row = (DataGridRow)visualParent;
                    // Example: details Visible, Expanded fires -> Collapsed, so a row whose
                    // details were already open closes.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the same walk and toggle as the expanded handler, so a collapse after an expand
        /// restores the earlier state.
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
