/*
 * Saves a new estimate structure from the add form. The model writes itself through the shared
 * database context. The outcome is shown as a snackbar message on the window, and the returned
 * bool tells the caller whether the save succeeded.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureAddViewModel : BaseAddViewModel<EstimateStructureModel, EstimateStructure>
    {
        public EstimateStructureAddViewModel(IEditableListViewModel<EstimateStructureModel, EstimateStructure> editableListViewModel, EstimateStructureModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as a failed save.
            EstimateStructure savedModel = Model.Save(DbContext);

            if (savedModel != null)
            {
                // Dispatcher.Invoke runs the message queueing on the window's dispatcher thread,
                // whichever thread SaveAsync runs on.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
    }
}
