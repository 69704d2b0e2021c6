/*
 * Read-only list view of product customer references; the constructor only loads the XAML.
 */
namespace ERP.Core.UserControls.ProductCustomerReferences
{
    using System.Windows.Controls;

    public partial class ProductCustomerReferencesViewList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCustomerReferencesViewList()
        {
            this.InitializeComponent();
        }
    }
}
