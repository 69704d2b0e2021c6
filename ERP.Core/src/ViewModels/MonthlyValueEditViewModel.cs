/*
 * Drives the form that edits an existing monthly value record loaded by its id. The constructor
 * replaces the model with one read through the view model's own DbContext and then initializes the
 * view model. SaveAsync writes through that same context, refreshes the owning list and queues a
 * result message. Dispose releases the product search list after the base cleanup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades de edição na área de MonthlyValue.
    /// </summary>
    public class MonthlyValueEditViewModel : BaseEditViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Properties
        private ProductsSearchListViewModel _productsSearchListViewModel;

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Seeded with the record's current product id, so the picker is tied to the
                    // product already linked to the record.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }

                return _productsSearchListViewModel;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValueEditViewModel(IEditableListViewModel<MonthlyValueModel, MonthlyValue> editableListViewModel, int monthlyValueId) : base(editableListViewModel, monthlyValueId)
        {
            // Loads the record by id through the shared DbContext with an empty include list, so
            // Save later works on the entity read through that context. InitializeViewModel must
            // follow so that it sees this model.
            Model = new MonthlyValueModel(monthlyValueId, DbContext, new List<string>());

            InitializeViewModel();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Salva as alterações no banco de dados.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Same flow as the add form: null means failure; otherwise the list is re-filtered and
            // a success message is queued.
            var saveResult = Model.Save(DbContext);

            if (saveResult != null)
            {
                SourceEditableListViewModel.Filter();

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

        /// <summary>
        /// Cancela a edição.
        /// </summary>
        public override async Task CancelAsync()
        {
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Stops the derived cleanup from running twice when Dispose is called again.
        /// </summary>
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first on every call; only the product list disposal below is
            // guarded by the flag.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Runs only when disposing is true, the explicit Dispose path.
                    ProductsSearchListViewModel.Dispose();
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
