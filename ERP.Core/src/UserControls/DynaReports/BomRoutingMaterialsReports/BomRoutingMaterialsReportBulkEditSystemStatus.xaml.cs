/*
 * Shows an editing view whose view model is built from a caller-supplied list of strings and a
 * flag. It also toggles the details area of DataGrid rows when an expander fires. Both expander
 * handlers climb the visual tree to the nearest enclosing DataGridRow and flip that row's
 * DetailsVisibility.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ERP.Core.ViewModels.DynaReports.BomRoutingMaterialsReports;

namespace ERP.Core.UserControls.DynaReports.BomRoutingMaterialsReports
{
    /// <summary>
    /// Interaction logic for BomRoutingMaterialsReportBulkEditSystemStatus.xaml
    /// </summary>
    public partial class BomRoutingMaterialsReportBulkEditSystemStatus : UserControl
    {
        public BomRoutingMaterialsReportBulkEditSystemStatus(ObservableCollection<string> items, bool isCliche)
        {
            // The data context is assigned before InitializeComponent, so bindings created while
            // the XAML loads already find the view model.
            this.DataContext = new BomRoutingMaterialsReportBulkEditSystemStatusViewModel(items, isCliche);
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // The walk ends when a parent is null or not a Visual. If no DataGridRow is found,
            // nothing changes.
            for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
                if (v is DataGridRow)
                {
                    var row = (v as DataGridRow);
                    // Visible becomes Collapsed, and any other value, including Hidden, becomes
                    // Visible.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same upward walk as the expanded handler; this one also toggles rather than forcing
            // Collapsed.
            for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
                if (v is DataGridRow)
                {
                    var row = (v as DataGridRow);
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
        }
    }
}
