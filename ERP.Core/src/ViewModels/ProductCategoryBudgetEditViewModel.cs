/*
 * Backs the form for editing an existing product category budget. The constructor loads the model
 * by id through the shared DbContext, and a product category search list is built lazily for the
 * window. SaveAsync writes through the model's Save. On success it refilters the source list and
 * queues a saved message; otherwise it queues an error message. Dispose releases the search list
 * once, if it exists.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ProductCategoryBudgetEditViewModel : BaseEditViewModel<ProductCategoryBudgetModel, ProductCategoryBudget>
    {
        #region Fields and Properties

        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private bool disposedValue;

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        #endregion

        #region Constructors
        public ProductCategoryBudgetEditViewModel(IEditableListViewModel<ProductCategoryBudgetModel, ProductCategoryBudget> editableListViewModel, int ProductCategoryBudgetId) : base(editableListViewModel, ProductCategoryBudgetId)
        {
            // The budget is loaded from the id before InitializeViewModel, so initialization sees
            // the stored values.
            Model = new ProductCategoryBudgetModel(ProductCategoryBudgetId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // A non-null result from Save is treated as success, matching the add form.
            if (result != null)
            {
                // The source list is refiltered only after a successful save.
                SourceEditableListViewModel.Filter();
                // Window is a WPF object, so the enqueue is marshalled synchronously onto its
                // owning thread through the dispatcher.
                Window.Dispatcher.Invoke(new System.Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));
                return true;
            }
            else
            {
                // On failure the list is left untouched and only the error message is queued.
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
            // Prevents a second release of the search list when Dispose is called again.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productCategoriesSearchListViewModel != null)
                    {
                        _productCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
