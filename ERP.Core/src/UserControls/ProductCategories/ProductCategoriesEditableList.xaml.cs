/*
 * Code-behind that creates a fresh ProductCategoriesEditableListViewModel as the control's
 * DataContext before loading its XAML content, so each instance gets its own view model.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoriesEditableList : DynaUserControl
    {
        public ProductCategoriesEditableList()
        {
            DataContext = new ProductCategoriesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
