/*
 * Hosts the edit form for a product supplier reference. The second constructor sets a
 * ProductSupplierReferenceEditViewModel, built from the inner editable list view model and the
 * entity, as DataContext before InitializeComponent; the parameterless one leaves DataContext to
 * be inherited or assigned.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.ProductSupplierReferences
{
    public partial class ProductSupplierReferenceEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductSupplierReferenceEdit()
        {
            this.InitializeComponent();
        }
        public ProductSupplierReferenceEdit(BaseInnerEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference> innerEditableListViewModel, ProductSupplierReferenceModel entityModel)
        {
            this.DataContext = new ProductSupplierReferenceEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
