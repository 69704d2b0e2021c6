/*
 * Builds the supplier extra cost edit control, either with markup only or with a
 * SupplierExtraCostEditViewModel over the owning list and the entity model as its DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SupplierExtraCosts;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SupplierExtraCosts
{
    public partial class SupplierExtraCostEdit : UserControl, DynaUserControl
    {
        #region Constructors
        public SupplierExtraCostEdit()
        {
            InitializeComponent();
        }

        public SupplierExtraCostEdit(BaseInnerEditableListViewModel<SupplierExtraCostModel, SupplierExtraCost> innerEditableListViewModel, SupplierExtraCostModel entityModel)
        {
            // Setting DataContext before InitializeComponent lets the markup bindings resolve
            // against this view model as soon as they are created.
            DataContext = new SupplierExtraCostEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
        #endregion
    }
}
