/*
 * Sets up the searchable, paged list of product transaction rows. InitializeViewModel wires three
 * pieces: a filter view model whose callback reruns Filter, a query builder over
 * DbContext.ProductTransactionRows with eager-loaded navigation paths, and a sorter. It then hands
 * the builder and sorter to a Paginator. Sort rebuilds the list through ModelBuilder, which wraps
 * each entity in a ProductTransactionRowModel.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.UserControls;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Database;
    using ERP.Domain.Components.Paginator;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;
    using ERP.Domain.Interfaces.Queries;
    using ERP.Domain.Interfaces.Sorter;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;

    public class DynaProductTransactionRowsSearchListViewModel : BaseSearchListViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Constructors

        public DynaProductTransactionRowsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public DynaProductTransactionRowsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        { }

        /// <summary>
        /// Função utilizada para inicializar os critérios de pesquisa.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters"></param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // These are dotted property paths from ProductTransactionRow to the transaction's
            // sales agents and to the customer and its commercials, passed to the base class as
            // strings.
            GuestSalesAgent1Path = "ProductTransaction.SalesAgentId";
            GuestSalesAgent2Path = "ProductTransaction.SalesAgent2Id";
            GuestCommercial1Path = "ProductTransaction.Customer.CommercialId";
            GuestCommercial2Path = "ProductTransaction.Customer.Commercial2Id";
            GuestCommercial3Path = "ProductTransaction.Customer.Commercial3Id";
            GuestCustomerPath = "ProductTransaction.CustomerId";

            // Applying a filter calls back into Filter, so the list reloads with the new criteria.
            FilterViewModel = new DynaProductTransactionRowsFilterViewModel(() => { Filter(); });

            List<Expression<Func<ProductTransactionRow, bool>>> determiningWherePredicates = null;
            List<Expression<Func<ProductTransactionRow, object>>> determiningIncludePredicates = null;
            List<Expression<Func<ProductTransactionRow, object>>> determiningOrderPredicates = null;
            // Only include paths are given; the where, include and order predicate lists stay
            // null. The five navigations named below are loaded with each row.
            List<string> determiningIncludePaths = new List<string>();

            determiningIncludePaths.Add("ProductTransaction");
            determiningIncludePaths.Add("Product");
            determiningIncludePaths.Add("MainMeasureUnit");
            determiningIncludePaths.Add("AlternativeMeasureUnit");
            determiningIncludePaths.Add("InvoiceMeasureUnit");

            IQueryBuilder<ProductTransactionRow> queryBuilder = new QueryBuilder<ProductTransactionRow>(DbContext.ProductTransactionRows, determiningWherePredicates, determiningIncludePredicates, determiningOrderPredicates, determiningIncludePaths);
            // This predicate is true for every row, so the default query adds no restriction and
            // only the filters narrow the list.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<ProductTransactionRow>> sortableFields = new List<SortableField<ProductTransactionRow>>()
            {
                new SortableField<ProductTransactionRow>(entity => entity.ProductTransaction.DocumentNumber, 2),
                new SortableField<ProductTransactionRow>(entity => entity.ProductTransaction.DocumentDate.ToString()),
                new SortableField<ProductTransactionRow>(entity => entity.Product.Code),
                new SortableField<ProductTransactionRow>(entity => entity.Product.Description1),
                new SortableField<ProductTransactionRow>(entity => entity.MainMeasureUnit.Description),
                new SortableField<ProductTransactionRow>(entity => entity.MainQuantity),
                new SortableField<ProductTransactionRow>(entity => entity.ValuePerUnit)
            };

            ISorter<ProductTransactionRow> sorter = new Sorter<ProductTransactionRow>(sortableFields);

            // Five rows per page, with at most seven page numbers shown at a time.
            Paginator = new Paginator<ProductTransactionRow>(queryBuilder, pageSize: 5, pagesDisplayLimit: 7, sorter: sorter);
        }

        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            return new ProductTransactionRowModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // The search list control gets this view model as its DataContext, so its bindings
            // resolve against this instance.
            return new SearchListWindow(new UserControls.DynaProductTransactionRows.DynaProductTransactionRowSearchList() { DataContext = this });
        }

        #endregion

        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// All disposal work is left to base.Dispose; the flag only marks that this override has
        /// run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Refuses every model, whatever its content.
        /// </summary>
        public override bool CanOpenWindow(ProductTransactionRowModel model)
        {
            return false;
        }

        /// <summary>
        /// Passes true for the chosen field to SetSortableFieldsDirection, then rebuilds the list
        /// with ModelBuilder so the rows follow the new order.
        /// </summary>
        public override void Sort(SortableField<ProductTransactionRow> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
