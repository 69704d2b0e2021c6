/*
 * Shows area transport costs in a filterable, sortable, paged list and opens add and edit windows
 * for them. The constructor wires the filter callback, the query with its includes, the sorter and
 * the paginator, then starts building the list. Delete goes through the model and rebuilds the
 * list. Export turns every listed cost into its quantity rows for a dynamic Excel export.
 */
using System.Collections.Generic; 
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.AreaTransportCosts;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Core.ViewModels.AreaTransportCosts
{
    public class AreaTransportCostsEditableListViewModel : BaseEditableListViewModel<AreaTransportCostModel, AreaTransportCost>
    {

        public AreaTransportCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {

            // Each filter change calls back into Filter on this list.
            this.FilterViewModel = new AreaTransportCostsFilterViewModel(() => { this.Filter(); });
            // VehicleType is included with supplier and transport area because the sorter and the
            // export read their fields.
            List<string> tablesToInclude = new List<string>() { nameof(Supplier), nameof(TransportArea), nameof(AreaTransportCost.AreaTransportCostQuantities), nameof(VehicleType) };

            //inner sql query builder
            IQueryBuilder<AreaTransportCost> query = new QueryBuilder<AreaTransportCost>(this.DbContext.AreaTransportCosts, includes: tablesToInclude);
            // A where clause that is always true, so with no other filter every row matches.
            query.DefaultWhereExpressions.Add(entity => true);

            //sorter
            List<SortableField<AreaTransportCost>> sortableFields = new List<SortableField<AreaTransportCost>>
            {
                new SortableField<AreaTransportCost>(entity => entity.Supplier.Name1, SortDirection.Ascending),
                new SortableField<AreaTransportCost>(entity => entity.TransportArea.Description, SortDirection.None),
                new SortableField<AreaTransportCost>(entity => entity.VehicleType.Description, SortDirection.None)
            };

            // Starts sorted by supplier Name1 ascending; the transport area and vehicle type
            // columns begin unsorted.
            ISorter<AreaTransportCost> sorter = new Sorter<AreaTransportCost>(sortableFields);

            this.Paginator = new Paginator<AreaTransportCost>(query, 15, 7, sorter);

            // Not awaited, so the constructor returns before the list is filled.
            this.BuildListAsync(ModelBuilder);
        }

        public override void Add(object param)
        {
            // A blank entity is wrapped in a new model, and this list is passed so the add form
            // can refilter it after a save.
            WindowsManager.OpenWindow(new AddWindow(new AreaTransportCostAdd(this, new AreaTransportCostModel(new AreaTransportCost()))), "AreaTransportCosts.AreaTransportCostAdd.Title.Label");
        }

        public override void Delete(AreaTransportCostModel model)
        {
            // The list is rebuilt right after the delete so the removed row disappears.
            model.Delete(this.DbContext);
            this.BuildListAsync(ModelBuilder);
        }

        public override void Edit(AreaTransportCostModel model)
        {
            // Only the id is passed; the edit form loads its own copy through its own model.
            WindowsManager.OpenWindow(new EditWindow(new AreaTransportCostEdit(this, model.Entity.Id)), "AreaTransportCosts.AreaTransportCostEdit.Title.Label");
        }

        public override AreaTransportCostModel ModelBuilder(AreaTransportCost entity)
        {
            return new AreaTransportCostModel(entity);
        }


        /// <summary>
        /// Export is available only with the Excel export permission.
        /// </summary>
        public override bool IsExportEnabled => CanExportExcelPermission;


        public override void Export()
        {
            List<AreaTransportCostQuantityModel> entities = new List<AreaTransportCostQuantityModel>();

            // Loads the query builder's query with ToList rather than using the built list models.
            List<AreaTransportCost> query = this.Paginator.QueryBuilder.Query.ToList();
            foreach (AreaTransportCostModel model in query.Select(x => new AreaTransportCostModel(x)))
            {
                // Each cost adds one export row per quantity, so costs with 3 and 0 quantities
                // give 3 rows, and a cost with no quantities adds none.
                entities.AddRange(model.AreaTransportCostQuantityModels);
            }

            var viewModel = new AreaTransportCostsExportViewModel(entities);
            var formWindow = new DynaExportWindow(viewModel);
            WindowsManager.OpenWindowDialog(formWindow, this.Window, "EXPORT EXCEL");
        }
    }
}
