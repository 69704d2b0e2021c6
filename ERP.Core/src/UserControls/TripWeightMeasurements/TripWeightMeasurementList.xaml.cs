/*
 * Code-behind for a DataGrid of trip items whose rows have expandable details and editable weight
 * text boxes. Expander handlers toggle the containing row's details. A keyboard focus handler
 * pushes typed values into the TripWeightMeasurementViewModel held as DataContext. Two grid edit
 * handlers select a cell's text when editing starts and commit the whole row once a cell commits.
 * FindVisualChild lets the edit-start handler reach a TextBox nested inside an editing element.
 */
using ERP.Core.ViewModels.TripWeightMeasurements;
using ERP.Database.Views;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.TripWeightMeasurements
{
	/// <summary>
	/// Interaction logic for TripWeightMeasurementList.xaml
	/// </summary>
	public partial class TripWeightMeasurementList : UserControl
	{
		public TripWeightMeasurementList()
		{
			// Set before InitializeComponent so the XAML bindings find the view model as soon as
			// they are created.
			DataContext = new TripWeightMeasurementViewModel();
			InitializeComponent();
		}

		private void exp_Expanded(object sender, RoutedEventArgs e)
		{
			// Walks up the visual tree from the expander to the nearest DataGridRow; if there is
			// none, nothing changes.
			for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
			{
				if (visual is DataGridRow row)
				{
					// Flips rather than sets the visibility, and exp_Collapsed does the same, so
					// each expand or collapse swaps the row's current state.
					row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					break;
				}
			}
		}

		private void exp_Collapsed(object sender, RoutedEventArgs e)
		{
			for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
			{
				if (visual is DataGridRow row)
				{
					row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
					break;
				}
			}
		}

		private void ManualWeightEdit(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Does nothing if the sender is not a TextBox or the DataContext is no longer this
			// view model.
			if (sender is not TextBox txb || DataContext is not TripWeightMeasurementViewModel viewModel)
				return;
			if (decimal.TryParse(txb.Text, out decimal d))
			{
				// The TextBox name tells the view model which field was edited; the item is null
				// if the box's context is not a TripItem.
				viewModel.UpdateEditedValue(d, txb.Name, txb.DataContext as TripItem);
			}
			else if (string.IsNullOrWhiteSpace(txb.Text))
			{
				viewModel.UpdateEditedValue(null, txb.Name, txb.DataContext as TripItem);
			}
		}

		/// <summary>
		/// Depth-first search that returns the first descendant of type T, testing each child
		/// before descending into it; null input or no match gives null.
		/// </summary>
		private static T? FindVisualChild<T>(DependencyObject? obj) where T : DependencyObject
		{
			if (obj == null)
				return null;

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);

				if (child is T t)
					return t;

				T? descendant = FindVisualChild<T>(child);

				if (descendant != null)
					return descendant;
			}

			return null;
		}

		private void TripWeightMeasurementListDynaGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			var textBox = e.EditingElement as TextBox ?? FindVisualChild<TextBox>(e.EditingElement);

			if (textBox != null)
			{
				// Focus plus SelectAll means typing replaces the old value instead of appending to
				// it.
				textBox.Focus();
				textBox.SelectAll();
			}
		}

		private void TripWeightMeasurementListDynaGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (e.EditAction == DataGridEditAction.Commit)
			{
				// Queued at Background priority so the row commit runs after the current cell
				// commit finishes rather than inside this handler; cancelled edits never reach
				// here.
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					TripWeightMeasurementListDynaGrid.CommitEdit(DataGridEditingUnit.Row, true);
				}), System.Windows.Threading.DispatcherPriority.Background);
			}
		}
	}
}
