/*
 * Code-behind that sets a new ProductionOrderRowsSubcontractorsViewModel as DataContext and
 * handles two routed events that show or hide a DataGrid row's details. Both handlers walk up the
 * visual tree from the sender to the nearest enclosing DataGridRow and flip its DetailsVisibility,
 * so each event toggles the details rather than setting a fixed state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.ProductionOrderRowsSubcontractors;

namespace ERP.Core.UserControls.ProductionOrderRowsSubcontractors
{
    public partial class
        ProductionOrderRowsSubcontractors
    {
        public ProductionOrderRowsSubcontractors()
        {
            DataContext = new ProductionOrderRowsSubcontractorsViewModel();
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Climbs parent by parent until a DataGridRow is found; if none is above the sender,
            // or a parent is not a Visual, the loop ends with no change.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same climb and toggle as exp_Expanded, so this event flips the row details in
            // exactly the same way.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
        }
    }
}
