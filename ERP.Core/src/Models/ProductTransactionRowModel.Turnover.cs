using System;
using System.Linq;
using ERP.Domain;
using ERP.Database;

namespace ERP.Core.Models
{
    /// <summary>
    /// What the turnover, warehouse and trip reports show of a row: the sold quantities and
    /// amount (an outbound row's negative quantities count as turnover, a return's take it
    /// back), its customer, destination and cutter, and the order it was moved for.
    /// </summary>
    public partial class ProductTransactionRowModel
    {
        public decimal TurnoverMainQuantity => -Entity.MainQuantity;

        public decimal TurnoverInvoiceQuantity => -(Entity.InvoiceQuantity ?? Entity.MainQuantity);

        public decimal TurnoverAmount => -Amount;

        /// <summary>
        /// The row's own description, else its product's.
        /// </summary>
        public string TurnoverProductDescription => string.IsNullOrEmpty(Entity.Description1) ? Entity.Product?.Description1 : Entity.Description1;

        public string CustomerFullName => JoinCodeAndDescription(Entity.ProductTransaction?.Customer?.Code, Entity.ProductTransaction?.Customer?.Name1);

        public string DestinationDescription => Entity.ProductTransaction?.Destination?.Name1;

        public string CutterCode => FirstCutter(bomModel => bomModel.FirstToolString);

        public string CutterDescription => FirstCutter(bomModel => bomModel.FirstToolDescriptionString);

        /// <summary>
        /// The number and date of the order the row was moved for: its purchase order, else its
        /// sales order, else its production order.
        /// </summary>
        public string OrderNumberReference => Entity.PurchaseOrderRow?.PurchaseOrder?.DocumentNumber
                                              ?? Entity.SalesOrderRow?.Order?.DocumentNumber
                                              ?? Entity.ProductionOrderRow?.Order?.DocumentNumber;

        public DateTime? OrderDateReference => Entity.PurchaseOrderRow?.PurchaseOrder?.DocumentDate
                                               ?? Entity.SalesOrderRow?.Order?.Date
                                               ?? Entity.ProductionOrderRow?.Order?.Date;

        public bool IsFiniteProduct => Entity.Product?.ProductGroup?.Material?.ProductTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

        /// <summary>
        /// A value of the first cutter of the product's bill of materials; empty without one.
        /// </summary>
        private string FirstCutter(Func<BomModel, string> value)
        {
            if (Entity.ProductId == 0)
            {
                return string.Empty;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Bom bom = dbContext.Boms.Include("BomComponents.BomRouting.BomRoutingMaterials.Product").FirstOrDefault(x => x.ProductId == Entity.ProductId && !x.IsDeleted);
                if (bom == null)
                {
                    return string.Empty;
                }

                using (var bomModel = new BomModel(bom))
                {
                    return value(bomModel) ?? string.Empty;
                }
            }
        }
    }
}
