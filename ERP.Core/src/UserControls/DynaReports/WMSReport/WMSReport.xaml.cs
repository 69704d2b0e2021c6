/*
 * Hosts the WMS report, setting a WMSReportViewModel built with a fixed code as DataContext before
 * the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.WMSReport;

public partial class WMSReport : UserControl, DynaUserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public WMSReport()
    {
        DataContext = new WMSReportViewModel("WMS");

        InitializeComponent();
    }

    #endregion
}
