/*
 * Sets up a paged, sortable search list of production order rows over
 * DbContext.ProductionOrderRows. InitializeViewModel sets the guest path strings and creates the
 * filter view model, whose callback reruns Filter. It then builds a query builder with eager-load
 * paths, a sorter and a paginator. It has to run before Sort, which reads Paginator.Sorter. Each
 * fetched entity becomes a ProductionOrderRowModel through ModelBuilder, and GetSearchListWindow
 * hosts the ProductionOrderRowsSearchList control with this view model as its DataContext.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels;
namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsSearchListViewModel : BaseSearchListViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region  Constructors
        public ProductionOrderRowsSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow)
        { }
        
        public ProductionOrderRowsSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow)
        { }

        #endregion



        #region base methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Dotted property paths measured from a ProductionOrderRow. The sales agents and
            // commercials are reached through the order's customer, and the customer through
            // Order.CustomerId.
            GuestSalesAgent1Path = "Order.Customer.SalesAgentId";
            GuestSalesAgent2Path = "Order.Customer.SalesAgent2Id";
            GuestCommercial1Path = "Order.Customer.CommercialId";
            GuestCommercial2Path = "Order.Customer.Commercial2Id";
            GuestCommercial3Path = "Order.Customer.Commercial3Id";
            GuestCustomerPath = "Order.CustomerId";

            // The filter view model gets a callback that reruns Filter on this search list each
            // time it invokes it.
            FilterViewModel = new ProductionOrderRowsFilterViewModel(() => { Filter(); });
            // Navigation paths passed to the query builder as includes. They cover the
            // Order.Customer, ContractRow.Contract and Product chains that the sort keys below
            // read.
            var includePaths = new List<string>
            {
                "Order.Customer",
                "ContractRow.Contract",
                "Product",
            };

            var queryBuilder = new Domain.Components.Queries.QueryBuilder<ProductionOrderRow>(DbContext.ProductionOrderRows, includes: includePaths);
            // A predicate that accepts every row, so the default where list places no restriction
            // on the rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Sort keys are expressions over the entity, and dates, row numbers and quantities go
            // through ToString. The second argument is 0 for every field except Id, which gets 2.
            Sorter<ProductionOrderRow> sorter = new Sorter<ProductionOrderRow>(new List<SortableField<ProductionOrderRow>>
            {
                new SortableField<ProductionOrderRow>(entity => entity.Order.DocumentNumber      , 0),
                new SortableField<ProductionOrderRow>(entity => entity.Order.Date.ToString()       , 0),
                new SortableField<ProductionOrderRow>(entity => entity.ContractRow.Contract.Code               , 0),
                new SortableField<ProductionOrderRow>(entity => entity.ContractRow.RowNumber.ToString()       , 0),
                new SortableField<ProductionOrderRow>(entity => entity.Product.Code                , 0),
                new SortableField<ProductionOrderRow>(entity => entity.Quantity.ToString()                           , 0),
                new SortableField<ProductionOrderRow>(entity => entity.Id                           , 2),
            });
            // The paginator gets a page size of five rows and a pages display limit of seven.
            Paginator = new Domain.Components.Paginator.Paginator<ProductionOrderRow>(queryBuilder, pageSize: 5, pagesDisplayLimit: 7, sorter: sorter);
        }

        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            var model = new ProductionOrderRowModel(entity);
            return model;
        }

        public override UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow GetSearchListWindow()
        {
            return new UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow(new UserControls.ProductionOrderRows.ProductionOrderRowsSearchList
            {
                DataContext = this
            });
        }

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // The base class disposes first, then the local flag is set.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion


        #region DefaultRelations

        /// <summary>
        /// Returns false for every model, whatever it holds.
        /// </summary>
        public override bool CanOpenWindow(ProductionOrderRowModel model)
        {
            return false;
        }
        #endregion

        public override void Sort(SortableField<ProductionOrderRow> sortableField)
        {
            // The chosen field's direction is set on the paginator's sorter before the list is
            // rebuilt through ModelBuilder, so the rebuild uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
