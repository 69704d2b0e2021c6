/*
 * Code-behind for the sheets catalog list. The constructor gives each instance its own
 * SheetsCatalogsViewListViewModel as DataContext, and two expander handlers toggle the details
 * pane of the enclosing DataGrid row. Each handler walks up the visual tree from the expander to
 * the first DataGridRow, flips its DetailsVisibility, and stops.
 */
namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Core.UserControls.Styles.Components;
    using ERP.Core.ViewModels.SheetsCatalogs;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Windows to show full list of SheetsCatalogs
    /// </summary>
    public partial class SheetsCatalogsViewList : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsCatalogsViewList" /> class.
        /// </summary>
        public SheetsCatalogsViewList()
        {
            // A new view model is created per instance instead of being inherited from the parent,
            // and it is set before InitializeComponent so that XAML bindings see it.
            this.DataContext = new SheetsCatalogsViewListViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// The handler flips the current value instead of setting Visible. A row whose details are
        /// already Visible therefore becomes Collapsed when its expander opens.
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
                row = VisualTreeHelper.GetParent(row) as Visual;
            }
        }

        /// <summary>
        /// This handler matches exp_Expanded. If no DataGridRow is found, for instance because the
        /// sender is not a Visual, the loop ends without changing anything.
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
