/*
 * Backs the add form for transport types. SaveAsync saves the model with the view model's
 * DbContext. On success it re-filters the owning list and queues a save message, and on a null
 * result it queues an error message. Neither method awaits anything, so both complete
 * synchronously.
 */
namespace ERP.Core.ViewModels
{
    using System.Threading.Tasks;

    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;

    public class TransportTypeAddViewModel
        : BaseAddViewModel<TransportTypeModel, TransportType>
    {
        public TransportTypeAddViewModel(IEditableListViewModel<TransportTypeModel, TransportType> editableListViewModel, TransportTypeModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cancel does no work here. The system status add view model closes its dialog at this
        /// point instead.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returning null is the failure signal that picks the error branch.
            TransportType savedTransportType = this.Model.Save(this.DbContext);

            if (savedTransportType != null)
            {
                this.SourceEditableListViewModel.Filter();
                // Messages are queued through the window's dispatcher so they run on its UI
                // thread.
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                        });

                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                        });

                return false;
            }
        }
    }
}
