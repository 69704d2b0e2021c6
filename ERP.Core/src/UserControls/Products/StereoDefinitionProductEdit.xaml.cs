/*
 * Form for editing a stereo definition product loaded by id; the optional
 * shouldShowUpdateBomAfterSave flag defaults to true and is passed to the view model unchanged.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class StereoDefinitionProductEdit : UserControl
    {
        public StereoDefinitionProductEdit()
        {
            InitializeComponent();
        }

        public StereoDefinitionProductEdit(ProductsEditableListViewModel editableListViewModel, int productId, bool shouldShowUpdateBomAfterSave = true)
        {
            DataContext = new StereoDefinitionProductEditViewModel(editableListViewModel, productId, shouldShowUpdateBomAfterSave);
            InitializeComponent();
        }
    }
}
