/*
 * Shows flute transport costs in a paged, sortable, filterable list with an export view, and opens
 * add, edit and delete views for them. The constructor sets up a filter view model that calls
 * Filter and a query builder that eager-loads customer and flute definition. It then adds a
 * paginator with a sorter and an export view model over that paginator, and builds the list.
 * ModelBuilder wraps each entity in a FluteTransportCostModel. ChangePage and Sort are not
 * overridden here, so paging and sorting follow the base class.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Filters;
using ERP.Core.ViewModels.FluteTransportCosts;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using LinqKit;
using System.Collections.Generic;
using ERP.Domain.Extensions;
using ERP.Core.ViewModels;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostsEditableListViewModel : BaseEditableListViewModel<FluteTransportCostModel, FluteTransportCost>
    {
        public FluteTransportCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new FluteTransportCostsFilterViewModel(() => Filter());

            // These includes load the same navigations that the sortable fields below read:
            // FluteDefinition.Code and Customer.Name1.
            List<string> includedProperties = new List<string>
            {
                "Customer",
                "FluteDefinition",
            };

            IQueryBuilder<FluteTransportCost> queryBuilder = new QueryBuilder<FluteTransportCost>(DbContext.FluteTransportCosts, includes: includedProperties);

            // Matches every row, so the default query excludes no transport cost.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<FluteTransportCost>> sortableFields = new List<SortableField<FluteTransportCost>>
            {
                new SortableField<FluteTransportCost>(entity => entity.Cost, 0),
                new SortableField<FluteTransportCost>(entity => entity.FluteDefinition.Code, 1),
                new SortableField<FluteTransportCost>(entity => entity.Customer.Name1, 0),
            };

            Paginator = new Paginator<FluteTransportCost>(queryBuilder, 15, 7, new Sorter<FluteTransportCost>(sortableFields));
            // Created after Paginator is assigned, so the export view gets the same query builder
            // and sorter. The as cast would give null if Paginator held another type.
            DynaExportViewModel = new FluteTransportCosts.FluteTransportCostsExportViewModel(Paginator as Paginator<FluteTransportCost>);

            BuildListAsync(ModelBuilder);
        }

        public override FluteTransportCostModel ModelBuilder(FluteTransportCost entity)
        {
            return new FluteTransportCostModel(entity);
        }

        public override void Add(object param)
        {
            // Opens the add view with a new, empty entity wrapped in a model.
            WindowsManager.OpenWindow(new AddWindow(new UserControls.FluteTransportCosts.FluteTransportCostAdd(this, new FluteTransportCostModel(new FluteTransportCost()))), "FluteTransportCosts.FluteTransportCostAdd.Title.Label");
        }

        public override void Edit(FluteTransportCostModel model)
        {
            // Only the entity Id is handed to the edit view, not the model shown in the list.
            WindowsManager.OpenWindow(new EditWindow(new UserControls.FluteTransportCosts.FluteTransportCostEdit(this, model.Entity.Id)), "FluteTransportCosts.FluteTransportCostEdit.Title.Label");
        }

        public override void Delete(FluteTransportCostModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new FluteTransportCostDeleteViewModel(this, model) }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // The base undock runs first. Then a maximized child window with manual sizing hosts a
            // new list control.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.FluteTransportCosts.FluteTransportCostsEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.FluteTransportCosts.Text");
        }
    }
}
