/*
 * Creates a new incident reason and reports the outcome. SaveAsync asks the model to save itself
 * through the shared DbContext and treats a null result as failure. On success it refreshes the
 * source list and queues a confirmation message, then returns true. On failure it queues an error
 * message and returns false.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.IncidentReasons
{
    public class IncidentReasonAddViewModel : BaseAddViewModel<IncidentReasonModel, IncidentReason>
    {
        public IncidentReasonAddViewModel(IEditableListViewModel<IncidentReasonModel, IncidentReason> editableListViewModel, IncidentReasonModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cancelling does no work in this class.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            var savedIncidentReason = Model.Save(DbContext);
            if (savedIncidentReason != null)
            {
                // Refreshing the source list before confirming lets the new reason appear in it.
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the enqueue synchronously on the window's UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }
    }
}
