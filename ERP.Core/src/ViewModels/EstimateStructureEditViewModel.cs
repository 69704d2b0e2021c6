/*
 * Edits an existing estimate structure identified by id. The constructor loads its model through
 * the shared database context. Saving writes the model back and reports success or failure as a
 * window snackbar.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Database;
using ERP.Domain;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureEditViewModel : BaseEditViewModel<EstimateStructureModel, EstimateStructure>
    {
        public EstimateStructureEditViewModel(IEditableListViewModel<EstimateStructureModel, EstimateStructure> editableListViewModel, int estimateStructureId) : base(editableListViewModel, estimateStructureId)
        {

            // Model is assigned before InitializeViewModel, so initialization runs against the
            // loaded structure.
            Model = new EstimateStructureModel(estimateStructureId, DbContext);

            InitializeViewModel();
        }

        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Returns false when Save yields null. Either message is queued through the window's
        /// dispatcher.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            EstimateStructure savedModel = Model.Save(DbContext);

            if (savedModel != null)
            {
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
