/*
 * List control whose code-behind only loads its XAML and creates no view model of its own.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.DynamicList
{
    public partial class DisalignedProductsReportDynamicList : UserControl, DynaUserControl
    {
        public DisalignedProductsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
