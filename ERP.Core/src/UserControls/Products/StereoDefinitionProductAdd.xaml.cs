/*
 * Form for adding a stereo definition product, bound to a view model built from the shared
 * products list, the product model and a printing mode id.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class StereoDefinitionProductAdd : UserControl
    {
        public StereoDefinitionProductAdd()
        {
            InitializeComponent();
        }

        public StereoDefinitionProductAdd(ProductsEditableListViewModel editableListViewModel, ProductModel model, int printingModeId)
        {
            DataContext = new StereoDefinitionProductAddViewModel(editableListViewModel, model, printingModeId);
            InitializeComponent();
        }
    }
}
