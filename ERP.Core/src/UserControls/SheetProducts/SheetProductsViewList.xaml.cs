/*
 * Creates the sheet products view list control with a new SheetProductsViewListViewModel as
 * DataContext, assigned before InitializeComponent so markup bindings find it on load.
 */
using ERP.Core.ViewModels.SheetProducts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetProducts
{
    /// <summary>
    /// Interaction logic for SheetProductsViewList.xaml
    /// </summary>
    public partial class SheetProductsViewList : UserControl
    {
        public SheetProductsViewList()
        {
            DataContext = new SheetProductsViewListViewModel();
            InitializeComponent();
        }
    }
}
