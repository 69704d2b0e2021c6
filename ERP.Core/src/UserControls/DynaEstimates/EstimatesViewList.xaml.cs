/*
 * Lists estimates for viewing and lets an in-row toggle show or hide that row's details. The
 * expand and collapse handlers do the same thing, and each flips the current visibility rather
 * than setting a fixed value.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ERP.Core.ViewModels;

    public partial class EstimatesViewList : UserControl
    {
        public EstimatesViewList()
        {
            DataContext = new EstimatesViewListViewModel();
            InitializeComponent();
        }

		/// <summary>
		/// Walks up the visual tree from the toggle to its containing row and flips that row's
		/// details visibility; if no row is found, nothing changes.
		/// </summary>
		private void exp_Expanded(object sender, RoutedEventArgs e)
		{
			var v = sender as Visual;			// our toggle

			while (v != null)
			{
				// look for the row
				if (v is DataGridRow)
				{
					var row = (DataGridRow)v;
					row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					return;
				}

				v = VisualTreeHelper.GetParent(v) as Visual;
			}
		}

		private void exp_Collapsed(object sender, RoutedEventArgs e)
		{
			var v = sender as Visual;

			while (v != null)
			{
				if (v is DataGridRow)
				{
					var row = (DataGridRow)v;
					row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					return;
				}

				v = VisualTreeHelper.GetParent(v) as Visual;
			}
		}
	}
}
