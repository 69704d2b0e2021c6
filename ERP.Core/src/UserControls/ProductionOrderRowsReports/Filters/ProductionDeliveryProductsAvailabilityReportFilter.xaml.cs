/*
 * Filter panel that gives itself a new ProductionDeliveryProductsAvailabilityReportViewModel as
 * DataContext before loading its XAML, so markup bindings resolve against that view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class ProductionDeliveryProductsAvailabilityReportFilter : UserControl, DynaUserControl
    {
        public ProductionDeliveryProductsAvailabilityReportFilter()
        {
            DataContext = new ProductionDeliveryProductsAvailabilityReportViewModel();
            InitializeComponent();
        }
    }
}
