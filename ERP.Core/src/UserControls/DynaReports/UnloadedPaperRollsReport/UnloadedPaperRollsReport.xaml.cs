/*
 * Hosts the unloaded paper rolls report, setting an UnloadedPaperRollsReportViewModel built with a
 * fixed code as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.UnloadedPaperRollsReport;

public partial class UnloadedPaperRollsReport : UserControl, DynaUserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public UnloadedPaperRollsReport()
    {
        DataContext = new UnloadedPaperRollsReportViewModel("BB60");

        InitializeComponent();
    }

    #endregion
}
