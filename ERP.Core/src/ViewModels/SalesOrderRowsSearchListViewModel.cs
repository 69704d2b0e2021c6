/*
 * Sets up a paged, sortable search list of sales order rows over DbContext.SalesOrderRows.
 * InitializeViewModel first sets the guest path strings and creates the filter view model, whose
 * callback reruns Filter. It then builds the query builder, sorter and paginator that Sort later
 * relies on. ModelBuilder wraps each fetched entity in a SalesOrderRowModel, and
 * GetSearchListWindow hosts the SalesOrderRowsSearchList control with this view model as its
 * DataContext.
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

using ERP.Core.ViewModels.SalesOrderRows;

namespace ERP.Core.ViewModels
{
    public class SalesOrderRowsSearchListViewModel : BaseSearchListViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region  Constructors

        public SalesOrderRowsSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow)
        { }
        
        public SalesOrderRowsSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow)
        { }

        #endregion



        #region base methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The agent paths start on the row itself, while the commercials and customer are
            // reached through Order and Order.Customer.
            GuestSalesAgent1Path = "SalesAgentId";
            GuestSalesAgent2Path = "SalesAgent2Id";
            GuestCommercial1Path = "Order.Customer.CommercialId";
            GuestCommercial2Path = "Order.Customer.Commercial2Id";
            GuestCommercial3Path = "Order.Customer.Commercial3Id";
            GuestCustomerPath = "Order.CustomerId";

            FilterViewModel = new SalesOrderRowsFilterViewModel(() => { Filter(); });
            // These navigation paths are eager-loaded for the order, the contract row with its
            // contract, and the product that the sort keys read.
            var includePaths = new List<string>
            {
                "Order",
                "ContractRow",
                "ContractRow.Contract",
                "Product",
            };

            var queryBuilder = new Domain.Components.Queries.QueryBuilder<SalesOrderRow>(DbContext.SalesOrderRows, includes: includePaths);
            // An always-true predicate, so no row is excluded by default.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Six sort keys. The order's document number, turned into a string, is the only one
            // given 2; the rest get 0.
            Sorter<SalesOrderRow> sorter = new Sorter<SalesOrderRow>(new List<SortableField<SalesOrderRow>>
            {
                new SortableField<SalesOrderRow>(entity => entity.Order.DocumentNumber.ToString()                             , 2),
                new SortableField<SalesOrderRow>(entity => entity.Order.Date.ToString()                                          , 0),
                new SortableField<SalesOrderRow>(entity => entity.ContractRow.Contract.Code       , 0),
                new SortableField<SalesOrderRow>(entity => entity.ContractRow.RowNumber.ToString()       , 0),
                new SortableField<SalesOrderRow>(entity => entity.Product.Code                , 0),
                new SortableField<SalesOrderRow>(entity => entity.Quantity.ToString()                           , 0),
            });
            // A page size of five and a pages display limit of seven are handed to the paginator.
            Paginator = new Domain.Components.Paginator.Paginator<SalesOrderRow>(queryBuilder, pageSize: 5, pagesDisplayLimit: 7, sorter: sorter);
        }

        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity)
        {
            var model = new SalesOrderRowModel(entity);
            return model;
        }

        public override UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow GetSearchListWindow()
        {
            // The search list control gets this view model as its DataContext.
            return new UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow(new UserControls.SalesOrderRows.SalesOrderRowsSearchList
            {
                DataContext = this
            });
        }

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the local flag is set.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion


        #region DefaultRelations

        public override bool CanOpenWindow(SalesOrderRowModel model)
        {
            // Every sales order row model gets false.
            return false;
        }
        #endregion

        public override void Sort(SortableField<SalesOrderRow> sortableField)
        {
            // The direction is changed on the shared sorter first, so the rebuild through
            // ModelBuilder reads rows in the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
