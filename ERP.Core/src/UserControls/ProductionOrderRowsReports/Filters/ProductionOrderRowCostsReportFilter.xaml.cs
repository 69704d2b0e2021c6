/*
 * Filter panel that binds to its own new ProductionOrderRowCostsReportViewModel, which is assigned
 * as DataContext before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class ProductionOrderRowCostsReportFilter : UserControl, DynaUserControl
    {
        public ProductionOrderRowCostsReportFilter()
        {
            DataContext = new ProductionOrderRowCostsReportViewModel();
            InitializeComponent();
        }
    }
}
