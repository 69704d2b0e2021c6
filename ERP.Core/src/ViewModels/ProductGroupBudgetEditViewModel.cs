/*
 * Backs the form for editing an existing product group budget. The constructor loads the model by
 * id through the shared DbContext, and a product group search list is created lazily for the
 * window. SaveAsync writes through the model's Save. On success it refilters the source list and
 * queues a saved message; on failure it queues an error message. Dispose releases the search list
 * once, if it was created.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ProductGroupBudgetEditViewModel : BaseEditViewModel<ProductGroupBudgetModel, ProductGroupBudget>
    {
        #region Fields and Properties

        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        private bool disposedValue;

        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        #endregion

        #region Constructors
        public ProductGroupBudgetEditViewModel(IEditableListViewModel<ProductGroupBudgetModel, ProductGroupBudget> editableListViewModel, int ProductGroupBudgetId) : base(editableListViewModel, ProductGroupBudgetId)
        {
            // Model is built from the id before InitializeViewModel runs, so initialization works
            // on the loaded budget.
            Model = new ProductGroupBudgetModel(ProductGroupBudgetId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // As in the add form, a non-null result from Save signals success.
            if (result != null)
            {
                // The originating list is refiltered only after a successful save.
                SourceEditableListViewModel.Filter();
                // Dispatcher.Invoke runs the enqueue synchronously on the window's own thread, as
                // WPF requires, whatever thread SaveAsync is on.
                Window.Dispatcher.Invoke(new System.Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));
                return true;
            }
            else
            {
                // The failure path skips the refilter and only queues the error message.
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
            // Guards against disposing the search list twice when Dispose is called again.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productGroupsSearchListViewModel != null)
                    {
                        _productGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
