/*
 * Code-behind for the product group search list control, which only loads its XAML.
 */
namespace ERP.Core.UserControls.ProductGroups
{
    using System.Windows.Controls;

    public partial class ProductGroupsDynaSearchList : UserControl
    {
        public ProductGroupsDynaSearchList()
        {
            this.InitializeComponent();
        }
    }
}
