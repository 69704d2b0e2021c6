/*
 * Only loads its XAML and sets no DataContext, so bindings use an inherited or assigned one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductSupplierReferences
{
    public partial class ProductSupplierReferencesViewList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductSupplierReferencesViewList()
        {
            this.InitializeComponent();
        }
    }
}
