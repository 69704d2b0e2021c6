/*
 * Specializes the generic delete view model for purchase order rows, pairing the row model with
 * its database entity, and adds no logic.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderRowDeleteViewModel : BaseDeleteViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// The list view model and row model go unchanged to the base constructor.
        /// </summary>
        public PurchaseOrderRowDeleteViewModel(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel, PurchaseOrderRowModel model) : base(editableListViewModel, model)
        {
        }
    }
}
