/*
 * Hosts the incidents list and handles expander events inside its grid rows. The view model is
 * created before the markup loads. Both handlers climb the visual tree from the expander to the
 * nearest enclosing DataGridRow and flip that row's details visibility, so expanding or collapsing
 * shows or hides the row details.
 */
using ERP.Core.ViewModels.Incidents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.Incidents
{
    /// <summary>
    /// Interação lógica para IncidentsViewList.xaml
    /// </summary>
    public partial class IncidentsViewList : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="IncidentsViewList"/>
        /// </summary>
        public IncidentsViewList()
        {
            // Set before InitializeComponent so bindings in the markup resolve against this view
            // model as soon as it loads.
            this.DataContext = new IncidentsViewListViewModel();
            InitializeComponent();
        }
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Visual gives null here, so the loop never runs.
            var parent = sender as Visual;
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var datagridrow = (DataGridRow)parent;
                    // Toggles rather than sets, so Collapsed becomes Visible and Visible becomes
                    // Collapsed.
                    datagridrow.DetailsVisibility = datagridrow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    // Stops at the nearest row, so rows of any outer grid keep their state.
                    break;
                }
                else
                {
                    // GetParent returns null at the tree root, which ends the loop with no row
                    // changed.
                    parent = VisualTreeHelper.GetParent(parent) as Visual;
                }
            }
        }
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var parent = sender as Visual;
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var datagridrow = (DataGridRow)parent;
                    // Same toggle as the Expanded handler.
                    datagridrow.DetailsVisibility = datagridrow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                else
                {
                    parent = VisualTreeHelper.GetParent(parent) as Visual;
                }
            }
        }
    }
}
