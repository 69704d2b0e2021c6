/*
 * Confirm-delete logic for a user secure field: it runs the base deletion, then re-filters the
 * source list so the removed row disappears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    #region USING
    #endregion
    public class UserSecureFieldDeleteViewModel : BaseDeleteViewModel<UserSecureFieldModel, UserSecureField>
    {
        #region CONSTRUCTOR
        public UserSecureFieldDeleteViewModel(IEditableListViewModel<UserSecureFieldModel, UserSecureField> editableListViewModel, UserSecureFieldModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region METHODS
        public override void Delete()
        {
            base.Delete();
            // Called after base.Delete so the refreshed list no longer contains the row.
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
