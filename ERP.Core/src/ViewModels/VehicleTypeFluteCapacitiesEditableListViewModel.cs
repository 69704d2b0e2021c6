/*
 * Paged, sortable list of vehicle-type flute capacities. Add and Edit do nothing, while Delete
 * opens a confirmation dialog. The constructor builds an unfiltered query, a sorter on FluteId and
 * AvailableM2, and a paginator, then loads the first list. Filter turns the space-separated words
 * of FilterModel.MixedFilterString into where expressions on AvailableM2 and rebuilds the list
 * with them.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class VehicleTypeFluteCapacitiesEditableListViewModel : BaseEditableListViewModel<VehicleTypeFluteCapacityModel,VehicleTypeFluteCapacity>
    {
        public VehicleTypeFluteCapacitiesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Queries
            var vehicleTypeFluteCapacityQueryBuilder = new QueryBuilder<VehicleTypeFluteCapacity>(dbSet: DbContext.VehicleTypeFluteCapacities);
            // Where - Defaults
            vehicleTypeFluteCapacityQueryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Sorters
            // On Starting page
            var sorter = new Sorter<VehicleTypeFluteCapacity>(new List<SortableField<VehicleTypeFluteCapacity>>
            {
                new SortableField<VehicleTypeFluteCapacity>
                {
                    // Both sort fields carry priority 0: FluteId ascending and AvailableM2
                    // descending.
                    Expression = entity => entity.FluteId,
                    Direction = SortDirection.Ascending,
                    Priority = 0
                },
                new SortableField<VehicleTypeFluteCapacity>
                {
                    Expression = entity => entity.AvailableM2,
                    Direction = SortDirection.Descending,
                    Priority = 0
                },
            });

            // Paginator
            Paginator = new Paginator<VehicleTypeFluteCapacity>(vehicleTypeFluteCapacityQueryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }

        public override VehicleTypeFluteCapacityModel ModelBuilder(VehicleTypeFluteCapacity entity)
        {
            return new VehicleTypeFluteCapacityModel(entity);
        }

        /// <summary>
        /// Intentionally empty: this list offers no add or edit window.
        /// </summary>
        public override void Add(object param)
        {
        }

        public override void Edit(VehicleTypeFluteCapacityModel model)
        {
        }

        public override void Delete(VehicleTypeFluteCapacityModel model)
        {
            ShowDialog
            (
                ContentPresenterTemplate.BuildContentPresenterTemplate
                (
                    new UserControls.Dialogs.ConfirmDeletionDialog
                    {
                        DataContext = new VehicleTypeFluteCapacityDeleteViewModel(this, model)
                    }
                ), string.Empty
            );
        }

        public override void Filter()
        {
            // Clears query state from earlier filters before new expressions are added.
            Paginator.QueryBuilder.ResetDefaults();

            List<System.Linq.Expressions.Expression<Func<VehicleTypeFluteCapacity, bool>>> whereExpressions = new List<System.Linq.Expressions.Expression<Func<VehicleTypeFluteCapacity, bool>>>();
            Page customPage = null;
            // When the filter text is null or empty, no expressions are added and customPage stays
            // null.
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces turns "12 5" into two words, giving two expressions.
                // A double space yields an empty word, and Contains("") matches every row.
                string[] splittedMixedFilter = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in splittedMixedFilter)
                {
                    // Each iteration captures its own mixedFilter variable, so every expression
                    // keeps its own word.
                    System.Linq.Expressions.Expression<Func<VehicleTypeFluteCapacity, bool>> whereExpression = entity => entity.AvailableM2.ToString().Contains(mixedFilter);
                    whereExpressions.Add(whereExpression);
                }
            // A non-empty filter restarts at the first page.
            customPage = Page.FirstPage;
                }
            BuildListAsync
            (
                (VehicleTypeFluteCapacity) => new VehicleTypeFluteCapacityModel(VehicleTypeFluteCapacity),
                customPage,
                whereExpressions
            );
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<VehicleTypeFluteCapacity> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
