/*
 * Shows hourly machine catalog costs as a paged list, sorted by the name of each cost's combo box
 * item and filtered by words typed into the mixed filter. The constructor builds the query over
 * the HourlyMachineCatalogCosts set and hands it to a paginator. Filter, ChangePage and Sort all
 * rebuild the list through BuildListAsync. Add, Edit and Delete do nothing here.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineCatalogCostsEditableListViewModel : BaseEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost>
    {
        public HourlyMachineCatalogCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<HourlyMachineCatalogCost>(
                DbContext.HourlyMachineCatalogCosts);

            // A default condition that matches every row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Page size and the number of page links come from application settings.
            Paginator = new Paginator<HourlyMachineCatalogCost>(
                queryBuilder,
                AppSettings.GetValue<int>("Defaults.PageSize"),
                AppSettings.GetValue<int>("Defaults.MaxNumberOfPagesToDisplay"),
                new Sorter<HourlyMachineCatalogCost>(
                    new List<SortableField<HourlyMachineCatalogCost>>
                    {
                     new SortableField<HourlyMachineCatalogCost>(entity => entity.CostIdComboBoxItem.Name, 1, 0),
                    })
            );
        }
        /// <summary>
        /// Wraps each loaded entity in its model, one model per entity.
        /// </summary>
        public override HourlyMachineCatalogCostModel ModelBuilder(HourlyMachineCatalogCost entity)
        {
            return new HourlyMachineCatalogCostModel(entity);
        }
        public override void Add(object param) { }


        public override void Edit(HourlyMachineCatalogCostModel model) { }


        public override void Delete(HourlyMachineCatalogCostModel model) { }


        public override void Filter()
        {
            // Filtering starts again from the query builder's defaults.
            Paginator.QueryBuilder.ResetDefaults();

            var expressions = new List<Expression<System.Func<HourlyMachineCatalogCost, bool>>>();
            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word adds one condition, so "drill press" gives Name
                // contains "drill" and Name contains "press"; two spaces in a row yield an empty
                // word, whose Contains matches every name.
                foreach (var mixedFilter in FilterModel.MixedFilterString.Split(' '))
                {
                    expressions.Add(entity => entity.CostIdComboBoxItem.Name.Contains(mixedFilter));
                }

                // Text in the filter sends the list back to the first page; with no text the page
                // stays null.
                page = Page.FirstPage;
            }

            // Builds each model the same way ModelBuilder does.
            BuildListAsync(new System.Func<HourlyMachineCatalogCost, HourlyMachineCatalogCostModel>((HourlyMachineCatalogCost HourlyMachineCatalogCost) => {
                return new HourlyMachineCatalogCostModel(HourlyMachineCatalogCost);
            }), page, expressions);
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds the list for the requested page with the usual model builder.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<HourlyMachineCatalogCost> sortableField)
        {
            // The sort direction is updated before the rebuild, so the reloaded list uses the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
