/*
 * Sets up the paged, sortable list of tray assembly distance transport costs and its actions. The
 * constructor wires these parts in order: a filter view model that calls back into Filter, a query
 * over DbContext with the model's default includes, a sorter, a paginator over query and sorter,
 * and an export view model sharing that paginator. It then loads the first list. Add and Edit open
 * windows bound to this list, and Delete removes a row through the model and reloads.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts
{
    public class TrayAssemblyDistanceTransportCostsEditableListViewModel : BaseEditableListViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost>
    {
        public TrayAssemblyDistanceTransportCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new TrayAssemblyDistanceTransportCostsFilterViewModel(() => Filter());
            QueryBuilder<TrayAssemblyDistanceTransportCost> queryBuilder = new QueryBuilder<TrayAssemblyDistanceTransportCost>(DbContext.TrayAssemblyDistanceTransportCosts, null, null, null, TrayAssemblyDistanceTransportCostModel.DefaultIncludes);
            // This default condition accepts every row, so only the filter and paging narrow the
            // query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // The sortable columns are supplier name, tool family description, destination name,
            // distance and cost, in that order.
            ISorter<TrayAssemblyDistanceTransportCost> sorter = new Sorter<TrayAssemblyDistanceTransportCost>(new List<SortableField<TrayAssemblyDistanceTransportCost>>
            {
                new SortableField<TrayAssemblyDistanceTransportCost>(entity => entity.Supplier.Name1,2, 0),
                new SortableField<TrayAssemblyDistanceTransportCost>(entity => entity.ToolFamily.Description, 0),                
                new SortableField<TrayAssemblyDistanceTransportCost>(entity => entity.Destination.Name1, 0),
                new SortableField<TrayAssemblyDistanceTransportCost>(entity => entity.Distance, 0),
                new SortableField<TrayAssemblyDistanceTransportCost>(entity => entity.Cost, 0)
            });
            Paginator = new Paginator<TrayAssemblyDistanceTransportCost>(queryBuilder, 15, sorter: sorter);
            // The export view model reads through the same paginator, so exports follow the list's
            // current query.
            DynaExportViewModel = new TrayAssemblyDistanceTransportCostsExportViewModel(Paginator as Paginator<TrayAssemblyDistanceTransportCost>);            
            BuildListAsync(ModelBuilder);
        }
        public override void Add(object param)
        {
            // The add window gets this list and a fresh model around a new, unsaved entity; the
            // add view model calls this list's Filter after a successful save.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostAdd(this, new TrayAssemblyDistanceTransportCostModel(new TrayAssemblyDistanceTransportCost()))), "TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostAdd.Title.Label");
        }
        public override void Delete(TrayAssemblyDistanceTransportCostModel model)
        {
            // The delete goes through the shared DbContext, then the whole list is rebuilt so the
            // removed row disappears.
            model.Delete(DbContext);
            BuildListAsync(ModelBuilder);
        }
        public override void Edit(TrayAssemblyDistanceTransportCostModel model)
        {
            // Only the Id is passed, and the edit view model reloads the entity into its own
            // model.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostEdit(this, model.Entity.Id)), "TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostEdit.Title.Label");
        }
        public override TrayAssemblyDistanceTransportCostModel ModelBuilder(TrayAssemblyDistanceTransportCost entity)
        {
            return new TrayAssemblyDistanceTransportCostModel(entity);
        }
    }
}
