/*
 * Backs the dialog that adds a new deadline. Saving writes the model through the inherited
 * DbContext, reports the outcome on the window's snackbar and, on success, refreshes the list view
 * model that opened the dialog.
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
    public class DeadlineAddViewModel : BaseAddViewModel<DeadlineModel, Deadline>
    {
        #region Constructor
        public DeadlineAddViewModel(IEditableListViewModel<DeadlineModel, Deadline> editableListViewModel, DeadlineModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods

        public override async Task CancelAsync()
        {
        }
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as failure: the error message is shown, false is
            // returned and the source list is not refreshed.
            if (Model.Save(DbContext) == null)
            {
                // Enqueue touches the window, so it is marshalled onto that window's UI thread.
                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
                }));

                return false;
            }

            // The list is re-filtered before the success message, so the new deadline can appear
            // in it.
            SourceEditableListViewModel.Filter();

            Window.Dispatcher.Invoke(new Action(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
            }));
            return true;
        }
        #endregion
    }
}
