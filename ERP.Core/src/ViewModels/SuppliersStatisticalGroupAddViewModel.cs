/*
 * Saves a new suppliers statistical group from the add window, refreshes the list that opened it
 * on success, and shows a save or error message on the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SuppliersStatisticalGroupAddViewModel : BaseAddViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup>
    {
        public SuppliersStatisticalGroupAddViewModel(IEditableListViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup> editableListViewModel, SuppliersStatisticalGroupModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save.
            SuppliersStatisticalGroup? entity = Model.Save(DbContext);

            if (entity != null)
            {
                SourceEditableListViewModel.Filter();

                // Dispatcher.Invoke runs the enqueue on the window's UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")));

            return false;
        }
    }
}
