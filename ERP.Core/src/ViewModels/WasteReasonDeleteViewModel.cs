/*
 * Confirms deletion of a waste reason through the base delete logic. It then calls Filter on the
 * list that opened it, so the removed row drops out of view.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class WasteReasonDeleteViewModel : BaseDeleteViewModel<WasteReasonModel, WasteReason>
    {
        /// <summary>
        /// Construtor da classe WasteReasonDeleteViewModel
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public WasteReasonDeleteViewModel(IEditableListViewModel<WasteReasonModel, WasteReason> editableListViewModel, WasteReasonModel model) : base(
            editableListViewModel,
            model
            )
           { }

        /// <summary>
        /// Método que remove
        /// </summary>
        public override void Delete()
        {
            base.Delete();
            // Runs after the base deletion so that the reloaded list no longer holds the removed
            // entry.
            SourceEditableListViewModel.Filter();
        }
    }
}
