/*
 * Pallet type list view that creates its own list view model as data context and lets expanders
 * inside the grid show or hide the details of their row. Both handlers climb the visual tree from
 * the expander to the nearest DataGridRow and flip that row's details visibility.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.PalletTypeView;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.PalletTypeView
{
    /// <summary>
    /// Interaction logic for PalletTypesViewList.xaml
    /// </summary>
    public partial class PalletTypesViewList
    {
        public PalletTypesViewList()
        {
            DataContext = new PalletTypesViewListViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Walks parents upward; if no DataGridRow is found, the loop ends at the root and nothing
        /// changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            for (Visual currentRow = sender as Visual; currentRow != null; currentRow = VisualTreeHelper.GetParent(currentRow) as Visual)
            {
                if (currentRow is DataGridRow)
                {
                    DataGridRow item = (DataGridRow)currentRow;
                    // Flips the value instead of setting Visible, so each event inverts whatever
                    // the row currently shows.
                    item.DetailsVisibility = item.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual currentRow = sender as Visual; currentRow != null; currentRow = VisualTreeHelper.GetParent(currentRow) as Visual)
            {
                if (currentRow is DataGridRow)
                {
                    DataGridRow item = (DataGridRow)currentRow;
                    item.DetailsVisibility = item.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
