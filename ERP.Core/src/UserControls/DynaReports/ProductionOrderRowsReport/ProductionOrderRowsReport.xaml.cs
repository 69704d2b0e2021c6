/*
 * Each ProductionOrderRowsReport control binds its XAML to a new
 * ProductionOrderRowsReportViewModel built from a fixed string.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ProductionOrderRowsReport
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowsReport.xaml
    /// </summary>
    public partial class ProductionOrderRowsReport : UserControl
    {
        public ProductionOrderRowsReport()
        {
            // The type is named in full, so it comes from ERP.Core.ViewModels.DynaReports whatever
            // the other imported namespaces contain. It is set before InitializeComponent.
            this.DataContext = new ERP.Core.ViewModels.DynaReports.ProductionOrderRowsReportViewModel("BB91");

            InitializeComponent();
        }
    }
}
