/*
 * Hosts the semi-finished production order rows stocks report: its view model, built with a fixed
 * code, becomes DataContext before InitializeComponent loads the XAML and its filter controls.
 */
using ERP.Core.ViewModels.DynaReports;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.SemiFinishedProductionOrderRowsStocksReport;

public partial class SemiFinishedProductionOrderRowsStocksReport : UserControl, DynaUserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public SemiFinishedProductionOrderRowsStocksReport()
    {
        DataContext = new SemiFinishedProductionOrderRowsStocksReportViewModel("CM189");

        InitializeComponent();
    }

    #endregion
}
