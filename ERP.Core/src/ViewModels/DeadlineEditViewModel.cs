/*
 * Backs the dialog that edits an existing deadline. The deadline is reloaded by id through the
 * inherited DbContext, and saving writes it back, reports the result on the window's snackbar and
 * re-filters the list that opened the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DeadlineEditViewModel : BaseEditViewModel<DeadlineModel, Deadline>
    {
        #region Constructors
        public DeadlineEditViewModel(IEditableListViewModel<DeadlineModel, Deadline> editableListViewModel, int deadlineId)
            : base(editableListViewModel, deadlineId)
        {
            // The model is built from the id with this view model's own DbContext, so later edits
            // and Save use that same context. InitializeViewModel runs only after Model is
            // assigned.
            Model = new DeadlineModel(deadlineId, DbContext);
            InitializeViewModel();
        }
        #endregion

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save means failure: the error snackbar is shown, false is
            // returned and the list is left unrefreshed.
            if (Model.Save(DbContext) == null)
            {
                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
                }));

                return false;
            }

            // Refreshes the source list before the success message so the edited values appear in
            // it.
            SourceEditableListViewModel.Filter();

            Window.Dispatcher.Invoke(new Action(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
            }));
            return true;
        }

        public override async Task CancelAsync()
        {
        }
        #endregion
    }
}
