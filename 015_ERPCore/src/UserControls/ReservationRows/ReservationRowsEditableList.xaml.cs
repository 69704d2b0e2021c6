using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.Services;
using ERP.Core.Utilities;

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
