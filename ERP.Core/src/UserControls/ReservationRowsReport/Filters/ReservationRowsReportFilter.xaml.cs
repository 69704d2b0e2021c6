/*
 * Reservation rows report filter control; each instance sets a new report view model as
 * DataContext before InitializeComponent, so bindings find it as the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Reservations;

namespace ERP.Core.UserControls.ReservationRowsReport.Filters;

/// <summary>
///     Interaction logic for ReservationRowsReportFilter.xaml
/// </summary>
public partial class ReservationRowsReportFilter : DynaUserControl
{
    public ReservationRowsReportFilter()
    {
        DataContext = new ReservationRowsReportViewModel();
        InitializeComponent();
    }
}
