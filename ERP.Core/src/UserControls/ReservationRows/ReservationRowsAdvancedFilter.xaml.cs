/*
 * Wraps a generic filter view model over reservation row models and database rows in a
 * ReservationRowsAdvancedFilterViewModel, set as DataContext before InitializeComponent so the
 * filter form binds to it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.ReservationRows;

namespace ERP.Core.UserControls.ReservationRows
{
	public partial class ReservationRowsAdvancedFilter : UserControl, DynaUserControl
	{
		public ReservationRowsAdvancedFilter()
		{
			InitializeComponent();
		}

		public ReservationRowsAdvancedFilter(BaseFilterViewModel<ReservationRowModel, ERP.Database.ReservationRow> searchViewModel)
		{
			DataContext = new ReservationRowsAdvancedFilterViewModel(searchViewModel);
			InitializeComponent();
		}
	}
}
