/*
 * Reservation rows report list view whose code-behind only loads its markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ReservationRowsReport;

public partial class ReservationRowsReportDynamicList : DynaUserControl
{
    public ReservationRowsReportDynamicList()
    {
        InitializeComponent();
    }
}
