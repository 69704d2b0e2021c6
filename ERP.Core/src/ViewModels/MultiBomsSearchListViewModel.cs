/*
 * Lists multi-BOMs in a paged, sortable search list that cannot open a detail window.
 * InitializeViewModel sets the Guest path properties, creates the filter view model whose callback
 * runs Filter, and builds a paginator over DbContext.MultiBoms that loads Product.ProductGroup and
 * Customer with each row. Sort changes the sorter's direction and reloads the list, wrapping each
 * entity in a MultiBomModel.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class MultiBomsSearchListViewModel :
        BaseSearchListViewModel<MultiBomModel, MultiBom>
    {
        private bool disposedValue;
        public MultiBomsSearchListViewModel(int id, DynaWindow dynaWindow = null, bool shouldLoadAdvancedFilters = true)
        : base(id, dynaWindow, shouldLoadAdvancedFilters)
        { }
        public MultiBomsSearchListViewModel(DynaWindow dynaWindow = null)
        : base(dynaWindow)
        { }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each path is a dotted property path starting from MultiBom; all but
            // GuestCustomerPath pass through Customer.
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCustomerPath = "CustomerId";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";
            FilterViewModel = new MultiBomsFilterViewModel(() => Filter(), shouldLoadAdvancedFilters);
            List<string> customerPaths = new List<string>();
            // Despite its name, this list holds both includes, so the product group and the
            // customer are loaded with each MultiBom.
            customerPaths.Add("Product.ProductGroup");
            customerPaths.Add("Customer");
            IQueryBuilder<MultiBom> queryBuilder = new Domain.Components.Queries.QueryBuilder<MultiBom>(DbContext.MultiBoms, includes: customerPaths);
            List<Domain.Components.Sorter.SortableField<MultiBom>> sortableFields = new List<Domain.Components.Sorter.SortableField<MultiBom>>
            {
                new(entity => entity.Code, 2, 1),
				new(entity => entity.Product.Description1),
				new(entity => entity.Customer.Name1)
            };
            Domain.Components.Sorter.Sorter<MultiBom> sorter = new Domain.Components.Sorter.Sorter<MultiBom>(sortableFields);
            Paginator = new Domain.Components.Paginator.Paginator<MultiBom>(queryBuilder, sorter: sorter);
        }

        public override MultiBomModel ModelBuilder(MultiBom entity)
        => new MultiBomModel(entity);

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new MultiBomsSearchList { DataContext = this });
        }
        /// <summary>
        /// The base dispose runs on every call; disposedValue only records that this override has
        /// run once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override bool CanOpenWindow(MultiBomModel model)
        => false;

        public override void Sort(Domain.Components.Sorter.SortableField<MultiBom> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            // Rebuilds the list in the new order, with each entity wrapped through ModelBuilder.
            BuildListAsync(ModelBuilder);
        }
    }
}
