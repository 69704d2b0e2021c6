/*
 * Code-behind for a list control that sets no DataContext of its own, so its bindings use the one
 * it inherits. Its two expander handlers toggle the details pane of the DataGrid row that contains
 * the expander. Each handler climbs the visual tree from the sender to the first DataGridRow,
 * flips that row's DetailsVisibility between Visible and Collapsed, and stops.
 */
namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Core.UserControls.Styles.Components;
    using ERP.Core.ViewModels.SheetsCatalogs;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    /// <summary>
    /// Windows to show full list of SheetsCatalog rows
    /// </summary>
    public partial class SheetsCatalogRowsViewList : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsCatalogRowsViewList" /> class.
        /// </summary>
        public SheetsCatalogRowsViewList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handler toggles rather than forcing Visible, so it relies on Expanded and Collapsed
        /// events alternating. For example, expanding a row whose details are already Visible
        /// collapses them.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var row = sender as Visual;
            while (row != null)
            {
                if (row is DataGridRow)
                {
                    var dg_row = row as DataGridRow;
                    dg_row.DetailsVisibility = dg_row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                // GetParent can return a non-Visual or null, and the `as` cast then gives null.
                // The loop then ends with no row changed.
                row = VisualTreeHelper.GetParent(row) as Visual;
            }
        }

        /// <summary>
        /// Uses the same upward walk and toggle as exp_Expanded, so collapsing a row with visible
        /// details hides them.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var row = sender as Visual;
            while (row != null)
            {
                if (row is DataGridRow)
                {
                    var dg_row = row as DataGridRow;
                    dg_row.DetailsVisibility = dg_row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                row = VisualTreeHelper.GetParent(row) as Visual;
            }
        }
    }
}
