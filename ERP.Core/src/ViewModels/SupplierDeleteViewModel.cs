/*
 * Deletes a supplier using the shared base delete logic, then re-runs the owning list's filter so
 * that list is refreshed.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SupplierDeleteViewModel : BaseDeleteViewModel<SupplierModel, Supplier>
    {
        public SupplierDeleteViewModel(IEditableListViewModel<SupplierModel, Supplier> editableListViewModel, SupplierModel model) : base(editableListViewModel, model)
        { }

        public override void Delete()
        {
            base.Delete();
            // This runs after base.Delete, so the filter works on the list as it stands after the
            // deletion.
            SourceEditableListViewModel.Filter();
        }
    }
}
