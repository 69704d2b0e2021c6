/*
 * Sales catalog rows list with expanders that show or hide the details of the grid row containing
 * them. Both expander handlers walk up the visual tree to the enclosing DataGridRow and flip its
 * DetailsVisibility.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.SalesCatalogRowsView;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.SalesCatalogRowsView
{
    /// <summary>
    /// Interaction logic for SalesCatalogRowsViewList.xaml
    /// </summary>
    public partial class SalesCatalogRowsViewList
    {
        #region Constructors

        public SalesCatalogRowsViewList()
        {
            DataContext = new SalesCatalogRowsViewListViewModel();

            InitializeComponent();
        }

        #endregion Constructors

        /// <summary>
        /// Walks upward from the expander until a DataGridRow is found, then toggles that row's
        /// details. If a parent is not a Visual or no row exists, the loop ends without changing
        /// anything.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)

        {
            var parent = sender as Visual;
            while (parent != null)
            {
                if (parent is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }

        /// <summary>
        /// Performs the same toggle as exp_Expanded, so every expand or collapse flips the details
        /// once. The details stay in step with the expander only if both start in matching states.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)

        {
            var parent = sender as Visual;
            while (parent != null)
            {
                if (parent is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }
    }
}
