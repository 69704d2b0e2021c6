/*
 * Provides a searchable, paged list of Bom entities. InitializeViewModel creates a filter view
 * model that calls back into Filter. It sets the Guest* paths from a Bom to its customer and that
 * customer's agent and commercial ids, and builds a paginator over DbContext.Boms with five
 * sortable fields. ModelBuilder wraps each entity in a BomModel, and Sort passes it to
 * BuildListAsync to rebuild the rows. GetSearchListWindow hosts a BomsSearchList bound to this
 * instance. Add opens a maximized add window whose close callback reports and selects the new
 * Bom's id.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Properties;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents BomsSearchListViewModel
    /// </summary>
    [ClearOnMemoryLeaks]
    public class BomsSearchListViewModel : BaseSearchListViewModel<BomModel, Bom>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BomsSearchListViewModel"/> class
        /// </summary>
        /// <param name="dynaWindow">The windows instance that will be closed when the control triggers the attached command</param>
        public BomsSearchListViewModel(int id, DynaWindow dynaWindow = null, bool shouldLoadAdvancedFilters = true) : base(id, dynaWindow, shouldLoadAdvancedFilters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BomsSearchListViewModel"/> class
        /// </summary>
        /// <param name="dynaWindow">The windows instance that will be closed when the control triggers the attached command</param>
        public BomsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        #endregion Constructors
        
        #region Public Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambda runs this instance's Filter each time the filter view model invokes it;
            // shouldLoadAdvancedFilters is passed straight through.
            FilterViewModel = new BomsFilterViewModel(() => Filter(), shouldLoadAdvancedFilters);

            // The list starts empty, so this code gives the query builder no default where
            // conditions of its own.
            List<System.Linq.Expressions.Expression<Func<ERP.Database.Bom, bool>>> defaultWhereExpressions = new List<System.Linq.Expressions.Expression<Func<ERP.Database.Bom, bool>>>();

            // The first five paths go from a Bom through its Customer navigation to an id on the
            // customer; GuestCustomerPath is the foreign key held on Bom itself.
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";
            GuestCustomerPath = "CustomerId";

            // BomModel.DefaultIncludes is handed to the query builder with the Boms set, so the
            // includes the model expects are part of every query it builds.
            IQueryBuilder<Bom> customerQueryBuilder = new QueryBuilder<Bom>(DbContext.Boms, whereExpressions: defaultWhereExpressions, includes: BomModel.DefaultIncludes);
            // Sortable fields are code, product description 1, customer name, id and product
            // description 2; only Code and Id get the two extra arguments.
            Paginator = new Paginator<Bom>(customerQueryBuilder, 5, 7, new Sorter<Bom>(new List<SortableField<Bom>>
            {
                new SortableField<Bom>(entity => entity.Code, 2, 1),
                new SortableField<Bom>(entity => entity.Product.Description1),
                new SortableField<Bom>(entity => entity.Customer.Name1),
                new SortableField<Bom>(entity => entity.Id, 2, 0),
                new SortableField<Bom>(entity => entity.Product.Description2)                
            }));

        }

        /// <summary>
        /// Builds a model instance
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>bom model instance</returns>
        public override BomModel ModelBuilder(Bom entity)
        {
            return new BomModel(entity);
        }

        #endregion
        public override ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow GetSearchListWindow()
        {
            // DataContext is set to this instance, so the BomsSearchList control binds to this
            // view model.
            return new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.SearchListWindow(
                new ERP.Core.UserControls.Boms.BomsSearchList()
                {
                    DataContext = this
                });
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Base disposal runs on every call; the local flag only turns true the first time and
        /// stays true afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        
        #endregion IDisposable Support

        #region Protected Methods
        public override bool CanOpenWindow(BomModel model)
        {
            // Returns false whatever model is passed.
            return false;
        }

        public override void Sort(SortableField<Bom> sortableField)
        {
            // The direction must be set on the sorter before the rebuild, so BuildListAsync
            // queries with the new order and wraps each entity via ModelBuilder.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        public override void Add()
        {
            using (BomModel bomModel = new BomModel(new Bom()))
            {
                // The BomModel given to BomAdd wraps a new, empty Bom; the title is a resource
                // key.
                WindowsManager.OpenWindow(new AddWindow(new BomAdd(null, bomModel, false))
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = System.Windows.WindowState.Maximized,
                }, "Boms.BomAdd.Title.Label", () =>
                {
                    // The id is read from the entity of the same BomModel handed to BomAdd.
                    // AfterAdd may have no subscriber, and it is raised before the new id is
                    // selected.
                    this.AfterAdd?.Invoke(bomModel.Entity.Id);
                    this.SetSelectedModel(bomModel.Entity.Id);
                });
            }
        }

        #endregion
    }
}
