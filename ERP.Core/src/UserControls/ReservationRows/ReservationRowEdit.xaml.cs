/*
 * Form control for editing a reservation row: each overloaded constructor pairs a parent list view
 * model with the row model in a ReservationRowEditViewModel and uses it as DataContext.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ReservationRows
{
	public partial class ReservationRowEdit : UserControl, DynaUserControl
	{
		public ReservationRowEdit()
		{
			InitializeComponent();
		}

		public ReservationRowEdit(ReservationRowsInnerEditableListViewModel innerEditableListViewModel, Models.ReservationRowModel model)
		{
			// Set before InitializeComponent so the XAML bindings resolve against this view model
			// as soon as the elements are built.
			DataContext = new ReservationRowEditViewModel(innerEditableListViewModel, model);
			InitializeComponent();
		}

		public ReservationRowEdit(ReservationRowsEditableListViewModel editableListViewModel, Models.ReservationRowModel model)
		{
			DataContext = new ReservationRowEditViewModel(editableListViewModel, model);
			InitializeComponent();
		}

		private void Combo_DropDownOpened(object sender, EventArgs e)
		{
			var response = sender as System.Windows.Controls.ComboBox;
			// Shuts the drop-down right after it opens, so the combo never shows its list; the
			// handler assumes a ComboBox sender.
			response.IsDropDownOpen = false;
		}
	}
}
