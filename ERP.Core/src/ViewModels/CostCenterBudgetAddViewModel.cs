/*
 * Backs the form for adding a cost center budget. A cost center search list is created lazily for
 * the window. Saving passes the shared DbContext to the model's own Save, and success is judged
 * only by whether that call returns a non-null result. No list is refreshed and no message is
 * shown. Dispose releases the search list only if it was ever created.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CostCenterBudgetAddViewModel : BaseAddViewModel<CostCenterBudgetModel, CostCenterBudget>
    {
        #region Fields and Properties


        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        private bool disposedValue;

        /// <summary>
        /// The search list is created on first read, so it and its window binding exist only once
        /// the form asks for it. Every later read returns that same instance.
        /// </summary>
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

        public CostCenterBudgetAddViewModel(IEditableListViewModel<CostCenterBudgetModel, CostCenterBudget> editableListViewModel, CostCenterBudgetModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // A null from Save is the only failure signal; any non-null result counts as saved.
            if (result != null) return true;
            else return false;
        }

        #region Destructors and cleanning methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // disposedValue makes repeated Dispose calls release the search list only once. Base
            // cleanup still runs on every call, because it comes before this guard.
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
