/*
 * Shows the containers list with its own view model and, when an expander inside a grid row opens
 * or closes, flips that row's details panel.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContainersView;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.ContainersView
{
	/// <summary>
	/// Logica di interazione per ContainersViewList.xaml
	/// </summary>
	public partial class ContainersViewList : UserControl
	{
		public ContainersViewList()
		{
			DataContext = new ContainersViewListViewModel();

			InitializeComponent();
		}

        #region Events / Eventi

        /// <summary>
        /// Climbs the visual tree from the expander until it meets its DataGridRow; if none is
        /// found, the loop ends at the root and nothing changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Find DataGridRow of this Expander, using Visual Tree
            Visual v = sender as Visual;

            while (v != null)
            {
                if (v is DataGridRow)
                {
                    // Visibility is flipped, not set, so details match the expander only while
                    // both start out in the same state.
                    var row = (DataGridRow)v;

                    // Toggle RowDetails of this Row
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed : Visibility.Visible;

                    break;
                }

                v = VisualTreeHelper.GetParent(v) as Visual;
            }
        }

        /// <summary>
        /// Uses the same upward search as exp_Expanded, so a collapse hides the details that the
        /// expand showed.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Find DataGridRow of this Expander, using Visual Tree
            Visual v = sender as Visual;

            while (v != null)
            {
                if (v is DataGridRow)
                {
                    var row = (DataGridRow)v;

                    // Toggle RowDetails of this Row
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed : Visibility.Visible;

                    break;
                }

                v = VisualTreeHelper.GetParent(v) as Visual;
            }
        }
        #endregion


    }
}
