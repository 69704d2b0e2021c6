/*
 * Code-behind for a DataGrid-based control that shows or hides a row's details panel when an
 * expander inside that row opens or closes. Each handler walks up the visual tree from the
 * expander to its DataGridRow and flips that row's DetailsVisibility.
 */
using DocumentFormat.OpenXml.Bibliography;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.VariantTypes;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using ERP.Core.UserControls;

namespace ERP.Core.UserControls.SalesCatalogRowUpdates
{
    public partial class SalesCatalogRowUpdates : DynaUserControl
    {
        public SalesCatalogRowUpdates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Climbs from the sender through its visual parents and stops at the first DataGridRow. If
        /// the sender has no row above it, the loop ends at the root and changes nothing.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
            {
                if (!(vis is DataGridRow)) continue;
                var row = (DataGridRow)vis;
                // This toggles rather than sets, so the Expanded and Collapsed handlers do the
                // same thing, and each expander event flips the row once.
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                break;
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (var vis = sender as Visual; vis != null; vis = VisualTreeHelper.GetParent(vis) as Visual)
            {
                if (!(vis is DataGridRow)) continue;
                var row = (DataGridRow)vis;
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                break;
            }
        }


    }
}
