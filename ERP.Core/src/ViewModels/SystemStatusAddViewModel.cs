/*
 * Backs the add form for system statuses. It offers BOM status choices for a combo box, saves the
 * model through the shared DbContext, refreshes the owning list on success and queues a success or
 * error message in the window. SaveAsync and CancelAsync contain no await, so each runs
 * synchronously and returns an already completed task.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;

    public class SystemStatusAddViewModel
        : BaseAddViewModel<SystemStatusModel, SystemStatus>
    {
        /// <summary>
        /// Null until BomStatusComboItems is first read, and the loaded dictionary is cached here
        /// afterwards.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                // The lookup runs on the first read only. The temporary BomStatusModel is disposed
                // by the using block as soon as the dictionary is built.
                if (this._bomStatusComboItems == null)
                {
                    using (BomStatusModel bomStatus = new BomStatusModel())
                    {
                        // Entities flagged IsDeleted are skipped. Each key is the Id and each
                        // value joins Code and Description, so Code "A1" with Description "Open"
                        // shows as "A1 - Open".
                        this._bomStatusComboItems = bomStatus.GetEntities(entity => !entity.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._bomStatusComboItems;
            }
        }

        public SystemStatusAddViewModel(IEditableListViewModel<SystemStatusModel, SystemStatus> editableListViewModel, SystemStatusModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }


        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as a failed save and takes the error branch.
            SystemStatus savedSystemStatus = this.Model.Save(this.DbContext);
            
            if (savedSystemStatus != null)
            {
                // The owning list is re-filtered before the message is shown, so it includes the
                // new status.
                this.SourceEditableListViewModel.Filter();
                // The message is queued through the window's own dispatcher, so it runs on that
                // window's UI thread.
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

        public override async Task CancelAsync()
        {
            // Closing goes through the application dispatcher, so the dialog is closed on the UI
            // thread whichever thread calls Cancel.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }
    }
}
