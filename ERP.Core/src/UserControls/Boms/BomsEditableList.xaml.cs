/*
 * Shows an editable BOM list whose row details are opened and closed by expanders placed inside
 * the grid's rows.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.Boms
{
	/// <summary>Interação lógica para BomsEditableList.xam</summary>
	public partial class BomsEditableList : DynaUserControl
	{
		public BomsEditableList()
		{
			// Setting a local DataContext means the list uses its own view model instead of
			// inheriting its parent's.
			DataContext = new BomsEditableListViewModel(true);

			InitializeComponent();
		}

		private void exp_Expanded(object sender, RoutedEventArgs e)
		{
			// Walks up the visual tree from the expander to the nearest enclosing DataGridRow. If
			// there is none, nothing changes.
			for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
			{
				if (v is DataGridRow)
				{
					var dataGridRow = (DataGridRow)v;
					// Toggles rather than sets, so an expand followed by a collapse restores the
					// starting visibility.
					dataGridRow.DetailsVisibility = dataGridRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					return;
				}
			}
		}

		private void exp_Collapsed(object sender, RoutedEventArgs e)
		{
			for (Visual v = sender as Visual; v != null; v = VisualTreeHelper.GetParent(v) as Visual)
			{
				if (v is DataGridRow)
				{
					var dataGridRow = (DataGridRow)v;
					// Same toggle as on expand, so collapsing hides the details that expanding
					// showed.
					dataGridRow.DetailsVisibility = dataGridRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					return;
				}
			}
		}
	}
}
