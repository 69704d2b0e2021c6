/*
 * Code-behind for the hourly machine final costs list, which creates its own list view model and
 * shows or hides a grid row's details when an expander inside that row is toggled. All four
 * handlers share one routine: climb the visual tree from the sender to the nearest DataGridRow and
 * flip its DetailsVisibility.
 */
using ERP.Core.ViewModels;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.HourlyMachineFinalCosts {
    /// <summary>
    /// Interaction logic for HourlyMachineFinalCostsViewList.xaml
    /// </summary>
    public partial class HourlyMachineFinalCostsViewList : UserControl, DynaUserControl {
        public HourlyMachineFinalCostsViewList () {
            // Created before InitializeComponent so the XAML bindings see this view model when
            // they load.
            DataContext = new HourlyMachineFinalCostsViewListViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Toggles rather than sets, so the result depends on the row's current state: a Collapsed
        /// row becomes Visible, and any other value, Visible or Hidden, becomes Collapsed.
        /// </summary>
        private void exp_Expanded ( object sender, RoutedEventArgs e ) {
            // grid de expansion
            for ( Visual visualItem = sender as Visual; visualItem != null; visualItem = VisualTreeHelper.GetParent(visualItem) as Visual ) {
                // The walk stops at the first DataGridRow, which is the row holding the expander;
                // if none is found before the parent stops being a Visual, nothing changes.
                if ( visualItem is DataGridRow ) {
                    // muestro detalle expand
                    DataGridRow row = ( (DataGridRow)visualItem );
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Collapsed ? System.Windows.Visibility.Visible : Visibility.Collapsed;
                    return;
                }
            }
        }


        /// <summary>
        /// Uses the same toggle as expanding, so expanding and then collapsing a closed row gives
        /// Visible and then Collapsed.
        /// </summary>
        private void exp_Collapsed ( object sender, RoutedEventArgs e ) {
            // grid de expansion
            for ( Visual visualItem = sender as Visual; visualItem != null; visualItem = VisualTreeHelper.GetParent(visualItem) as Visual ) {
                if ( visualItem is DataGridRow ) {
                    // oculto detalle expand
                    DataGridRow row = ( (DataGridRow)visualItem );
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Collapsed ? System.Windows.Visibility.Visible : Visibility.Collapsed;
                    return;
                }
            }
        }

        /// <summary>
        /// Same walk and toggle for the second expander, acting on whichever row contains it.
        /// </summary>
        private void SecondExpander_Expanded ( object sender, RoutedEventArgs e ) {
            // grid de expansion
            for ( Visual visualItem = sender as Visual; visualItem != null; visualItem = VisualTreeHelper.GetParent(visualItem) as Visual ) {
                if ( visualItem is DataGridRow ) {
                    // muestro detalle expand
                    DataGridRow row = ( (DataGridRow)visualItem );
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Collapsed ? System.Windows.Visibility.Visible : Visibility.Collapsed;
                    return;
                }
            }
        }


        private void SecondExpander_Collapsed ( object sender, RoutedEventArgs e ) {
            // grid de expansion
            for ( Visual visualItem = sender as Visual; visualItem != null; visualItem = VisualTreeHelper.GetParent(visualItem) as Visual ) {
                if ( visualItem is DataGridRow ) {
                    // oculto detalle expand
                    DataGridRow row = ( (DataGridRow)visualItem );
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Collapsed ? System.Windows.Visibility.Visible : Visibility.Collapsed;
                    return;
                }
            }
        }
    }
}
