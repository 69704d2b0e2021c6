/*
 * Deletes a bill of materials together with the routings and products of its components, but only
 * when no production order row or sales order row uses the BOM's product. The check and the
 * deletion each open their own short-lived database context on the selected connection string.
 * After saving, the source list is filtered again so that the removed entry drops out of it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class BomDeleteViewModel : BaseDeleteViewModel<BomModel,Bom>
    {
        public BomDeleteViewModel(IEditableListViewModel<BomModel, Bom> editableListViewModel, BomModel model) :base(editableListViewModel, model)
        {
        }
        /// <summary>
        /// Both checks must find no row for the BOM's product id; a single production order row or
        /// sales order row using it blocks deletion.
        /// </summary>
        public override bool CanDelete()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                return !dbContext.ProductionOrderRows.Where(productionOrderRow => productionOrderRow.ProductId == Model.Entity.ProductId).Any()
                    && !dbContext.SalesOrderRows.Where(salesOrderRows => salesOrderRows.ProductId == Model.Entity.ProductId).Any();
            }
        }
        public override void Delete()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, every navigation read in the loop below must be
                // eager-loaded by these Include paths.
                dbContext.Configuration.LazyLoadingEnabled = false;
                // First throws if no BOM with the model's id exists any more.
                var entity = dbContext.Boms
                .Include("BomDetail")
                .Include("BomScoreTypes")
                .Include("BomComponents")
                .Include("BomComponents.Product")
                .Include("BomComponents.Product.ProductCustomerReferences")
                .Include("BomComponents.BomRouting")
                .Include("BomComponents.BomRouting.BomRoutingMaterials")
                .Where(x => x.Id == Model.Entity.Id).First();

                // For each component, the linked routing and the linked product are removed; a
                // component with no routing id or product id skips that removal.
                foreach (var bomComponent in entity.BomComponents)   
                {
                    if (bomComponent.BomRoutingId.HasValue)
                    {
                        dbContext.BomRoutings.Remove(bomComponent.BomRouting);
                    }
                    if (bomComponent.ProductId.HasValue)
                    {
                        dbContext.Products.Remove(bomComponent.Product);
                    }
                }
                dbContext.Boms.Remove(entity);
                dbContext.SaveChanges();
            }
            // Runs after the context is disposed, refreshing the list from which this delete was
            // started.
            SourceEditableListViewModel.Filter();
        }
    }
}
