/*
 * Backs the dialog that confirms deleting a minimum margin. Confirming runs the base deletion and
 * then re-filters the source list, while cancelling only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MinimumMarginDeleteViewModel : BaseDeleteViewModel<MinimumMarginModel, MinimumMargin>
    {
        #region Constructor
        public MinimumMarginDeleteViewModel(IEditableListViewModel<MinimumMarginModel, MinimumMargin> editableListViewModel, MinimumMarginModel model)
            : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods
        public override void Delete()
        {
            // The base deletion runs before the refresh, so the removed margin is no longer listed
            // afterwards.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        public override void Cancel()
        {
            // Closes the dialog without deleting or refreshing anything.
            CloseDialog();
        }
        #endregion
    }
}
