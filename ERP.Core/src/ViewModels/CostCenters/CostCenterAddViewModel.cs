/*
 * Saves a new cost center from the add dialog and closes the dialog on cancel, reporting the save
 * outcome through the window's snackbar queue.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCenterAddViewModel : BaseAddViewModel<CostCenterModel, CostCenter>
    {
        #region Builders

        public CostCenterAddViewModel(IEditableListViewModel<CostCenterModel, CostCenter> editableListViewModel, CostCenterModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        public override async Task<bool> SaveAsync()
        {
            // A null return from Model.Save counts as failure, and any non-null entity counts as
            // saved. The bool result tells the caller which of the two happened.
            var costCenter = Model.Save(DbContext);
            if (costCenter != null)
            {
                // Enqueue goes through the window's dispatcher, so the message is posted on that
                // window's thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
    }
}
