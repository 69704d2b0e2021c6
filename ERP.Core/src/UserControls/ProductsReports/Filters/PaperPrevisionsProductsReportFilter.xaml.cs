/*
 * Filter control that assigns a new PaperPrevisionsProductsReportViewModel as DataContext and then
 * loads the XAML bound to it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.Filters
{
    public partial class PaperPrevisionsProductsReportFilter : UserControl, DynaUserControl
    {
        public PaperPrevisionsProductsReportFilter()
        {
            DataContext = new PaperPrevisionsProductsReportViewModel();
            InitializeComponent();
        }
    }
}
