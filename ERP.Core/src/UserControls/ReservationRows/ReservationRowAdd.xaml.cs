/*
 * Form control for adding a reservation row: each overloaded constructor wraps a parent list view
 * model and a row model in a ReservationRowAddViewModel, which becomes the DataContext.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ReservationRows
{
	public partial class ReservationRowAdd : UserControl, DynaUserControl
	{
		public ReservationRowAdd()
		{
			InitializeComponent();
		}

		public ReservationRowAdd(ReservationRowsInnerEditableListViewModel innerEditableListViewModel, Models.ReservationRowModel model)
		{
			// Assigned before InitializeComponent, so elements created from the XAML inherit this
			// view model from the start.
			DataContext = new ReservationRowAddViewModel(innerEditableListViewModel, model);
			InitializeComponent();
		}

		public ReservationRowAdd(ReservationRowsEditableListViewModel editableListViewModel, Models.ReservationRowModel model)
		{
			DataContext = new ReservationRowAddViewModel(editableListViewModel, model);
			InitializeComponent();
		}

		private void Combo_DropDownOpened(object sender, EventArgs e)
		{
			var response = sender as System.Windows.Controls.ComboBox;
			// Closes the drop-down in the same event that opened it, so the list never stays open;
			// the sender is assumed to be a ComboBox.
			response.IsDropDownOpen = false;
		}
	}
}
