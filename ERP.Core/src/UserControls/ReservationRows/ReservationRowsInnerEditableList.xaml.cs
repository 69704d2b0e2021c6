/*
 * Code-behind with only a parameterless constructor that loads the XAML; no DataContext is
 * assigned in this code.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.ReservationRows
{
    public partial class ReservationRowsInnerEditableList : UserControl, DynaUserControl
	{
		public ReservationRowsInnerEditableList()
		{
			InitializeComponent();
		}
	}
}
