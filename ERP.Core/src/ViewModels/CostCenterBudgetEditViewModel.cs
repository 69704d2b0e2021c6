/*
 * Backs the form for editing an existing cost center budget. The constructor loads the model by id
 * through the shared DbContext, and a cost center search list is created lazily for the window.
 * SaveAsync writes through the model's Save. On success it refilters the source list and queues a
 * saved message; on failure it queues an error message instead. Dispose releases the search list
 * once, and only if it was created.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class CostCenterBudgetEditViewModel : BaseEditViewModel<CostCenterBudgetModel, CostCenterBudget>
    {
        #region Fields and Properties

        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        private bool disposedValue;

        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(Window);
                }
                return _costCentersSearchListViewModel;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Model is loaded from the id before InitializeViewModel runs, so initialization works on
        /// the stored budget.
        /// </summary>
        public CostCenterBudgetEditViewModel(IEditableListViewModel<CostCenterBudgetModel, CostCenterBudget> editableListViewModel, int CostCenterBudgetId) : base(editableListViewModel, CostCenterBudgetId)
        {
            Model = new CostCenterBudgetModel(CostCenterBudgetId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // As in the add form, a non-null result from Save is what counts as success.
            if (result != null)
            {
                // The list that opened this form is refiltered only after a successful save.
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the enqueue synchronously on the thread that owns the
                // window, as WPF objects require, even when SaveAsync runs on another thread.
                Window.Dispatcher.Invoke(new System.Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(new System.Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                }));
                return false;
            }
        }

        #endregion

        #region Destructors and cleanning methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Guards against a second release of the search list when Dispose is called more than
            // once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_costCentersSearchListViewModel != null)
                    {
                        _costCentersSearchListViewModel.Dispose();
                        _costCentersSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
