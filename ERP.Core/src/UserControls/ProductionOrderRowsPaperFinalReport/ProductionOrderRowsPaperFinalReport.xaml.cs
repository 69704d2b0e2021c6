/*
 * Code-behind that gives the report view a new ProductionOrderRowsPaperFinalReportViewModel, built
 * with the fixed code "PORPF", as DataContext before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductionOrderRowsReports;

namespace ERP.Core.UserControls.ProductionOrderRowsPaperFinalReport
{
    /// <summary>
    /// Lógica de interacción para ProductionOrderRowsPaperFinalReport.xaml
    /// </summary>
    public partial class ProductionOrderRowsPaperFinalReport : UserControl
    {
        public ProductionOrderRowsPaperFinalReport()
        {
            DataContext = new ProductionOrderRowsPaperFinalReportViewModel("PORPF");

            InitializeComponent();
        }
    }
}
