/*
 * Edits an existing incident reason. The constructor loads the model by id and then initialises
 * the view model. SaveAsync saves through the shared DbContext and treats a null result as
 * failure. On success it refreshes the source list and queues a confirmation message; on failure
 * it queues an error message and returns false.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.IncidentReasons
{
    public class IncidentReasonEditViewModel : BaseEditViewModel<IncidentReasonModel, IncidentReason>
    {
        public IncidentReasonEditViewModel(IEditableListViewModel<IncidentReasonModel, IncidentReason> editableListViewModel, int IncidentReasonId)
            : base(editableListViewModel, IncidentReasonId)
        {
            // The record is loaded by its id with an empty include list. Model is assigned before
            // InitializeViewModel is called, so that call sees the loaded model.
            Model = new IncidentReasonModel(IncidentReasonId, DbContext, new List<string>());
            InitializeViewModel();
        }
        public override async Task<bool> SaveAsync()
        {
            var savedIncidentReason = Model.Save(DbContext);
            if (savedIncidentReason != null)
            {
                // The source list is refiltered so the edited values show there.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            // A failed save leaves the list as it was and only reports the error.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }
        /// <summary>
        /// Cancelling does no work in this class.
        /// </summary>
        public override async Task CancelAsync()
        {
        }
    }
}
