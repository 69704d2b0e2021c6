/*
 * Code-behind for the product group edit control, bound by group id to an edit view model tied to
 * the editable list.
 */
namespace ERP.Core.UserControls.ProductGroups
{
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    public partial class ProductGroupEdit : UserControl, DynaUserControl
    {
        public ProductGroupEdit()
        {
            this.InitializeComponent();
        }

        public ProductGroupEdit(ProductGroupsEditableListViewModel editableListViewModel, int productGroupId)
        {
            // The view model gets only the group id, not a model, and is assigned before
            // InitializeComponent.
            this.DataContext = new ProductGroupEditViewModel(editableListViewModel, productGroupId);

            this.InitializeComponent();
        }
    }
}
