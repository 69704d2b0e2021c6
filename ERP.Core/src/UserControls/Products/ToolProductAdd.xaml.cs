/*
 * Form for adding a tool product, bound to a view model built from the shared products list and
 * the product model; the parameterless constructor sets no data context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class ToolProductAdd : UserControl
    {
        public ToolProductAdd()
        {
            InitializeComponent();
        }

        public ToolProductAdd(ProductsEditableListViewModel editableListViewModel, ProductModel model)
        {
            DataContext = new ToolProductAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
