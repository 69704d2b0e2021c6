/*
 * Code-behind for a product group search list that implements DynaUserControl and only loads its
 * XAML.
 */
namespace ERP.Core.UserControls.ProductGroups
{
    using System.Windows.Controls;

    public partial class ProductGroupsSearchList : UserControl, DynaUserControl
    {
        public ProductGroupsSearchList()
        {
            this.InitializeComponent();
        }
    }
}
