/*
 * Code-behind that only loads the control's XAML-defined content on construction.
 */
namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoriesDynaSearchList
    {
        public ProductCategoriesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
