/*
 * Works out, through fresh database queries on every property read, whether this sales order row
 * can get an advance invoice. The supplier lookup finds the production order row whose order id
 * equals this row's sales order id with the same row number, then takes its first
 * subcontractor-load transaction. The invoiced quantity sums third-party invoice rows delivered
 * against this row. Availability then checks the row's advance invoice type against produced,
 * quality-deposit or subcontractor quantities.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;
    using System.Linq;

    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        public int SubcontractorSupplierId
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // If several undeleted rows match, the first one returned is used.
                    var productionOrderRow = dbContext.ProductionOrderRows
                        .Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted)
                        .FirstOrDefault();

                    if (productionOrderRow != null)
                    {
                        var subcontractorLoad = DynaTransactionTypeModel.SubcontractorLoadId;

                        // The result is 0 when no subcontractor-load transaction exists or its
                        // supplier is null.
                        return dbContext.ProductTransactionRows.Where(x => x.ProductionOrderRowId == productionOrderRow.Id
                                && !x.IsDeleted
                                && x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorLoad)
                            .Select(x => x.ProductTransaction.SupplierId)
                            .FirstOrDefault() ?? 0;
                    }

                    return 0;
                }


            }
        }

        public decimal AdvaceInvoicedQuantity
        {
            get
            {

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var thirdPartyInvoice = DynaTransactionTypeModel.InvoiceThirdPartyTreatmentId;

                    return dbContext.ProductTransactionRows.Where(y => y.ProductTransaction.TransactionType.ThirdPartyTreatmentId == thirdPartyInvoice && y.Delivery.SalesOrderRowId == Entity.Id && !y.IsDeleted)
                        .Select(y => y.MainQuantity)
                        .DefaultIfEmpty(0)
                        .Sum();
                }
            }
        }


        public bool CanCreateAdvanceInvoice
        {
            get
            {
                // A null or zero type always gives false.
                if (!Entity.AdvanceInvoiceTypeId.IsNullOrZero())
                {
                    switch (Entity.AdvanceInvoiceTypeId)
                    {
                        case var id when id == OnOrderAdvanceInvoiceTypeId:
                            return true;
                        // With produced 12 and quality deposits 10 the difference is 2, so this
                        // returns true; with 10 and 10 it falls through to false.
                        case var id when id == OnProductionAdvanceInvoiceTypeId
                                         && ProducedQuantityFromFunction - QualityDepositsStockQuantity > 0:
                            return true;
                        case var id when id == TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId ||
                                         id == TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId:
                            if (AdvaceInvoicedQuantity < SubcontractorQuantityFromFunction)
                            {
                                return true;
                            }

                            break;
                    }
                }

                return false;
            }
        }
    }
}
