/*
 * Exposes display strings, purchase and stock figures, and job-wide collections for one production
 * order row. The values come from the entity and from the database. Each getter that queries here
 * opens its own ErpDatabaseContainer on the selected connection string and disposes it before
 * returning. The entities it returns are therefore detached, so any navigation they need later is
 * loaded up front with Include. Some results are cached in backing fields on first read, while the
 * rest run a fresh query on every read. Job collections cover every production order row that
 * shares this row's ProductionOrderId and JobNumber, and TotalOutput sums Output across the order
 * model's row models.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.ComboBoxItems;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ERP.Domain.Components;
using System;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null when there is no first subcontractor unload model; otherwise it follows
        /// Entity.Product.ProductGroup of that model without further null checks.
        /// </summary>
        public ProductGroup SubcontractorUnloadProductGroup => FirstSubcontractorUnloadModel?.Entity.Product.ProductGroup;

        /// <summary>
        /// Totals OrderRecapDepositStock over every deposit not flagged as deleted. Nothing is
        /// cached, so each read reloads the deposit list and repeats the per-deposit calls.
        /// </summary>
        public decimal StockQuantity
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var deposits = context.Deposits.Where(x => !x.IsDeleted).ToList();
                    // Starts at zero, so with no live deposits the property returns 0.
                    decimal stockQuantity = 0;
                    foreach(var deposit in deposits)
                    {
                        stockQuantity += OrderRecapDepositStock(deposit.Id);
                    }
                    return stockQuantity;
                }
            }
        }

        /// <summary>
        /// First live purchase order row linked to this production order row, or null when none
        /// exists. Product, group, both measure units, requirement and supplier are included so the
        /// Purchase* properties below can read them after the context is disposed.
        /// </summary>
        public PurchaseOrderRow BomPurchaseOrderRow
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.PurchaseOrderRows
                        .Include(x => x.Product)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.MainMeasureUnit)
                        .Include(x => x.InvoiceMeasureUnit)
                        .Include(x => x.Requirement)
                        .Include(x => x.PurchaseOrder.Supplier)
                        .Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Each of these properties reads BomPurchaseOrderRow again, so each runs its own query.
        /// With no linked row they fall back to null, 0 or an empty string.
        /// </summary>
        public Supplier PurchaseSupplier => BomPurchaseOrderRow?.PurchaseOrder.Supplier;

        public decimal PurchasePrice => BomPurchaseOrderRow?.ValuePerUnit ?? 0;

        public decimal PurchaseInvoicePrice => BomPurchaseOrderRow?.InvoiceValuePerUnit ?? 0;

        public string PurchaseMainMeasureUnit => BomPurchaseOrderRow?.MainMeasureUnit.Code ?? "";

        public string PurchaseInvoiceMeasureUnit => BomPurchaseOrderRow?.InvoiceMeasureUnit.Code ?? "";

        public int PurchasePriceDecimalsNumber => BomPurchaseOrderRow?.Product.ProductGroup.PriceDecimalsNumber ?? 0;
        /// <summary>
        /// When ProductionOrderId is non-zero, Entity.Order must be loaded, since its
        /// DocumentNumber is read without a null check.
        /// </summary>
        public string FullName
        {
            get
            {
                // With an order, the result is the document number plus the one-based, two-digit
                // row number. For example, DocumentNumber " 125 " and RowNumber 0 give "125.01"; a
                // null or empty document number is dropped, leaving "01".
                if (Entity.ProductionOrderId != 0)
                {
                    string[] OrderFullComponents = {
                        Entity.Order.DocumentNumber?.Trim(),
                        (Entity.RowNumber + 1).ToString("00")?.Trim()
                    };
                    return string.Join(".", OrderFullComponents.Where(component => component != null && component != ""));
                }
                // Without an order, the zero-based RowNumber is returned unpadded, so the same row
                // reads "0" here but "01" above.
                return Entity.RowNumber.ToString();
            }
        }

        public string JobFullName
        {
            get
            {
                // D2 pads the numbers, for example JobNumber 3 becomes "03" and RowNumber 0
                // becomes "01". The document number is a string, so it is inserted as it is.
                string[] JobOrderFullComponents = {
                    $"{Entity.Order?.DocumentNumber ?? string.Empty:D2}"?.Trim(),
                    $"{Entity.JobNumber:D2}"?.Trim(),
                    $"{Entity.RowNumber + 1:D2}"?.Trim(),
                };
                // With DocumentNumber "125" this gives "125 . 03 . 01"; without an order the empty
                // first part is filtered out, giving "03 . 01".
                return string.Join(" . ", JobOrderFullComponents.Where(component => component != null && component != ""));
            }
        }

        public string FullNameRequirements
        {
            get
            {
                // With an order, the text is the document number, the order date in the current
                // culture's short format, and the localized job number label with the number,
                // joined by " - ". Otherwise it falls back to the zero-based RowNumber.
                if(Entity.Order != null)
                {
                    var jobNumber = App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label");
                    string[] OrderFullComponents = {
                        Entity.Order.DocumentNumber?.Trim(),
                        Entity.Order.Date.ToShortDateString()?.Trim(),
                        $"{jobNumber}: " + Entity.JobNumber.ToString()?.Trim()
                    };
                    return string.Join(" - ", OrderFullComponents.Where(component => component != null && component != ""));
                }
                return Entity.RowNumber.ToString();
            }
        }

        
        /// <summary>
        /// Reference documento cliente + n. riga + data
        /// </summary>
        public string CustomerReferenceString
        {
            // Reference "ABC" with row 3 and a date gives "ABC / 3 - " followed by day, month and
            // year. The "/" in that format is replaced by the current culture's date separator,
            // and with a null reference and no row or date the result is null.
            get
            {
                var result = Entity.CustomerReference;
                if (Entity.CustomerReferenceRow != null)
                    result += " / " + Entity.CustomerReferenceRow.ToString();
                if (Entity.CustomerReferenceDate.HasValue)
                    result += string.Format(" - {0:dd/MM/yyyy}", Entity.CustomerReferenceDate);
                return result;
            }
        }

        /// <summary>
        /// Loads the product again to reach its Quality, then builds the text through
        /// QualityModel.FullNameOrders. The result is empty when the product or its quality is
        /// missing.
        /// </summary>
        public string QualityFullName
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Product product = context.Products.Include("Quality").Include("Quality").Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null && product.Quality != null)
                    {
                        return new QualityModel(product.Quality).FullNameOrders;
                    }
                    return "";
                }
            }
        }

        public string ProductFullName
        {
            get
            {
                if (Entity.Product != null)
                {
                    string[] ProductFullComponents = {
                        Entity.Product.Code?.Trim(),
                        Entity.Product.Description1?.Trim()
                    };
                    return string.Join(" - ", ProductFullComponents.Where(component => component != null && component != ""));
                }
                return string.Empty;
            }
        }

        public string ProductCustomerReference
        {
            get
            {
                // Queries only when MathExtensions.IsNullOrZero rejects neither ProductId nor
                // ProductionOrderId. The customer comes from Entity.Order, which must be loaded at
                // that point.
                if (!MathExtensions.IsNullOrZero(Entity.ProductId) && !MathExtensions.IsNullOrZero(Entity.ProductionOrderId))
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes the first live reference that this order's customer has for this
                        // product; with none, the empty string below is returned.
                        ProductCustomerReference productCustomerReference = context.ProductCustomerReferences
                            .Where(x => !x.IsDeleted && x.CustomerId == Entity.Order.CustomerId && x.ProductId == Entity.ProductId).FirstOrDefault();
                        if (productCustomerReference != null)
                        {
                            return productCustomerReference.Reference;
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// First live linked purchase row whose material product type equals _corrugatedSheet or
        /// _foldingCarton. It is not cached, so every read queries again, and the Include calls
        /// keep supplier, group, material and certification reachable after disposal.
        /// </summary>
        public PurchaseOrderRow PurchaseOrderRow
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.PurchaseOrderRows.Include("PurchaseOrder").Include("PurchaseOrder.Supplier").Include("Product").Include("Product.ProductGroup")
                        .Include("Product.ProductGroup.Material").Include("Certification")
                        .Where(x => (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton) &&  !x.IsDeleted && x.ProductionOrderRowId == Entity.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Wider than PurchaseOrderRow: it covers four material product types and returns every
        /// matching row.
        /// </summary>
        public List<PurchaseOrderRow> PurchaseOrderRows
        {
            get
            {
                // Filled once into _purchaseOrderRows; later reads return that same list without a
                // query, so database changes after the first read do not show through this
                // property.
                if (_purchaseOrderRows == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Entity Framework translates Contains on this local list into an IN
                        // condition in SQL.
                        var productTypes = new List<int>
                        {
                            ProductGroupProductTypes.CorrugatedSheet,
                            ProductGroupProductTypes.FoldingCarton,
                            ProductGroupProductTypes.PrintedFoldingCarton,
                            ProductGroupProductTypes.ProcessedFoldingCarton,
                        };
                        _purchaseOrderRows = context.PurchaseOrderRows.Include("PurchaseOrder").Include("PurchaseOrder.Supplier").Include("Product").Include("Product.ProductGroup")
                            .Include("Product.ProductGroup.Material").Include("Certification")
                            .Where(x => productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId) && !x.IsDeleted && x.ProductionOrderRowId == Entity.Id).ToList();
                    }
                }
                
                return _purchaseOrderRows;
            }
        }
        /// <summary>
        /// Uses the same product-type filter as PurchaseOrderRows, applied to product transaction
        /// rows linked to this production order row. The transaction's supplier is loaded, and the
        /// list is cached in _inboundProductTransactionRows after the first read.
        /// </summary>
        public List<ProductTransactionRow> RawMaterialInboundProductTransactionRows
        {
            get
            {
                if(_inboundProductTransactionRows == null)
                {
                    using(var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productTypes = new List<int>
                        {
                            ProductGroupProductTypes.CorrugatedSheet,
                            ProductGroupProductTypes.FoldingCarton,
                            ProductGroupProductTypes.PrintedFoldingCarton,
                            ProductGroupProductTypes.ProcessedFoldingCarton,
                        };
                        _inboundProductTransactionRows = context.ProductTransactionRows.Include("ProductTransaction").Include("ProductTransaction.Supplier")
                            .Include("Product").Include("Product.ProductGroup")
                            .Include("Product.ProductGroup.Material").Include("Certification")
                            .Where(x => productTypes.Contains(x.Product.ProductGroup.Material.ProductTypeId) && 
                                !x.IsDeleted &&
                                x.ProductionOrderRowId == Entity.Id).ToList();
                    }
                    
                }
                
                return _inboundProductTransactionRows;
            }
        }

        public ObservableCollection<ProductTransactionRow> InboundProductTransactionRows
        {
            // Delegates to PurchaseOrderRowModel for the transactions of the single
            // PurchaseOrderRow. It returns null, not an empty collection, when there is no such
            // row, and each read of PurchaseOrderRow runs its own query.
            get
            {

                if (PurchaseOrderRow != null)
                {
                    var model = new PurchaseOrderRowModel(PurchaseOrderRow);
                    return model.ProductTransactionRows;
                }
                return null;
            }
        }

        /// <summary>
        /// Rows of transactions whose type carries the inbound treatment id and that name a
        /// customer, wrapped as models and cached after the first read.
        /// </summary>
        public List<DynaInboundProductTransactionRowModel> InboundProductTransactionRowsByCustomer
        {
            get
            {
                if (_inboundProductTransactionRowsByCustomer == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList comes before Select so the filter runs in SQL and each
                        // DynaInboundProductTransactionRowModel is built in memory. Entity
                        // Framework cannot translate a constructor call with arguments into SQL.
                        _inboundProductTransactionRowsByCustomer = context.ProductTransactionRows.Include(x => x.ProductTransaction.TransactionType)
                        .Include(x => x.ProductTransaction.Customer)
                        .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                        x.ProductTransaction.CustomerId != null &&
                         x.ProductionOrderRowId == Entity.Id &&
                         !x.IsDeleted).ToList()
                        .Select(x => new DynaInboundProductTransactionRowModel(x)).ToList();
                    }
                }

                return _inboundProductTransactionRowsByCustomer;
            }
        }

        /// <summary>
        /// Same filter as PurchaseOrderRow, without Certification. It returns null without querying
        /// when Entity.Product is not set.
        /// </summary>
        public PurchaseOrderRow ProductSupplierPurchaseOrderRow
        {
            get
            {
                if (Entity.Product != null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return context.PurchaseOrderRows.Include("PurchaseOrder").Include("PurchaseOrder.Supplier").Include("Product.ProductGroup")
                            .Include("Product.ProductGroup.Material")
                            .Where(x => (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton) &&  !x.IsDeleted && x.ProductionOrderRowId == Entity.Id).FirstOrDefault();
                    }
                }
                return null;
            }
        }

        public string ProductSupplierReference
        {
            // Returns an empty string when no row is found, but null when the found row has no
            // loaded PurchaseOrder or Supplier. Each read of ProductSupplierPurchaseOrderRow runs
            // a query, so two run here.
            get
            {
                if (ProductSupplierPurchaseOrderRow != null)
                {
                    return ProductSupplierPurchaseOrderRow.PurchaseOrder?.Supplier?.Name1;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Holds requirements of every production order row in the same order and job, not just
        /// this row, and is cached after the first read.
        /// </summary>
        public ObservableCollection<Requirement> JobRequirements
        {
            get 
            {
                if (_jobRequirements == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off and AsNoTracking, navigations that are not
                        // included stay null on the returned entities instead of reaching back to
                        // a disposed context.
                        context.Configuration.LazyLoadingEnabled = false;
                        // The ObservableCollection constructor enumerates the query inside the
                        // using block, so the data is read before the context is disposed.
                        _jobRequirements = new ObservableCollection<Requirement>(context.Requirements.AsNoTracking()
                            .Where(requirement => requirement.ProductionOrderRow.JobNumber == Entity.JobNumber &&
                            requirement.ProductionOrderRow.ProductionOrderId == Entity.ProductionOrderId));
                    }
                }
                return _jobRequirements;
            }
        }

        /// <summary>
        /// Job-wide like JobRequirements. Only PurchaseOrder is included, so other navigations on
        /// these rows are not loaded.
        /// </summary>
        public ObservableCollection<PurchaseOrderRow> JobPurchaseOrderRows
        {
            get
            {
                if (_jobPurchaseOrderRows == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        _jobPurchaseOrderRows = new ObservableCollection<PurchaseOrderRow>(context.PurchaseOrderRows.Include("PurchaseOrder")
                            .Where(purchaseOrderRow => purchaseOrderRow.ProductionOrderRow.ProductionOrderId == Entity.ProductionOrderId &&
                            purchaseOrderRow.ProductionOrderRow.JobNumber == Entity.JobNumber).AsNoTracking());
                    }
                }
                return _jobPurchaseOrderRows;
            }
        }

        /// <summary>
        /// Job-wide reservation rows with Reservation and the product, group and material chain
        /// loaded, cached after the first read.
        /// </summary>
        public ObservableCollection<ReservationRow> JobReservationRows
        {
            get
            {
                if (_jobReservationRows == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        _jobReservationRows = new ObservableCollection<ReservationRow>(context.ReservationRows.Include("Reservation")
                            .Include("Product").Include("Product.ProductGroup").Include("Product.ProductGroup.Material")
                            .Where(jobReservationRow => jobReservationRow.ProductionOrderRow.ProductionOrderId == Entity.ProductionOrderId &&
                            jobReservationRow.ProductionOrderRow.JobNumber == Entity.JobNumber).AsNoTracking());
                    }
                }
                return _jobReservationRows;
            }
        }

        /// <summary>
        /// Job-wide transaction rows with no Include, so their navigation properties are not
        /// loaded. Cached after the first read.
        /// </summary>
        public ObservableCollection<ProductTransactionRow> JobProductTransactionRows
        {
            get
            {
                if (_jobProductTransactionRows == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        _jobProductTransactionRows = new ObservableCollection<ProductTransactionRow>(context.ProductTransactionRows
                            .Where(jobProductTransactionRow => jobProductTransactionRow.ProductionOrderRow.ProductionOrderId == Entity.ProductionOrderId
                            && jobProductTransactionRow.ProductionOrderRow.JobNumber == Entity.JobNumber).AsNoTracking());
                    }
                }
                return _jobProductTransactionRows;
            }
        }

        public decimal? RequirementQuantity
        {
            get
            {
                // Computed once and then cached. While QualityId is null, the getter returns null
                // and checks again on every read.
                if (!_requirementQuantity.HasValue)
                {
                    if(Entity.QualityId != null)
                    {
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {

                            // productionOrderRow may be null if no live row matches. Nothing is
                            // computed then.
                            var productionOrderRow = context.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.ProductionOrderId && x.JobNumber == Entity.JobNumber && !x.IsDeleted).FirstOrDefault();
                            // Returning here leaves the cache empty, so a later read tries the
                            // lookup again.
                            if (productionOrderRow == null)
                                return _requirementQuantity;
                            // The BOM is chosen from the product of the first live row of the job,
                            // which need not be this row's product. It may be null when that
                            // product has no live BOM, and it is passed on as it is.
                            var bom = context.Boms.Include("BomDetail").Include("BomComponents").Include("BomComponents.BomRouting").Include("BomComponents.BomRouting.Machine")
                                .Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).FirstOrDefault();
                            var productionOrder = context.Orders.Include("ProductionOrderRows")
                                .Where(x => x.Id == Entity.ProductionOrderId).FirstOrDefault();
                            if (productionOrder == null)
                                return _requirementQuantity;
                            // Sums Quantity over the live rows of the whole job, for example rows
                            // of 100 and 250 send 350. The order's customer id is passed along
                            // with it.
                            _requirementQuantity = BomComponentModel.IterateBomComponentsAndGetQuantities(context, bom, productionOrder
                                .ProductionOrderRows.Where(x => x.JobNumber == base.Entity.JobNumber && !x.IsDeleted)
                                .Sum(x => x.Quantity), false, null, productionOrder.CustomerId);
                        }
                    }
                }

                return _requirementQuantity;
            }
        }

        public decimal ProductionQuantity
        {
            get
            {
                return Entity.ProductionQuantity;
            }

            set
            {
                Entity.ProductionQuantity = value;
                // This sets the entity field only; the cached _requirementQuantity behind the
                // RequirementQuantity property is left as it is.
                Entity.RequirementQuantity = Entity.ProductionQuantity;

                // Runs after both quantities are assigned, so each delivery update sees the new
                // values on Entity.
                foreach (var delivery in Entity.Deliveries)
                {
                    UpdateTransferDeliveryQuantity(delivery);
                }

                NotifyPropertyChanged("ProductionQuantity");
            }
        }

        public int? Output
        {
            get
            {
                if (!_output.HasValue)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Machines whose CuttingModeId equals this configured id are not counted
                        // as cutting machines below.
                        var notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                        // Prefers a cutting routing of this row with NumberOut above 1. For
                        // example, routings with NumberOut 1 and 4 give 4.
                        var cuttedRouting = context.ProductionOrderRowRoutings.Where(x =>
                            x.Machine.CuttingModeId != notCutting && x.ProductionOrderRowId == Entity.Id && x.NumberOut > 1).FirstOrDefault();
                        if (cuttedRouting != null)
                        {
                            _output = cuttedRouting.NumberOut;
                            return _output;
                        }
                        // Otherwise any cutting routing's NumberOut is taken, so a single routing
                        // with NumberOut 1 gives 1.
                        _output = context.ProductionOrderRowRoutings.Where(x =>
                            x.Machine.CuttingModeId != notCutting && x.ProductionOrderRowId == Entity.Id).FirstOrDefault()?.NumberOut;

                        if (_output == null)
                        {
                            // -1 marks that no cutting routing exists. It fills the cache so later
                            // reads skip both queries, and OutputCase turns it into null.
                            _output = -1;
                        }

                    }
                }
                
                return _output;
            }
        }

        public int? TotalOutput
        {
            get
            {
                // Sum over int? skips nulls, but each -1 from a row without a cutting routing
                // counts. For example, outputs 4, 2 and -1 give 5; each row model caches its own
                // Output.
                return OrderModel.ProductionOrderRowModels.Sum(x => x.Output);
            }
        }

        /// <summary>
        /// The row's output as the cases order export shows it: blank when no cutting routing
        /// gives one.
        /// </summary>
        public int? OutputCase => Output > 0 ? Output : null;
    }
}
