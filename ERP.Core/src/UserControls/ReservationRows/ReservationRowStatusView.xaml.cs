/*
 * Code-behind whose second constructor builds a ReservationRowStatusViewModel from a list view
 * model, always passing false as the second argument, and sets it as DataContext before loading
 * XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.UserControls.ReservationRows
{
	public partial class ReservationRowStatusView : UserControl, DynaUserControl
	{
		public ReservationRowStatusView()
		{
			InitializeComponent();
		}

		public ReservationRowStatusView(ReservationRowsViewListViewModel viewListViewModel)
		{
			DataContext = new ReservationRowStatusViewModel(viewListViewModel, false);
			InitializeComponent();
		}
	}
}
