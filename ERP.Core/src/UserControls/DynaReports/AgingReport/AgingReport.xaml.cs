/*
 * Hosts the aging report: an AgingReportViewModel built with a fixed code becomes DataContext,
 * then the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.AgingReport;

public partial class AgingReport : UserControl, DynaUserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public AgingReport()
    {
        // Set before InitializeComponent so the XAML's bindings find this view model as soon as
        // elements load.
        DataContext = new AgingReportViewModel("AO01");

        InitializeComponent();
    }

    #endregion
}
