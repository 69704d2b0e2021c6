/*
 * Hosts the production order row routing status report, bound to a view model built with a fixed
 * code.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ProductionOrderRowRoutingStatusReport;

public partial class ProductionOrderRowRoutingStatusReport : UserControl, DynaUserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ProductionOrderRowRoutingStatusReport()
    {
        // Set before InitializeComponent so XAML bindings resolve against it when the elements
        // load.
        DataContext = new ProductionOrderRowRoutingStatusReportViewModel("PSR");

        InitializeComponent();
    }

    #endregion
}
