/*
 * Hosts the add form for a product supplier reference. The second constructor wraps the inner
 * editable list view model and the entity model in a ProductSupplierReferenceAddViewModel and sets
 * it as DataContext before InitializeComponent, so bindings resolve on load; the parameterless one
 * sets none.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductSupplierReferences
{
    public partial class ProductSupplierReferenceAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductSupplierReferenceAdd()
        {
            this.InitializeComponent();
        }
        public ProductSupplierReferenceAdd(BaseInnerEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference> innerEditableListViewModel, ProductSupplierReferenceModel entityModel)
        {
            this.DataContext = new ProductSupplierReferenceAddViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
