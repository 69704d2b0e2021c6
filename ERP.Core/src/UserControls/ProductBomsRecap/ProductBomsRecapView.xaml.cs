using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.ProductBomsRecap
{
	public partial class ProductBomsRecapView : UserControl
	{
		public ProductBomsRecapView()
		{
			InitializeComponent();
		}

		//Serve a far comparire l'unico dettaglio aperto anche se la tabella è in formato treeview
		//e se aprivo un treeview figlio lo mostrava fuori dallo scrollviewer 
		private void exp_Collapsed(object sender, RoutedEventArgs e)
		{
			// Start from the expander and climb the visual tree to the DataGridRow that contains
			// it.
			var parent = sender as Visual;

			while (parent != null)
			{
				// Only the first DataGridRow up the tree is toggled, so an expander inside a
				// nested grid acts on its own row, not the outer one.
				if (parent is DataGridRow)
				{
					DataGridRow row = (DataGridRow)parent;
					// This flips the current state rather than setting it, so the details stay in
					// step with the expander only if both start out hidden.
					row.DetailsVisibility = row.DetailsVisibility == System.Windows.Visibility.Visible
						? System.Windows.Visibility.Collapsed
						: System.Windows.Visibility.Visible;

					// If no DataGridRow is found before the root, the loop ends and nothing
					// changes.
					return;
				}

				parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as Visual;
			}
		}

		//Serve a far comparire l'unico dettaglio aperto anche se la tabella è in formato treeview
		//e se aprivo un treeview figlio lo mostrava fuori dallo scrollviewer 
		private void exp_Expanded(object sender, RoutedEventArgs e)
		{
			// Same walk as on collapse: find the enclosing DataGridRow and flip its details.
			var parent = sender as Visual;

			while (parent != null)
			{
				if (parent is DataGridRow)
				{
					DataGridRow row = (DataGridRow)parent;
					// Flips the state rather than forcing Visible, matching the collapse handler
					// so that each click toggles the details once.
					row.DetailsVisibility = row.DetailsVisibility == System.Windows.Visibility.Visible
						? System.Windows.Visibility.Collapsed
						: System.Windows.Visibility.Visible;

					return;
				}

				parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as Visual;
			}
		}
	}
}
