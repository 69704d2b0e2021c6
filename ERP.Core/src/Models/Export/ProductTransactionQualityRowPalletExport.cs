/*
 * Builds report fields for one product transaction row and its pallets from the
 * ProductTransactionRow held in Entity. Most getters open their own ErpDatabaseContainer on the
 * selected connection string and run one projection query keyed by an id on Entity. They dispose
 * the context before returning, so each read queries the database again and nothing is cached
 * between properties. Whether the product is a finished good decides the holder fields. Order
 * references come from the production order row first and the purchase order row second.
 */
using ERP.Database;

using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

using ERP.Domain;

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
namespace ERP.Core.Models.Export
{
    public class ProductTransactionQualityRowPalletExport : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {

        #region DefaultIncludes
        /// <summary>
        /// A new list is built on every read, so changing the returned list does not affect later
        /// reads. It includes ProductTransaction, which the document number, date and printed-by
        /// getters dereference without a query.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string>()
                {
                        "Product",
                        "ProductTransaction",
                        "ProductTransaction.Customer",
                        "Product.ProductCustomerReferences",
                        "Product.ProductCustomerReferences.Customer",

                };
            }
        }
        #endregion
        #region Exports
        public string HolderTypeName
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The product type is reached through ProductGroup.Material. Only a match with
                    // MaterialModel.FinishedGoodProductTypeId gives "CLIENTE"; every other value
                    // gives "PROVEEDOR".
                    var productTypeId = dbContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                    if (productTypeId == MaterialModel.FinishedGoodProductTypeId)
                        return "CLIENTE";
                    else
                        return "PROVEEDOR";
                }
            }
        }
        public string HolderName1
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Uses the same type test as HolderTypeName. Finished goods take the customer
                    // Name1 of a non-deleted BOM for the product; anything else takes the supplier
                    // Name1 of the purchase order behind PurchaseOrderRowId. The result is null
                    // when nothing matches, and the query sets no order for which of several BOMs
                    // is used.
                    var productTypeId = dbContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                    return productTypeId == MaterialModel.FinishedGoodProductTypeId
                        ? dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId).Select(x => x.Customer.Name1).FirstOrDefault()
                        : dbContext.PurchaseOrderRows.Where(x => x.Id == Entity.PurchaseOrderRowId).Select(x => x.PurchaseOrder.Supplier.Name1).FirstOrDefault();
                }
            }
        }
        public string CustomerReference
        {
            get
            {
                // The production order row takes precedence. Otherwise the reference comes from
                // the production order row linked to the purchase order row. With neither id set,
                // the result is an empty string rather than null.
                if (Entity.ProductionOrderRowId is int productionOrderRowId)
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    return dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.Order.CustomerReference).FirstOrDefault();
                }
                else if (Entity.PurchaseOrderRowId is int purchaseOrderRowId)
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    return dbContext.PurchaseOrderRows.Where(x => x.Id == Entity.PurchaseOrderRowId).Select(x => x.ProductionOrderRow.Order.CustomerReference).FirstOrDefault();
                }
                else
                    return string.Empty;
            }
        }
        public string PurchaseOrderDocumentNumber
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.PurchaseOrderRows.Where(x => x.Id == Entity.PurchaseOrderRowId).Select(x => x.PurchaseOrder.DocumentNumber).FirstOrDefault();
            }
        }
        public string PurchaseOrderProductDescription1
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.PurchaseOrderRows.Where(x => x.Id == Entity.PurchaseOrderRowId).Select(x => x.Product.Description1).FirstOrDefault();
            }
        }
        public string ProductTransactionDocumentNumber
        {
            get { return Entity.ProductTransaction.DocumentNumber; }
        }
        public DateTime ProductTransactionDocumentDate
        {
            get { return Entity.ProductTransaction.DocumentDate; }
        }
        public string ProductionOrderDocumentNumber
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.Order.DocumentNumber).FirstOrDefault();
            }
        }
        public DateTime ProductionOrderDate
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The projection is a non-nullable DateTime, so a missing production order row
                // yields default(DateTime) rather than null.
                return dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => x.Order.Date).FirstOrDefault();
            }
        }
        public List<DynaInboundProductTransactionRowPalletModel> RowPallets
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Pallet is eager-loaded and the query is materialised with ToList before the
                // Select, so each wrapper model is built in memory while the context is still
                // open. Soft-deleted pallet rows are excluded.
                return new List<DynaInboundProductTransactionRowPalletModel>(((IEnumerable<ProductTransactionRowPallet>)dbContext.ProductTransactionRowPallets.Include("Pallet").Where(x => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted).ToList())
                    .Select(x =>
                    {
                        return new DynaInboundProductTransactionRowPalletModel(x);
                    }).ToList());
            }
        }
        public string CustomerOrderReference
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // This re-reads the row by Entity.Id and returns the Name1 of the customer on the
                // linked production order, not a reference string. It is null when there is no
                // linked order.
                return dbContext.ProductTransactionRows.Where(x => x.Id == Entity.Id).Select(x => x.ProductionOrderRow.Order.Customer.Name1).FirstOrDefault();
            }
        }
        public int QuantityFromBomRouting
        {
            get
            {
                // Needs both a non-zero ProductId and the ShouldTransformationUseBomPalletQuantity
                // setting; otherwise the result is 0 and no query runs.
                if (!((int?)Entity.ProductId).IsNullOrZero() && AppSettings.GetValue<bool>("DepositInformations.ShouldTransformationUseBomPalletQuantity"))
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // First choice is the routing of a non-deleted BOM component that uses this
                    // product, whose QuantityPerPallet is returned when set and non-zero.
                    var routing = dbContext.BomComponents.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).Include(nameof(BomComponent.BomRouting)).Select(x => x.BomRouting).FirstOrDefault();
                    if (routing != null && !routing.QuantityPerPallet.IsNullOrZero())
                        return routing.QuantityPerPallet.Value;


                    // Fallback takes the whole BOM of that component, loading every component's
                    // routing so the in-memory ordering below can read Sequence.
                    var bom = dbContext.BomComponents.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).Include("Bom.BomComponents.BomRouting")?.FirstOrDefault()?.Bom;
                    if (bom is not null)
                    {
                        // Among components with a routing, the highest Sequence supplies the
                        // quantity. For example, sequences 10 (quantity 40) and 20 (quantity null)
                        // give 0, because the last step's null falls to the ?? default, not to an
                        // earlier step.
                        return bom.BomComponents.Where(x => x.BomRoutingId.HasValue).ToList().OrderBy(x => x.BomRouting.Sequence).LastOrDefault()?.BomRouting.QuantityPerPallet ?? 0;
                    }
                }

                return 0;
            }
        }
        /// <summary>
        /// Evaluated on every read, so two reads within one export can differ.
        /// </summary>
        public DateTime PrintingDate => DateTime.Now;
        /// <summary>
        /// Prefers the authentication entity's PersonalInformationsString for the transaction's
        /// UserId, then that user's Username, then an empty string. Each lookup runs twice, once to
        /// test and once to read.
        /// </summary>
        public string PrintedByName=> SessionHandler.GetAuthenticationEntity(Entity.ProductTransaction.UserId) is not null ? new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(Entity.ProductTransaction.UserId)).PersonalInformationsString : SessionHandler.GetUser(Entity.ProductTransaction.UserId) is not null ? SessionHandler.GetUser(Entity.ProductTransaction.UserId).Username : "";

        #endregion
        #region Ctor
        public ProductTransactionQualityRowPalletExport():base()
        {

        }

        public ProductTransactionQualityRowPalletExport(int productTransactionRowId, ErpDatabaseContainer dbContext) : base(productTransactionRowId, dbContext)
        {
        }

        public ProductTransactionQualityRowPalletExport(int productTransactionRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(productTransactionRowId, dbContext, includes)
        {
        }
        #endregion
    }
}
