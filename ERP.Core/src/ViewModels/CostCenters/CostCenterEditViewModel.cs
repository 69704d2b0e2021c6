/*
 * Drives the window that edits one cost center. The constructor loads the entity by id together
 * with its parent, children and product links, and save and cancel both act on that loaded model.
 * A lazily built cost-center search list leaves out the entity being edited. Messages for the user
 * are queued on the window through its dispatcher, so they run on the UI thread.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using System.Linq.Expressions;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCenterEditViewModel : BaseEditViewModel<CostCenterModel, CostCenter>
    {
        private CostCentersDynaSearchListViewModel _costCentersDynaSearchListViewModel;

        public CostCentersDynaSearchListViewModel CostCentersDynaSearchListViewModel
        {
            get
            {
                // Created once on first read and reused afterwards.
                if (_costCentersDynaSearchListViewModel == null)
                {
                    _costCentersDynaSearchListViewModel = new CostCentersDynaSearchListViewModel(Window);
                    // The filter reads Model.Entity.Id when the search query runs, so the cost
                    // center under edit never appears among its own search results.
                    _costCentersDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.Id != Model.Entity.Id);
                }
                return _costCentersDynaSearchListViewModel;
            }
        }

        public CostCenterEditViewModel(IEditableListViewModel<CostCenterModel, CostCenter> editableListViewModel, int costCenterId) : base(editableListViewModel, costCenterId)
        {
            // The three related-entity property names go to the model with the id and context, and
            // nameof keeps them in step with the entity's properties.
            Model = new CostCenterModel(costCenterId, DbContext, new System.Collections.Generic.List<string>
            {
                nameof(CostCenter.ChildrenCostCenters),
                nameof(CostCenter.FatherCostCenter),
                nameof(CostCenter.ProductCostCenters)
            });

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null entity from the model's save is treated as failure; any non-null result
            // counts as saved and returns true.
            CostCenter entity = Model.Save(DbContext);

            if (entity != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        public override async Task CancelAsync()
        {
            // The dialog closes first. For an entity already stored, ReloadAsync then overwrites
            // its tracked values with the database values, so edits made in the form are dropped
            // from the shared context. A new entity has no stored row to reload.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());

            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
