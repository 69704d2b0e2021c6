/*
 * Hosts the reservation rows report: a ReservationRowsReportViewModel with a fixed code is set as
 * DataContext, then the XAML holding the date pickers loads.
 */
using ERP.Core.ViewModels.DynaReports.ReservationRowsReport;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ReservationRowsReport;

public partial class ReservationRowsReport : UserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ReservationRowsReport()
    {
        DataContext = new ReservationRowsReportViewModel("RRR");

        InitializeComponent();
    }

    #endregion
}
