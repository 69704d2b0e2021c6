/*
 * Code-behind that only loads this control's XAML, so its bindings need a DataContext set from
 * outside.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.ReservationRows
{
    public partial class ReservationRowsEditableList : UserControl, DynaUserControl
	{
		public ReservationRowsEditableList()
		{
			InitializeComponent();
		}
	}
}
