/*
 * Adds order, customer, product, stock and quantity properties to the production order row model,
 * mostly for reports. Simple properties read straight from the wrapped Entity and its Order and
 * Product navigations, returning an empty string or null when those are absent. The others open a
 * fresh ErpDatabaseContainer on each read, using the selected connection string. They query
 * pallets, transactions, sibling rows of the same job and reservations, and the context is
 * disposed before the getter returns. Nothing is cached except OrderModel, so repeated reads of
 * the database-backed properties repeat their queries.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Properties

        public OrderModel OrderModel
        {
            get
            {
                // The model is built on the first read and the same instance is returned
                // afterwards, so later changes to Entity.Order do not replace it.
                if (_orderModel == null)
                {
                    _orderModel = new OrderModel(Entity.Order);
                }
                return _orderModel;
            }
        }

        public string CustomerFullName
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, the customer is reached by a second explicit query on
                    // CustomerId rather than through a navigation property.
                    context.Configuration.LazyLoadingEnabled = false;
                    // The order is matched on the row's ProductionOrderId. If the order or its
                    // customer is not found, the getter falls through to an empty string.
                    var entity = context.Orders.AsNoTracking().FirstOrDefault(x => x.Id == Entity.ProductionOrderId);
                    if (entity != null)
                    {
                        var customerEntity = context.Customers.AsNoTracking().FirstOrDefault(x => x.Id == entity.CustomerId);
                        if (customerEntity != null) return new CustomerModel(customerEntity).ToString();
                    }
                    return "";
                }
            }
        }

        public int StockTime
        {
            get
            {
                // Returns the age in days of the stock held on this row. It follows the path from
                // pallet to inbound transaction row to transaction, and any missing link gives 0.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    context.Configuration.LazyLoadingEnabled = false;
                    if (Entity.Order != null)
                    {
                        // Only a pallet still in stock counts: not downloaded, with no outbound
                        // transaction row, and not deleted. The first match is used.
                        var pallet = context.Pallets.AsNoTracking().Where(x => x.ProductionOrderRowId == Entity.Id
                        && x.HasBeenDownloaded == false
                        && x.OutboundProductTransactionRow == null
                        && x.IsDeleted == false).FirstOrDefault();
                        if (pallet != null)
                        {
                            var productTransactionRow = context.ProductTransactionRows.AsNoTracking().Where(x =>
                            x.IsDeleted == false
                            && x.Id == pallet.InboundProductTransactionRowId).FirstOrDefault();
                            if (productTransactionRow != null)
                            {
                                var productTransaction = context.ProductTransactions.AsNoTracking().Where(x =>
                                x.Id == productTransactionRow.ProductTransactionId
                                && x.IsDeleted == false).OrderBy(x => x.DocumentDate).FirstOrDefault();
                                if (productTransaction != null)
                                {
                                    // IssueDate takes precedence over DocumentDate. A transaction
                                    // issued ten days before today yields 10, and one issued today
                                    // yields 0.
                                    if (productTransaction.IssueDate != null) return (DateTime.Today - (DateTime)productTransaction.IssueDate).Days;
                                    else return (DateTime.Today - productTransaction.DocumentDate).Days;
                                }
                            }
                        }
                    }
                    return 0;
                }
            }
        }

        public string ReportFullName
        {
            get
            {
                if (Entity.Order != null)
                {
                    // The parts are the order document number, the job number and the row number.
                    // The row number gets 1 added so that it displays one-based.
                    var components = new[] { $"{Entity.Order?.DocumentNumber ?? string.Empty:D2}".Trim(), $"{Entity.JobNumber:D2}".Trim(), $"{Entity.RowNumber + 1:D2}".Trim() };
                    // Empty or null parts are dropped before joining, so a missing document number
                    // gives no leading dot.
                    var fullName = string.Join(".", components.Where(component => component != null && component != ""));
                    return fullName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public DateTime? OrderDocumentDate
        {
            get
            {
                return Entity.Order?.Date;
            }
        }

        public string ReportCustomerReferenceString
        {
            get
            {
                // An explicitly set CustomerReferenceString wins. Only when it is null or empty is
                // the reference built from the order.
                if (string.IsNullOrEmpty(CustomerReferenceString) && Entity.Order != null)
                {
                    var customerReference = Entity.Order.CustomerReference;

                    if (Entity.Order.CustomerReferenceRow.HasValue)
                    {
                        // The row, when present, is appended after " / ", giving for example "REF
                        // / 3".
                        customerReference += " / " + Entity.Order.CustomerReferenceRow.ToString();
                    }
                    if (Entity.Order.CustomerReferenceDate != null)
                    {
                        // The date is appended after " - " in day/month/year form, following any
                        // row part.
                        customerReference += $" - {Entity.Order.CustomerReferenceDate:dd/MM/yyyy}";
                    }

                    return customerReference;
                }
                else
                {
                    return CustomerReferenceString;
                }
            }
        }

        public string ReportProductFullName
        {
            get
            {
                if (Entity.Product != null)
                {
                    var productModel = new ProductModel(Entity.Product);
                    // The result is the product code and the product's first customer reference,
                    // joined by " - ".
                    return $"{Entity.Product.Code} - {productModel.FirstCustomerReference}";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductFirstCustomerReference
        {
            get
            {
                if (Entity.Product != null)
                {
                    var productModel = new ProductModel(Entity.Product);
                    return productModel.FirstCustomerReference;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductDimensions
        {
            get
            {
                if (Entity.Product != null)
                {
                    // Missing dimensions print as 0, so a product with only two set dimensions
                    // shows as "300 x 200 x 0".
                    return $"{Entity.Product.Dimension1 ?? 0} x {Entity.Product.Dimension2 ?? 0} x {Entity.Product.Dimension3 ?? 0}";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductCode
        {
            get
            {
                if (Entity.Product != null)
                {
                    return Entity.Product.Code;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductDescription1
        {
            get
            {
                if (Entity.Product != null)
                {
                    return Entity.Product.Description1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductDescription2
        {
            get
            {
                if (Entity.Product != null)
                {
                    return Entity.Product.Description2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProductDescription3
        {
            get
            {
                if (Entity.Product != null)
                {
                    return Entity.Product.Description3;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public ProductTransactionRow ProductTransactionRowsFromProductionOrder
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The treatment ids are copied to locals before the query so the LINQ
                    // expression compares against plain values.
                    var transformationId = DynaTransactionTypeModel.TransformationTreatmentId;
                    var inboundId = DynaTransactionTypeModel.InboundTreatmentId;

                    // TransactionType is included eagerly so that it is loaded before the context
                    // is disposed. The result is the first row for this row's product with
                    // positive MainQuantity and no delete flag, or null.
                    return context.ProductTransactionRows
                                            .Include(t => t.ProductTransaction.TransactionType)
                                            .Where(x =>
                                                //mi prendo le righe dal trattamento con Id Produzione
                                                x.ProductionOrderRowId == this.Entity.Id
                                                && (x.ProductTransaction.TransactionType.TreatmentId == transformationId || x.ProductTransaction.TransactionType.TreatmentId == inboundId)
                                                && x.ProductId == this.Entity.ProductId
                                                && x.MainQuantity > 0
                                                    && !x.IsDeleted).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Quantità ordinata
        /// </summary>
        public decimal OrderedQuantity
        {
            get { return Entity.Quantity; }
        }

        /// <summary>
        /// Quantità prodotta
        /// </summary>
        public decimal ProducedQuantity
        {
            // The produced quantity is computed by GetProducedQuantity from the current entity on
            // every read.
            get { return GetProducedQuantity(Entity); }
        }

        /// <summary>
        /// Quantità spedita
        /// </summary>
        public decimal? ShippingQuantity
        {
            get
            {
                // A shipped quantity is looked up only for rows whose order is locked. Otherwise
                // the getter returns 0, not null.
                if (Entity.Order != null && Entity.Order.IsLocked)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        // The sales order row is matched by pairing the production order id with
                        // SalesOrderId and by an equal RowNumber. The shipped amount then comes
                        // from SalesOrderRowModel.
                        var salesOrderRow = context.SalesOrderRows.FirstOrDefault(x => !x.IsDeleted
                        && x.SalesOrderId == Entity.ProductionOrderId
                        && x.RowNumber == Entity.RowNumber);
                        if (salesOrderRow != null)
                        {
                            return new SalesOrderRowModel(salesOrderRow).ShippingQuantity;
                        }
                    }
                }
                return 0;
            }
        }

        public int OptimalSheetQuantity
        {
            get
            {
                // Computes how many sheets this row needs, by dividing the produced quantity by
                // the output of the job's product and rounding up.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    context.Configuration.LazyLoadingEnabled = false;

                    //lo uso per l'imballaggio da richiamare per ogni riga del produzione per le commesse multiple
                    //mi bastano il primo valore e diviso in basso su tutte le commesse multiple

                    var firstProductionOrderRow = context.ProductionOrderRows
                                                        .AsNoTracking()
                                                        .Where(x => x.ProductionOrderId == Entity.ProductionOrderId
                                                        && x.JobNumber == Entity.JobNumber
                                                        && x.IsDeleted == false).OrderBy(x => x.RowNumber).FirstOrDefault();

                    // When no live row exists for this order and job, the getter returns 0.
                    if (firstProductionOrderRow != null)
                    {
                        var productionOrderRows = context.ProductionOrderRows.AsNoTracking().Include("Product")
                                                                                         .Where(x => x.JobNumber == firstProductionOrderRow.JobNumber
                                                                                            && x.ProductionOrderId == firstProductionOrderRow.ProductionOrderId
                                                                                            && x.IsDeleted == false)
                                                                                                .ToList();

                        // Output is taken from the product of the first loaded row of the job, so
                        // every row of a multiple job uses the same divisor.
                        var output = new ProductModel(productionOrderRows.First().Product).Output;
                        // An output of -1 is skipped and the getter returns 0. Otherwise, for
                        // example, 1050 produced with an output of 100 gives Math.Ceiling(10.5) =
                        // 11.
                        if (output != -1)
                        {
                            return Convert.ToInt32(Math.Ceiling(ProducedQuantity / output));
                        }
                    }
                }

                return 0;
            }
        }

        public int JobReservationQuantity
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    context.Configuration.LazyLoadingEnabled = false;
                    // As in OptimalSheetQuantity, the first row of the job is the non-deleted row
                    // with the lowest RowNumber for the same order and job number. Its reservation
                    // drives the result.
                    var firstProductionOrderRow = context.ProductionOrderRows
                                                        .AsNoTracking()
                                                        .Where(x => x.ProductionOrderId == Entity.ProductionOrderId
                                                        && x.JobNumber == Entity.JobNumber
                                                        && x.IsDeleted == false).OrderBy(x => x.RowNumber).FirstOrDefault();

                    // Both product type ids come from application settings, and the reservation
                    // lookup below uses them to accept either material type.
                    int productTypeIdComboBoxItemIdsProductGroupProductTypesFoldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");


                    int productTypeIdComboBoxItemIdsProductGroupProductTypesCorrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

                    if (firstProductionOrderRow != null)
                    {
                        var productionOrderRows = context.ProductionOrderRows.AsNoTracking().Include("Product")
                                                                                         .Where(x => x.JobNumber == firstProductionOrderRow.JobNumber
                                                                                            && x.ProductionOrderId == firstProductionOrderRow.ProductionOrderId
                                                                                            && x.IsDeleted == false)
                                                                                                .ToList();
                        var notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                        var output = new ProductModel(productionOrderRows.First().Product).Output;
                        // NumberOut is taken from the first non-deleted routing whose machine has
                        // a cutting mode other than the configured NotCutting id. When there is no
                        // such routing, it falls back to -1.
                        var numberOut = Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted && x.Machine.CuttingModeId != notCutting).FirstOrDefault()?.NumberOut ?? -1;

                        // The reservation belongs to the job's first row, not necessarily to this
                        // row. Its product's material must be of one of the two configured product
                        // types.
                        var reservationRow =
                            context.ReservationRows.AsNoTracking()
                                .FirstOrDefault(x => x.ProductionOrderRowId == firstProductionOrderRow.Id &&
                                                     (x.Product.ProductGroup.Material.ProductTypeId == productTypeIdComboBoxItemIdsProductGroupProductTypesFoldingCarton ||
                                                      x.Product.ProductGroup.Material.ProductTypeId == productTypeIdComboBoxItemIdsProductGroupProductTypesCorrugatedSheet));
                        // All three inputs must be present: a reservation row, an output other
                        // than -1, and a numberOut other than -1. Otherwise the getter returns 0.
                        if (reservationRow != null && output != -1 && numberOut != -1)
                        {
                            // The reserved quantity is divided by output, multiplied by numberOut
                            // and rounded up. For example, 500 reserved with an output of 4 and
                            // numberOut 2 gives 125 × 2 = 250.
                            return Convert.ToInt32(Math.Ceiling(((reservationRow.MainQuantity / output) * numberOut)));
                        }
                    }
                }

                return 0;
            }
        }

        #endregion Properties
    }
}
