/*
 * Holds the form state for editing an existing flute recipe. The recipe is loaded by id, with the
 * FluteDefinition and FluteRecipeRows navigation names passed as fields to exclude, and then
 * InitializeViewModel runs. Like the add form, it caches the non-deleted flute definitions for the
 * combo and an inner list over the recipe's rows. SaveAsync saves through the model, re-filters
 * the source list and queues a success or error snackbar on the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeEditViewModel : BaseEditViewModel<FluteRecipeModel, FluteRecipe>
    {
        #region Properties

        /// <summary>
        /// Built once from the shared DbContext on first read and kept for the life of the view
        /// model.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    // Soft-deleted definitions are left out. Each entry maps a definition id to
                    // its code.
                    _fluteDefinitionsComboItems = this.DbContext.FluteDefinitions
                    .Where(x => !x.IsDeleted)
                    /// Eventuale ordinamento qui
                    .ToDictionary(x => x.Id, x => x.Code); // La funzione di mapping per le chiavi deve assicurarsi di restituire valori distinti
                }
                return _fluteDefinitionsComboItems;
            }
        }
        
        private FluteRecipeRowsInnerEditableListViewModel _fluteRecipeRowsInnerEditableListViewModel;

        public FluteRecipeRowsInnerEditableListViewModel FluteRecipeRowsInnerEditableListViewModel
        {
            get
            {
                if (_fluteRecipeRowsInnerEditableListViewModel == null)
                {
                    // Built from Model.Entity on first read. Because the instance is cached, it
                    // stays bound to that entity's row collection even if Model is later replaced.
                    _fluteRecipeRowsInnerEditableListViewModel = new FluteRecipeRowsInnerEditableListViewModel(this.Model.Entity.FluteRecipeRows, this.DbContext);
                }
                return _fluteRecipeRowsInnerEditableListViewModel;
            }
        }
        #endregion
        #region Constructor

        public FluteRecipeEditViewModel(IEditableListViewModel<FluteRecipeModel, FluteRecipe> editableListViewModel, int fluteRecipeId) : base(editableListViewModel, fluteRecipeId)
        {
            // Both navigation property names go to the model as fields to exclude. The rows are
            // instead edited through the inner list view model.
            var fieldsToExclude = new List<string>()
            {
                "FluteDefinition",
                "FluteRecipeRows"
            };
            // Model is assigned before InitializeViewModel, so initialization sees the recipe
            // loaded for this id.
            this.Model = new FluteRecipeModel(fluteRecipeId, this.DbContext, fieldsToExclude);
            this.InitializeViewModel();
        }

        #endregion
        #region Command Methods
        public override async Task<bool> SaveAsync()
        {
            // On a null result the source list is left as it is and only the error snackbar is
            // queued.
            FluteRecipe savedEntity = Model.Save(DbContext);
            if (savedEntity != null)// savedEntity is usefull to link the new records in case of AddForm
            {
                // Re-runs the source list's filter so the edited values show in the list.
                this.SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // CloseDialog is marshalled to the application's UI thread, not the window's
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        #endregion
    }
}
