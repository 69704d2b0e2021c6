/*
 * Code-behind for the pre-production costs view, which creates its own view model and lets an
 * expander inside each data grid row toggle that row's details. Both handlers walk up the visual
 * tree from the expander to its DataGridRow and flip the row's DetailsVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.PreProductionCosts
{
    /// <summary>
    /// Interaction logic for PreProductionCosts.xaml
    /// </summary>
    public partial class PreProductionCosts : UserControl
    {
        public PreProductionCosts()
        {
            // The view model is created and set as DataContext before InitializeComponent, so
            // bindings start against it.
            var i = new ViewModels.PreProductionCosts.PreProductionsViewModel();
            DataContext = i;
            InitializeComponent();
        }

        /// <summary>
        /// Climbs visual parents from the sender until a DataGridRow is found; if none exists above
        /// it, the handler does nothing.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)sender;
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null)
                return;

            DataGridRow row = dep as DataGridRow;
            // This toggles rather than sets, so details that are Collapsed become Visible on
            // expand and return to Collapsed on the matching collapse.
            row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Mirrors exp_Expanded: the same climb to the enclosing DataGridRow and the same toggle,
        /// so each collapse undoes the preceding expand.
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

            DataGridRow row = dep as DataGridRow;
            row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
