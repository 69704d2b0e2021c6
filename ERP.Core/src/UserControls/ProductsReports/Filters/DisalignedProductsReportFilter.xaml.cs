/*
 * Filter control that creates a DisalignedProductsReportViewModel as its DataContext first and
 * then loads the XAML that binds to it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.Filters
{
    public partial class DisalignedProductsReportFilter : UserControl, DynaUserControl
    {
        public DisalignedProductsReportFilter()
        {
            DataContext = new DisalignedProductsReportViewModel();
            InitializeComponent();
        }
    }
}
