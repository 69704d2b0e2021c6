/*
 * Deletes a VAT record through the shared delete logic and then refreshes the list it came from.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class VatDeleteViewModel : BaseDeleteViewModel<VatModel, Vat>
    {
        public VatDeleteViewModel(IEditableListViewModel<VatModel, Vat> editableListViewModel, VatModel model) : base(editableListViewModel, model) { }

        /// <summary>
        /// Command-called deleter method: Gets called on delete button pressed.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            // Re-runs the source list's filter after the base deletion so the view reflects the
            // removed row.
            SourceEditableListViewModel.Filter();
        }
    }
}
