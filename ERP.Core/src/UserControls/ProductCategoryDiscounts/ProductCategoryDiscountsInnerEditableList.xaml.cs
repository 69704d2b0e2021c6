/*
 * Displays the inner editable list of product category discounts; its constructor does nothing
 * beyond loading the XAML.
 */
namespace ERP.Core.UserControls.ProductCategoryDiscounts
{
    using System.Windows.Controls;

    public partial class ProductCategoryDiscountsInnerEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCategoryDiscountsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
