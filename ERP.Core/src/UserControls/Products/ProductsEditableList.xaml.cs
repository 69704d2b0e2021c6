/*
 * Loads the editable products list; its only constructor always creates its own
 * ProductsEditableListViewModel, passing true, and sets it as DataContext before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductsEditableList : UserControl, DynaUserControl
    {
        public ProductsEditableList()
        {
            DataContext = new ProductsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
