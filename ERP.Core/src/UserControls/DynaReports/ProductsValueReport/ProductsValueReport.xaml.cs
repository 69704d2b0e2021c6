/*
 * A report control that sets its data context to a ProductsValueReportViewModel constructed with
 * "PVR" before loading its XAML. Unlike the other reports, it does not implement DynaUserControl.
 */
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.ProductsValueReport
{
    /// <summary>
    /// Interaction logic for ProductsValueReport.xaml
    /// </summary>
    public partial class ProductsValueReport : UserControl
    {
        public ProductsValueReport()
        {
            DataContext = new ProductsValueReportViewModel("PVR");
            InitializeComponent();
        }
    }
}
