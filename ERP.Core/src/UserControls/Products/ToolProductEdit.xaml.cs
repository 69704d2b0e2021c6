/*
 * Form for editing a tool product loaded by id; the shouldShowUpdateBomAfterSave flag defaults to
 * true and goes straight to the view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class ToolProductEdit : UserControl
    {
        public ToolProductEdit()
        {
            InitializeComponent();
        }

        public ToolProductEdit(ProductsEditableListViewModel editableListViewModel, int productId, bool shouldShowUpdateBomAfterSave = true)
        {
            DataContext = new ToolProductEditViewModel(editableListViewModel, productId, shouldShowUpdateBomAfterSave);
            InitializeComponent();
        }
    }
}
