/*
 * Creates its own view model before loading its XAML, so bindings resolve against that view model
 * from the start. Opening or closing an expander inside a DataGrid row walks up to that row and
 * flips its details panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.Utils;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.StereoDefinitionsAndToolsManagement
{
    public partial class StereoDefinitionsAndToolsManagement : DynaUserControl
    {
        public StereoDefinitionsAndToolsManagement()
        {
            DataContext = new StereoDefinitionsAndToolsManagementViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Stops at the nearest DataGridRow above the sender and does nothing if none exists.
        /// Because this handler and the Collapsed handler both toggle, each expander event flips
        /// the row's details once.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
            {
                if (!(vis is DataGridRow)) continue;
                var row = (DataGridRow) vis;
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                break;
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
            {
                if (!(vis is DataGridRow)) continue;
                var row = (DataGridRow) vis;
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                break;
            }
        }


    }
}
