/*
 * Rebuilds the subcontractor deliveries for a purchase order row tied to a production order row.
 * It exits early when there is no production order row id, the supplier has no active plant, no
 * subcontractor-load transaction type exists, or the linked requirement has holes or cleaning
 * counts. The row's existing deliveries are soft-deleted only when none of them is used by a trip
 * row or a product transaction row; otherwise the method stops and changes nothing. It then passes
 * the plant, transaction type and supplier lead time to either the multi-BOM assembly path or the
 * plain subcontractor work path.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        public static void ManageProductionDeliveries(ErpDatabaseContainer dbContext, int? productionOrderRowId, int supplierId, PurchaseOrderRow purchaseOrderRow)
        {
            if (productionOrderRowId.IsNullOrZero())
            {
                return;
            }


            // Takes the first non-deleted plant of the supplier; GetValueOrDefault turns "no
            // plant" into 0, which the next check treats as absent.
            var plantId = dbContext.Suppliers.Where(x => x.Id == supplierId).SelectMany(x => x.SupplierPlants).Where(x => !x.IsDeleted).Select(x => x.PlantId).FirstOrDefault().GetValueOrDefault();

            if (((int?)plantId).IsNullOrZero())
            {
                return;
            }

            var subContractorLoadId = DynaTransactionTypeModel.SubcontractorLoadId;

            // Looks for a non-deleted transaction type whose subcontractor treatment matches the
            // load id; FirstOrDefault yields 0 when none exists.
            var subContractorLoadTypeId = dbContext.TransactionTypes
                                           .Where(x => !x.IsDeleted && x.SubcontractorTreatmentId != null && x.SubcontractorTreatmentId == subContractorLoadId)
                                           .Select(x => x.Id)
                                           .FirstOrDefault();


            if (((int?)subContractorLoadTypeId).IsNullOrZero())
            {
                return;
            }

            if (!purchaseOrderRow.RequirementId.IsNullOrZero())
            {
                var productionOrder = dbContext.Requirements.FirstOrDefault(x => x.Id == purchaseOrderRow.RequirementId);

                if (productionOrder != null && (productionOrder.HolesNumber > 0 || productionOrder.CleaningNumber > 0))
                {
                    return;
                }
            }

            var deliveries = dbContext.Deliveries.Where(x =>
                                    x.PurchaseOrderRowId != null &&
                                    x.PurchaseOrderRowId == purchaseOrderRow.Id &&
                                    !x.IsDeleted).ToList();

            if (deliveries.Any())
            {
                foreach (var delivery in deliveries)
                {
                    // One delivery already on a trip or in a product transaction ends the method
                    // before any flag is set, so either all of these deliveries are marked deleted
                    // or none is.
                    if (dbContext.TripRows.Any(x => !x.IsDeleted && x.DeliveryId == delivery.Id))
                    {
                        return;
                    }

                    if (dbContext.ProductTransactionRows.Any(x => !x.IsDeleted && x.DeliveryId != null && x.DeliveryId == delivery.Id))
                    {
                        return;
                    }
                }

                // Only sets the flag on the loaded entities; this method does not save the
                // context.
                deliveries.ForEach(x => x.IsDeleted = true);
            }

            // A supplier without a lead time gets 0 days.
            int supplierLeadTimeDays = dbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.LeadTime).FirstOrDefault() ?? 0;

            // Loads the first non-deleted assembly whose BOM product matches the row's product,
            // with its BOM and rows included.
            MultiBomAssembly multiBomAssembly = dbContext.MultiBomAssemblies
                .Where(x => x.Bom.ProductId == purchaseOrderRow.ProductId)
                .Where(x => !x.IsDeleted)
                .Include(x => x.Bom)
                .Include(x => x.MultiBomAssemblyRows)
                .FirstOrDefault();

            if (multiBomAssembly == null)
            {
                _manageSubcontractorWorkDeliveries(dbContext, productionOrderRowId, purchaseOrderRow, plantId, subContractorLoadTypeId, supplierLeadTimeDays);
                return;
            }

            _manageMultiBomAssemblyDeliveries(multiBomAssembly, dbContext, productionOrderRowId, purchaseOrderRow, plantId, subContractorLoadTypeId, supplierLeadTimeDays);
        }
    }
}
