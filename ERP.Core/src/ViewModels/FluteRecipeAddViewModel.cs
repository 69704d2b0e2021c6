/*
 * Holds the form state for creating a flute recipe. It lazily builds the flute definition combo
 * items and an inner list view model over the new entity's recipe rows. SaveAsync saves through
 * the model with the shared DbContext, refreshes the source list by re-running its filter, and
 * queues a snackbar message on the window's dispatcher. CancelAsync closes the dialog on the
 * application dispatcher.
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
    public class FluteRecipeAddViewModel : BaseAddViewModel<FluteRecipeModel, FluteRecipe>
    {
        #region Properties

        /// <summary>
        /// Filled on the first read and then kept, so flute definitions added or deleted while the
        /// form is open do not appear until a new view model is created.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    // Only definitions not flagged IsDeleted are listed. The keys are definition
                    // ids and the values are their codes.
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
                    // Given the entity's FluteRecipeRows collection and the same DbContext that
                    // SaveAsync later passes to Model.Save.
                    _fluteRecipeRowsInnerEditableListViewModel = new FluteRecipeRowsInnerEditableListViewModel(this.Model.Entity.FluteRecipeRows, this.DbContext);
                }
                return _fluteRecipeRowsInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructor

        public FluteRecipeAddViewModel(IEditableListViewModel<FluteRecipeModel, FluteRecipe> editableListViewModel, FluteRecipeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Command Methods
        public override async Task<bool> SaveAsync()
        {
            FluteRecipe savedEntity = Model.Save(DbContext);
            // A null result from Model.Save counts as failure: the source list is not refreshed
            // and only the error snackbar is queued.
            if (savedEntity != null)
            {
                // Re-runs the source list's current filter so the saved recipe can appear in it.
                this.SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs Enqueue synchronously on the window's UI thread.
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
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
        #endregion

    }
}
