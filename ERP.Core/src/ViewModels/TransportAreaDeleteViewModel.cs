/*
 * Confirm-delete logic for a transport area: it runs the base deletion, then re-filters the list
 * that opened the dialog so the deleted row disappears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    #region USING
    #endregion
    public class TransportAreaDeleteViewModel : BaseDeleteViewModel<TransportAreaModel, TransportArea>
    {
        #region CONSTRUCTOR
        public TransportAreaDeleteViewModel(IEditableListViewModel<TransportAreaModel, TransportArea> editableListViewModel, TransportAreaModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region METHODS
        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the re-query reflects the deletion.
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
