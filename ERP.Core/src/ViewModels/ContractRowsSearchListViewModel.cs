using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ContractRows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Sorter;
using System.Windows;
using System;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the ContractRows Editable List.
    /// </summary>
    public class ContractRowsSearchListViewModel : BaseSearchListViewModel<ContractRowModel, ContractRow>
    {
        #region Instance

        /// <summary>
        /// Fields to control dispose state. To detect redundant calls
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Public constructor that initializes a new instance of the ContractRowsSearchListViewModel class.
        /// </summary>
        /// <param name="id">The id of the entity to search.</param>
        /// <param name="dynaWindow">The window that contains the view.</param>
        public ContractRowsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <summary>
        /// Public constructor that initializes a new instance of the ContractRowsSearchListViewModel class.
        /// </summary>
        /// <param name="dynaWindow">The window that contains the view.</param>
        public ContractRowsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        /// <summary>
        /// Public method to initialize view model.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">Whether advanced filters should be loaded or not.</param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.FilterViewModel = new ContractRowsFilterViewModel(() => Filter());

            // Contract is given as a navigation property because the sort expressions read
            // Contract.Code and Contract.Date.
            List<string> properties = new List<string>() { "Contract" };

            //INITIALIZE METHOD 
            //You must define the query builder with alls the data that you need on edit list view. 
            //If you need filters you need personalize 'Filter' method and filtered collection of 'Where' clausule
            IQueryBuilder<ContractRow> queryBuilder = new QueryBuilder<ContractRow>(this.DbContext.ContractRows, null, null, null, properties);
            // No default restriction is applied, so every contract row is a candidate.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Also, you must add all fields you need to sort.
            List<SortableField<ContractRow>> sortableFields = new List<SortableField<ContractRow>>
            {
                new SortableField<ContractRow>(entity => entity.Contract.Code, 2),
                new SortableField<ContractRow>(entity => entity.Contract.Date),
                new SortableField<ContractRow>(entity => entity.Price),
                new SortableField<ContractRow>(entity => entity.Quantity),
                new SortableField<ContractRow>(entity => entity.ExpirationDate),

            };
            ISorter<ContractRow> sorter = new Sorter<ContractRow>(sortableFields);

            // The search list uses 5 rows per page.
            this.Paginator = new Paginator<ContractRow>(queryBuilder, 5, sorter: sorter);

        }

        /// <summary>
        /// Public method to models from entities.
        /// </summary>
        /// <param name="entity">Object that represents the entities that you want to transform.</param>
        /// <returns>Model to show on Edit List View</returns>
        public override ContractRowModel ModelBuilder(ContractRow entity)
        {
            return new ContractRowModel(entity);
        }

        /// <summary>
        /// Public method that returns the window.
        /// </summary>
        /// <returns>A search list window.</returns>
        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new ContractRowsSearchList() { DataContext = this });
        }

        /// <summary>
        /// Public method that dispose elements and the other classes used on this viewmodel.
        /// </summary>
        /// <param name="disposing">Boolean value that indicate if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Public method that checks if the user can open the model in the window.
        /// </summary>
        /// <param name="model">The model to open.</param>
        /// <returns>A boolean with the result.</returns>
        public override bool CanOpenWindow(ContractRowModel model)
        {
            // This always returns false, so no contract row can be opened in a window from this
            // list.
            return false;
        }

        /// <summary>
        /// Public method that sorts the list by the given SortableField.
        /// </summary>
        /// <param name="sortableField">The SortableField to sort by.</param>
        public override void Sort(SortableField<ContractRow> sortableField)
        {
            // The direction is set on the chosen field first, and then the list is rebuilt with
            // the new ordering.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            this.BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
