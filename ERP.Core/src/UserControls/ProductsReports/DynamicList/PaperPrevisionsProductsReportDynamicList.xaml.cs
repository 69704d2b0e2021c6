/*
 * List control whose code-behind only loads its XAML and creates no view model.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.DynamicList
{
    public partial class PaperPrevisionsProductsReportDynamicList : UserControl, DynaUserControl
    {
        public PaperPrevisionsProductsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
