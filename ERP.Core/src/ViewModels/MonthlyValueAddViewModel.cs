/*
 * Drives the form that creates a monthly value record for a product. The constructor defaults the
 * year and month to today. CanSave adds to the base checks a database lookup that rejects a second
 * live record for the same product, year and month. SaveAsync writes through the model, refreshes
 * the owning list and shows a snackbar message. A product search list is built on demand for
 * picking the product.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades de adicionar na área de MonthlyValue.
    /// </summary>
    public class MonthlyValueAddViewModel : BaseAddViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Properties
        /// <summary>
        /// Backing field for the lazily built product search list; it stays null until the property
        /// is first read.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Verifica se o Mês\Ano já está sendo utilizado por outro produto.
        /// </summary>
        public bool IsMonthlyValueUnique
        {
            get
            {
                // Each read opens its own short-lived context on the currently selected connection
                // string, so the check runs against stored rows rather than the form's unsaved
                // entity. The context is disposed when the read ends.
                using (var dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // True when no row with IsDeleted false shares the product, year and month, so
                    // soft-deleted rows do not block reuse. Example: an existing live row for
                    // product 7 in month 3 of a year makes the result false for that same product
                    // and period.
                    return !dbContext.MonthlyValues.Any(x => x.ProductId == Model.Entity.ProductId && x.Year == Model.Entity.Year && x.Month == Model.Entity.Month && !x.IsDeleted);
                }
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValueAddViewModel(IEditableListViewModel<MonthlyValueModel, MonthlyValue> editableListViewModel, MonthlyValueModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Defaults to the current period, so a new record starts on this month; the user can
            // change both values before saving.
            Model.Entity.Year = DateTime.Today.Year;
            Model.Entity.Month = DateTime.Today.Month;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Indica se o Usuário pode salvar/editar
        /// </summary>
        /// <returns>Indica se o Usuário pode salvar/editar</returns>
        public override bool CanSave()
        {
            // Raises the change notification first so bound views re-read the uniqueness flag,
            // which runs the query again, before the combined answer is returned.
            NotifyPropertyChanged(nameof(IsMonthlyValueUnique));

            return base.CanSave() && IsMonthlyValueUnique;
        }

        /// <summary>
        /// Salva as alterações no banco de dados.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save; any other result counts as success.
            var saveResult = Model.Save(DbContext);

            if (saveResult != null)
            {
                // Reloads the source list so the new row appears under the current filter and
                // paging.
                SourceEditableListViewModel.Filter();

                // Dispatcher.Invoke runs the enqueue synchronously on the window's UI thread, so
                // the message is queued there even when SaveAsync runs elsewhere.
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
        #endregion
    }
}
