/*
 * Backs the dialog that confirms deleting a deadline. Confirming runs the base deletion and then
 * re-filters the source list, while cancelling only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class DeadlineDeleteViewModel : BaseDeleteViewModel<DeadlineModel, Deadline>
    {
        #region Constructor
        public DeadlineDeleteViewModel(IEditableListViewModel<DeadlineModel, Deadline> editableListViewModel, DeadlineModel model)
            : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods
        public override void Delete()
        {
            // The base deletion runs first, so the refreshed list no longer shows the removed row.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        public override void Cancel()
        {
            // Closes the dialog without deleting anything or refreshing the list.
            CloseDialog();
        }
        #endregion
    }
}
