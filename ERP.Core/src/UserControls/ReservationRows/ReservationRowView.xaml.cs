/*
 * Read-only display of one reservation row: it accepts either an editable list view model or a
 * view list view model, and both overloads build a ReservationRowViewViewModel around the given
 * row model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System;

namespace ERP.Core.UserControls.ReservationRows
{
    public partial class ReservationRowView : UserControl, DynaUserControl
	{
		public ReservationRowView()
		{
			InitializeComponent();
        }

		public ReservationRowView(ReservationRowsEditableListViewModel editableListViewModel, ReservationRowModel model)
		{
			// DataContext is set first so that the XAML elements inherit it while
			// InitializeComponent creates them.
			DataContext = new ReservationRowViewViewModel(editableListViewModel, model);
			InitializeComponent();
		}

        public ReservationRowView(ReservationRowsViewListViewModel editableListViewModel, ReservationRowModel model)
        {
            DataContext = new ReservationRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var response = sender as System.Windows.Controls.ComboBox;
            // Closing the list inside its own DropDownOpened event stops it from staying open; the
            // sender must be a ComboBox.
            response.IsDropDownOpen = false;
        }
    }
}
