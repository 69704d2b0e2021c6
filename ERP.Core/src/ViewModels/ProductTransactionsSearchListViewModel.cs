/*
 * Builds the searchable product transaction list. InitializeViewModel creates a filter view model
 * whose callback runs Filter. It also sets up a query builder over DbContext.ProductTransactions
 * that loads six related entities, and a sorter over thirteen columns, and hands both to the
 * Paginator. ModelBuilder wraps each entity in a ProductTransactionModel, and GetSearchListWindow
 * hosts the list control with this view model as its data context. InitializeViewModel must run
 * before Sort, because Sort reads Paginator.Sorter.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionsSearchListViewModel : BaseSearchListViewModel<ProductTransactionModel, ProductTransaction>
    {
        public ProductTransactionsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }

        public ProductTransactionsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each time the filter view model invokes this callback, Filter runs on this view
            // model, so filter input is applied without a separate trigger.
            FilterViewModel = new ProductTransactionsFilterViewModel(() =>
            {
                Filter();
            });

            // These six names are the same navigations that the sort expressions below reach into,
            // from TransactionType through Deposit. A new sort column on another relation needs
            // its name added here as well.
            var loadedRelationsSearchPaginator = new List<string>()
            {
                "TransactionType",
                "Supplier",
                "Customer",
                "Machine",
                "HolderDeposit",
                "Deposit"
            };
            IQueryBuilder<ProductTransaction> queryBuilder = new QueryBuilder<ProductTransaction>(DbContext.ProductTransactions, null, null, null, loadedRelationsSearchPaginator);

            /* Expresión por el que filtrará el paginador la primera vez que se carga */
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // DocumentNumber is the only field given 1 as its second argument; the other twelve
            // get 0, 0.
            var sortableFields = new List<SortableField<ProductTransaction>>()
                {
                    new SortableField<ProductTransaction>(entity => entity.TransactionType.Description, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.DocumentNumber, 1, 0),
                    new SortableField<ProductTransaction>(entity => entity.DocumentDate, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Supplier.Code, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Supplier.Name1, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Customer.Code, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Customer.Name1, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Machine.Code, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Machine.Description, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.HolderDeposit.Code, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.HolderDeposit.Description, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Deposit.Code, 0, 0),
                    new SortableField<ProductTransaction>(entity => entity.Deposit.Description, 0, 0)
                };
            ISorter<ProductTransaction> sorter = new Sorter<ProductTransaction>(sortableFields);

            // The Paginator is assigned last because it needs both the query builder and the
            // sorter built above.
            Paginator = new Paginator<ProductTransaction>(queryBuilder, 5, 7, sorter);
        }

        public override ProductTransactionModel ModelBuilder(ProductTransaction entity)
        {
            return new ProductTransactionModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // The window's list control is bound to this same instance, so its paging and sorting
            // go through this view model's Paginator.
            return new SearchListWindow(new ProductTransactionsSearchList() { DataContext = this });
        }

        #region Miembros privados

        /// <summary>
        /// Set only by Dispose; nothing else in the class reads it.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call, even after the flag is already set, so the flag
            // does not prevent repeated base disposal.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        /// <summary>
        /// Realiza una serie de tareas para validar si un registro en el buscador puede ser seleccionado
        /// o no, y devuelve un booleano como resultado para informar al usuario
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public override bool CanOpenWindow(ProductTransactionModel model)
        {
            // Every model is rejected, so no record in this search list can open a window.
            return false;
        }

        /// <summary>
        /// Se fuerza al DataGrid a refrescarse
        /// </summary>
        public override void Sort(SortableField<ProductTransaction> sortableField)
        {
            // After the sorter direction is updated, the list is rebuilt through ModelBuilder so
            // the grid shows the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
