/*
 * Handles saving a new corrugated sheet waste record. The model writes itself through the shared
 * DbContext, the owning list is refreshed, and a snackbar message is queued on the window.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetWasteAddViewModel : BaseAddViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste>
    {
        public CorrugatedSheetWasteAddViewModel(IEditableListViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste> editableListViewModel, CorrugatedSheetWasteModel entityModel)
          : base(editableListViewModel, entityModel)
        {
        }

        public async override Task CancelAsync()
        {

        }

        /// <summary>
        /// A non-null result from Model.Save counts as success. The list is then re-filtered and
        /// the save message is queued through Dispatcher.Invoke, so the window queue is touched on
        /// its own thread. A null result queues the error message and returns false.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            CorrugatedSheetWaste item = Model.Save(DbContext);

            if (item is not null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"))
               );
                return true;
            }
            Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""))
               );
            return false;
        }
    }
}
