/*
 * Hosts the turnover product transaction rows report: a
 * TurnoverProductTransactionRowsReportViewModel built with a fixed code becomes DataContext, then
 * InitializeComponent loads the XAML with its filters.
 */
using ERP.Core.ViewModels.DynaReports.TurnoverProductTransactionRowsReport;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.TurnoverProductTransactionRowsReport;

public partial class TurnoverProductTransactionRowsReport : UserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public TurnoverProductTransactionRowsReport()
    {
        DataContext = new TurnoverProductTransactionRowsReportViewModel("XXX");

        InitializeComponent();
    }

    #endregion
}
