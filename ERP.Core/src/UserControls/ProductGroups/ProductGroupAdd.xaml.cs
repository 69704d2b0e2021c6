/*
 * Code-behind for the product group add control, which can be bound to an add view model linked to
 * an editable list.
 */
namespace ERP.Core.UserControls.ProductGroups
{
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    public partial class ProductGroupAdd : UserControl, DynaUserControl
    {
        public ProductGroupAdd()
        {
            this.InitializeComponent();
        }

        public ProductGroupAdd(ProductGroupsEditableListViewModel editableListViewModel, ERP.Core.Models.ProductGroupModel model)
        {
            // Both arguments pass straight to the view model, which becomes the data context
            // before the XAML loads.
            this.DataContext = new ERP.Core.ViewModels.ProductGroupAddViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
