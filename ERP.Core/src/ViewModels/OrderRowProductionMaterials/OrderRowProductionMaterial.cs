/*
 * Collects, for one product used by a production order row or a sales order row, the documents
 * that reserved, ordered or moved that product, and exposes totals, a stock figure and commands
 * that open the stock or product screens. The constructor stores the ids and at once calls
 * BuildOrderRowProductionMaterialDocuments, which merges reservation rows, purchase order rows and
 * product transaction rows into one list sorted by document date. The Total properties and Stock
 * then read that list, and Stock adds the current stock from ProductTransactionHelpers, scoped to
 * the production order row or to the sales row's delivery. Each query written in this class opens
 * its own ErpDatabaseContainer on the selected connection string, except GetStock, which uses the
 * context its caller passes in.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.ComboBoxItems;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels.OrderRowProductionMaterials
{
    public class OrderRowProductionMaterial
    {
        /// <summary>
        /// Backing list for OrderRowProductionMaterialDocuments; it stays null until the getter
        /// first reads it or the setter assigns it.
        /// </summary>
        private List<OrderRowProductionMaterialDocument> _orderRowProductionMaterialDocuments;

        public int ProductId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int? SalesOrderRowId { get; set; }

        /// <summary>
        /// IsNullOrZero treats both null and 0 as missing, so an id of 0 counts as no production
        /// order row; HasSalesOrderRow follows the same rule.
        /// </summary>
        public bool HasProductionOrderRow => !ProductionOrderRowId.IsNullOrZero();
        public bool HasSalesOrderRow => !SalesOrderRowId.IsNullOrZero();

        /// <summary>
        /// Each read opens a new context and runs a fresh query, so Stock, CanOpenProduct and
        /// OpenProduct hit the database every time they touch Product. The product group with its
        /// material and the product category are eagerly loaded because the entity is returned
        /// after its context is disposed. First throws when no product has ProductId.
        /// </summary>
        public ERP.Database.Product Product
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Products.Where(x => x.Id == ProductId).Include(x => x.ProductGroup.Material).Include(x => x.ProductCategory).First();
                }
            }
        }

        /// <summary>
        /// Returns null when the product's material has the product type configured as Descriptive,
        /// 0 when any closed document still carries a reservation, and otherwise the open
        /// reservation balance plus the current stock tied to this order row. For example,
        /// reservations of 50 in total, unloads of 20 and a current stock of 10 give 40.
        /// </summary>
        public decimal? Stock /// "Εγκλωβισμένο" στοκ - αφαιρώντας το φορτώθηκε από το στοκ
        {
            get

            {
                // The type id is fetched through AppSettings.GetValue on every read, and Product
                // is queried before any other step.
                if(Product.ProductGroup.Material.ProductTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive"))
                {
                    return null;
                }
                else
                {
                    // A closed document with a positive reservation sets the whole result to 0,
                    // whatever the current stock is.
                    if(OrderRowProductionMaterialDocuments.Any(x => x.IsClosed && x.Reserved > 0))
                    {
                        return 0;
                    }

                    // The balance is computed only when at least one document has a positive
                    // reservation, and it subtracts the Unload of every document in the list, not
                    // only of reservation rows. With reservations 30 and 20 and unloads 5 and 15
                    // the balance is 50 − 20 = 30; with no positive reservation it is 0.
                    var reservedQuantity = OrderRowProductionMaterialDocuments.Any(x => x.Reserved > 0) ? OrderRowProductionMaterialDocuments.Sum(x => x.Reserved) - OrderRowProductionMaterialDocuments.Sum(x => x.Unload) : 0;

                    // A production order row takes precedence: when both ids are set, the sales
                    // order row is never consulted and the stock is scoped to
                    // ProductionOrderRowId.
                    if (HasProductionOrderRow)
                        return reservedQuantity + ProductTransactionHelpers.GetProductCurrentStock(ProductId, null, (List<int>)null, null, null, ProductionOrderRowId);
                    else if (HasSalesOrderRow)
                    {
                        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Takes the first delivery linked to the sales order row;
                            // DefaultIfEmpty(0) makes the result 0 when there is none, which is
                            // the value tested next.
                            var deliveryId = dbContext.Deliveries.Where(x => x.SalesOrderRowId != null && x.SalesOrderRowId == SalesOrderRowId).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
                            // Without a delivery, control falls through to the final return of 0,
                            // so an undelivered sales row reports zero rather than its reservation
                            // balance.
                            if (deliveryId != 0)
                                return reservedQuantity + ProductTransactionHelpers.GetProductCurrentStock(ProductId, null, (List<int>)null, null, null, null, deliveryId);
                        }
                    }
                }
            
                // Also reached when neither id is set.
                return 0;
            }

        }
        /// <summary>
        /// The getter creates the list on first read, so it never returns null; assigning null
        /// through the setter is undone by the next read, which creates an empty list.
        /// </summary>
        public List<OrderRowProductionMaterialDocument> OrderRowProductionMaterialDocuments
        {
            get 
            {
                if(_orderRowProductionMaterialDocuments == null)
                {
                    _orderRowProductionMaterialDocuments = new List<OrderRowProductionMaterialDocument>();
                }
                return _orderRowProductionMaterialDocuments;
            }
            set { _orderRowProductionMaterialDocuments = value; }
        }
        /// <summary>
        /// These totals are plain sums over the current list, recomputed on every read; with no
        /// documents each is 0.
        /// </summary>
        public decimal TotalReserved => OrderRowProductionMaterialDocuments.Sum(x => x.Reserved);
        public decimal TotalOrdered => OrderRowProductionMaterialDocuments.Sum(x => x.Ordered);
        public decimal TotalLoad => OrderRowProductionMaterialDocuments.Sum(x => x.Load);
        public decimal TotalUnload => OrderRowProductionMaterialDocuments.Sum(x => x.Unload);


        /// <summary>
        /// Created on first access and reused afterwards, so every binding receives the same
        /// command instance; OpenProductCommand below works the same way.
        /// </summary>
        private DelegateCommand _openStockCommand;
        public DelegateCommand OpenStockCommand
        {
            get
            {
                if (_openStockCommand == null)
                {
                    _openStockCommand = new DelegateCommand(param => OpenStock());
                }
                return _openStockCommand;
            }
        }

        private DelegateCommand _openProductCommand;
        /// <summary>
        /// Its can-execute predicate calls CanOpenProduct, which queries the product each time the
        /// command is re-evaluated.
        /// </summary>
        public DelegateCommand OpenProductCommand
        {
            get
            {
                if (_openProductCommand == null)
                {
                    _openProductCommand = new DelegateCommand(param => OpenProduct(), param => CanOpenProduct());
                }
                return _openProductCommand;
            }
        }

        /// <summary>
        /// The ids must be assigned before the build call, because HasProductionOrderRow and
        /// HasSalesOrderRow, which the loaders check, read them.
        /// </summary>
        public OrderRowProductionMaterial(int productId, int? productionOrderRowId, int? salesOrderRowId)
        {
            ProductId = productId;
            ProductionOrderRowId = productionOrderRowId;
            SalesOrderRowId = salesOrderRowId;

            BuildOrderRowProductionMaterialDocuments();
        }

        /// <summary>
        /// Appends reservation rows, purchase order rows and transaction documents, then replaces
        /// the list with a copy sorted by DocumentDate. OrderBy is stable, so documents sharing a
        /// date keep this order: reservations, then purchases, then transactions. The list is not
        /// cleared first, so a second call appends a second copy of every document.
        /// </summary>
        public void BuildOrderRowProductionMaterialDocuments()
        {
            OrderRowProductionMaterialDocuments.AddRange(_getReservationRows());
            OrderRowProductionMaterialDocuments.AddRange(_getPurchaseOrders());
            OrderRowProductionMaterialDocuments.AddRange(_getProductTransactions());
            OrderRowProductionMaterialDocuments = OrderRowProductionMaterialDocuments.OrderBy(x => x.DocumentDate).ToList();
        }

        /// <summary>
        /// Purchase order rows are looked up only for a production order row; otherwise an empty
        /// list is returned. Deleted rows are skipped, supplier and deposit are included, and the
        /// query is materialised with ToList before the projection, because Entity Framework cannot
        /// translate the document constructor into SQL. A fixed resource label names the document
        /// type and the supplier's code and name fill the party columns.
        /// </summary>
        private List<OrderRowProductionMaterialDocument> _getPurchaseOrders()
        {
            if(HasProductionOrderRow)
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.PurchaseOrderRows.Where(x => x.ProductId == ProductId && x.ProductionOrderRowId == ProductionOrderRowId.Value && !x.IsDeleted)
                        .Include(x => x.PurchaseOrder.Supplier).Include(x => x.PurchaseOrder.Deposit).ToList()
                        .Select(x => new OrderRowProductionMaterialDocument(x.PurchaseOrderId, Properties.Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label, 
                                                                            x.PurchaseOrder.DocumentNumber, x.PurchaseOrder.DocumentDate, x.PurchaseOrder.Supplier.Code, x.PurchaseOrder.Supplier.Name1,
                                                                            x.PurchaseOrder.DepositId, x.IsClosed, x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity, 
                                                                            x.InvoiceMeasureUnitId, x.InvoiceQuantity))
                        .OrderBy(x => x.DocumentDate)
                        .ToList();
                }
            }
            else
            {
                return new List<OrderRowProductionMaterialDocument>();
            }
        }

        /// <summary>
        /// Turns product transaction rows tied to this order row into documents in up to three
        /// ways: plain rows found by production order row or by the sales row's delivery,
        /// pallet-linked customer rows when only a production row is set, and the production rows
        /// behind sold pallets when only a sales row is set. All these queries share the one
        /// context opened here.
        /// </summary>
        private List<OrderRowProductionMaterialDocument> _getProductTransactions()
        {
            var productTransactionRows = new List<ProductTransactionRow>();
            var orderRowProductionMaterialDocuments = new List<OrderRowProductionMaterialDocument>();
            // Setting id of the customer account type, used only by the pallet query below to keep
            // rows whose transaction type has that account type.
            var accountTypeIdCustomer = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                //Παραστατικά παραγωγής
                if (HasProductionOrderRow)
                {
                    // Deleted rows are always left out, and unless App.IsF1 is true so are rows
                    // whose transaction type is DivisionHelper.DivisionTransactionTypeId. Every
                    // navigation the document constructor reads is included, so the projection
                    // below finds it already loaded.
                    var productTransactionRowsWithOrderRows = dbContext.ProductTransactionRows.Where(x => x.ProductId == ProductId &&
                                                                                  x.ProductionOrderRowId == ProductionOrderRowId.Value &&
                                                                                  !x.IsDeleted &&
                                                                                  (App.IsF1 ? true : x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId))
                                                .Include(x => x.ProductTransaction.Supplier)
                                                .Include(x => x.ProductTransaction.Customer)
                                                .Include(x => x.ProductTransaction.Machine)
                                                .Include(x => x.ProductTransaction.HolderDeposit)
                                                .Include(x => x.ProductTransaction.Deposit)
                                                .Include(x => x.ProductTransaction.TransactionType).ToList();

                    productTransactionRows.AddRange(productTransactionRowsWithOrderRows);
                }
                //Παραστατικές πωλήσεων
                if (HasSalesOrderRow)
                {
                    // Sales rows are matched through the delivery's SalesOrderRowId, so a
                    // transaction row counts only when it belongs to a delivery of this sales
                    // order row.
                    var productTransactionRowsDeliver = dbContext.ProductTransactionRows.Where(x => x.ProductId == ProductId &&
                                                                                  x.Delivery.SalesOrderRowId == SalesOrderRowId.Value &&
                                                                                  !x.IsDeleted &&
                                                                                  (App.IsF1 ? true : x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId))
                                                .Include(x => x.ProductTransaction.Supplier)
                                                .Include(x => x.ProductTransaction.Customer)
                                                .Include(x => x.ProductTransaction.Machine)
                                                .Include(x => x.ProductTransaction.HolderDeposit)
                                                .Include(x => x.ProductTransaction.Deposit)
                                                .Include(x => x.ProductTransaction.TransactionType).ToList();

                    productTransactionRows.AddRange(productTransactionRowsDeliver);
                }

                // A row can match both queries when both ids are set, so the ids are de-duplicated
                // here and each row yields one plain document in the loop further down.
                var transactionRowIds = productTransactionRows.Select(x => x.Id).Distinct().ToList();

                // The pallet lookup runs only when a production row is set and no sales row is.
                if (HasProductionOrderRow && !HasSalesOrderRow)
                {
                    // Non-deleted pallets of this production order row; the id list is sent into
                    // the next query, where Contains becomes an SQL IN list.
                    var palletIds = dbContext.Pallets.Where(x => x.ProductionOrderRowId == ProductionOrderRowId.Value && !x.IsDeleted).Select(x => x.Id).ToList();
                    var productTransactionRowsByPalletIds = new List<ProductTransactionRow>();

                    // Keeps rows of this product whose transaction type has the customer account
                    // type and that have at least one non-deleted link to those pallets.
                    productTransactionRowsByPalletIds.AddRange(dbContext.ProductTransactionRows.Where(x => x.ProductId == ProductId &&
                                                                                                          x.ProductTransaction.TransactionType.AccountTypeId == accountTypeIdCustomer &&
                                                                                                          x.ProductTransactionRowPallets.Any(y => palletIds.Contains(y.PalletId) && !y.IsDeleted))
                                                                                      .Include(x => x.ProductTransactionRowPallets)
                                                                                      .Include(x => x.ProductTransactionRowPallets.Select(y => y.ProductTransactionRow))
                                                                                      .Include(x => x.ProductTransaction.Supplier)
                                                                                      .Include(x => x.ProductTransaction.Customer)
                                                                                      .Include(x => x.ProductTransaction.Machine)
                                                                                      .Include(x => x.ProductTransaction.HolderDeposit)
                                                                                      .Include(x => x.ProductTransaction.Deposit)
                                                                                      .Include(x => x.ProductTransaction.TransactionType).ToList());

                    foreach (var productTransactionRow in productTransactionRowsByPalletIds)
                    {
                        // Only non-deleted links to this production row's pallets count: a row
                        // linked to pallets A with 12 and B with 8 of this row and C with 5 of
                        // another row gets 20.
                        decimal quantity = productTransactionRow.ProductTransactionRowPallets.Where(x => palletIds.Contains(x.PalletId) && !x.IsDeleted).Sum(x => x.Quantity);

                        // Inbound-treatment rows pass the pallet quantity in the first of the two
                        // trailing quantity arguments, every other treatment in the second; both
                        // pass true as the last argument, unlike plain rows.
                        if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                        {
                            // The party code and name fall back from supplier to holder deposit to
                            // customer to machine, and to an empty string when none of them is
                            // set.
                            orderRowProductionMaterialDocuments.Add(productTransactionRowsByPalletIds.Where(x => x.Id == productTransactionRow.Id)
                                                                                             .Select(x => new OrderRowProductionMaterialDocument(x.ProductTransactionId, x.ProductTransaction.TransactionType.Description,
                                                                                                                                         x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate,
                                                                                                                                         x.ProductTransaction.Supplier?.Code ?? x.ProductTransaction.HolderDeposit?.Code
                                                                                                                                         ?? x.ProductTransaction.Customer?.Code ?? x.ProductTransaction.Machine?.Code
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.Supplier?.Name1 ?? x.ProductTransaction.HolderDeposit?.Description
                                                                                                                                         ?? x.ProductTransaction.Customer?.Name1 ?? x.ProductTransaction.Machine?.Description
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.DepositId, x.IsClosed,
                                                                                                                                         x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity,
                                                                                                                                         x.InvoiceMeasureUnitId, x.InvoiceQuantity, quantity, null,
                                                                                                                                         true))
                                                                                             .FirstOrDefault());
                        }
                        else
                        {
                            // Same projection as the inbound branch, with the quantity moved to
                            // the second trailing slot.
                            orderRowProductionMaterialDocuments.Add(productTransactionRowsByPalletIds.Where(x => x.Id == productTransactionRow.Id)
                                                                                             .Select(x => new OrderRowProductionMaterialDocument(x.ProductTransactionId, x.ProductTransaction.TransactionType.Description,
                                                                                                                                         x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate,
                                                                                                                                         x.ProductTransaction.Supplier?.Code ?? x.ProductTransaction.HolderDeposit?.Code
                                                                                                                                         ?? x.ProductTransaction.Customer?.Code ?? x.ProductTransaction.Machine?.Code
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.Supplier?.Name1 ?? x.ProductTransaction.HolderDeposit?.Description
                                                                                                                                         ?? x.ProductTransaction.Customer?.Name1 ?? x.ProductTransaction.Machine?.Description
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.DepositId, x.IsClosed,
                                                                                                                                         x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity,
                                                                                                                                         x.InvoiceMeasureUnitId, x.InvoiceQuantity, null, quantity, true))
                                                                                             .FirstOrDefault());
                        }
                    }
                }

                //Παραστατικές χωρις παλέτα η όπου το είδος δεν χειρίζεται παλέτες
                foreach(var productTransactionRowId in transactionRowIds)
                {
                    // transactionRowIds comes from productTransactionRows, so the Where always
                    // finds the row and FirstOrDefault never adds null here. Plain documents pass
                    // null for both pallet quantities and false as the last argument.
                    orderRowProductionMaterialDocuments.Add(productTransactionRows.Where(x => x.Id == productTransactionRowId)
                                                                                  .Select(x => new OrderRowProductionMaterialDocument(x.ProductTransactionId, x.ProductTransaction.TransactionType.Description,
                                                                                                                                         x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate,
                                                                                                                                         x.ProductTransaction.Supplier?.Code ?? x.ProductTransaction.HolderDeposit?.Code
                                                                                                                                         ?? x.ProductTransaction.Customer?.Code ?? x.ProductTransaction.Machine?.Code
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.Supplier?.Name1 ?? x.ProductTransaction.HolderDeposit?.Description
                                                                                                                                         ?? x.ProductTransaction.Customer?.Name1 ?? x.ProductTransaction.Machine?.Description
                                                                                                                                         ?? string.Empty,
                                                                                                                                         x.ProductTransaction.DepositId, x.IsClosed,
                                                                                                                                         x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity,
                                                                                                                                         x.InvoiceMeasureUnitId, x.InvoiceQuantity, null, null, false))
                                                                                                                                         .FirstOrDefault());
                    // Only for a sales-only material: the pallets of each plain row are traced
                    // back to the production movements behind them.
                    if (HasSalesOrderRow && !HasProductionOrderRow)
                    {
                        //Παλέτα στις έτοιμες που παγίδευτηκαν στην πώληση
                        var salesOrderPalletIds = dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == productTransactionRowId && !x.IsDeleted).AsNoTracking().Select(x => x.Pallet).ToList();
                        var rowsQuantities = new Dictionary<int, decimal>();

                        foreach (var palletSalesOrder in salesOrderPalletIds)
                        {
                            // Ανεβάζουμε στο πρώτο pallet των παραγωγικών
                            var root_pallet = PalletModel.GetFirstAncestor(palletSalesOrder.Id, dbContext).Id;
                            // palletId ends up as the root_pallet id in either branch of the
                            // conditional.
                            var palletId = palletSalesOrder.Id == root_pallet ? palletSalesOrder.Id : root_pallet;
                            // A sold pallet whose root pallet has no production movement for this
                            // product is skipped.
                            var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.ProductId == ProductId &&
                                                                    x.ProductionOrderRowId != null && x.ProductTransactionRowPallets.Any(y => y.PalletId == palletId && !y.IsDeleted))
                                                                    .Include(x => x.ProductTransactionRowPallets)
                                                                    .Include(x => x.ProductTransactionRowPallets.Select(y => y.ProductTransactionRow))
                                                                    .Include(x => x.ProductTransaction.Supplier)
                                                                    .Include(x => x.ProductTransaction.Customer)
                                                                    .Include(x => x.ProductTransaction.Machine)
                                                                    .Include(x => x.ProductTransaction.HolderDeposit)
                                                                    .Include(x => x.ProductTransaction.Deposit)
                                                                    .Include(x => x.ProductTransaction.TransactionType).FirstOrDefault();
                            if (productTransactionRow == null)
                                continue;
                            // When several production rows match, FirstOrDefault takes one with no
                            // ordering applied. Quantities of sold pallets that lead to the same
                            // production row are summed, using each sold pallet's own Quantity:
                            // sold pallets of 10 and 5 whose root pallets map to row 7 give
                            // rowsQuantities[7] = 15 and a single document.
                            if (rowsQuantities.ContainsKey(productTransactionRow.Id))
                            {
                                rowsQuantities[productTransactionRow.Id] += palletSalesOrder.Quantity;
                            }
                            else
                            {
                                rowsQuantities.Add(productTransactionRow.Id, palletSalesOrder.Quantity);
                            }
                        }
                        // Reloads the collected production rows by id with every navigation the
                        // constructor needs; with no keys the query returns nothing and no
                        // document is added.
                        var relevantPalletProductionRows = new List<ProductTransactionRow>();
                        relevantPalletProductionRows.AddRange(dbContext.ProductTransactionRows.Where(x => rowsQuantities.Keys.Contains(x.Id))
                                                                            .Include(x => x.ProductTransactionRowPallets)
                                                                            .Include(x => x.ProductTransactionRowPallets.Select(y => y.ProductTransactionRow))
                                                                            .Include(x => x.ProductTransaction.Supplier)
                                                                            .Include(x => x.ProductTransaction.Customer)
                                                                            .Include(x => x.ProductTransaction.Machine)
                                                                            .Include(x => x.ProductTransaction.HolderDeposit)
                                                                            .Include(x => x.ProductTransaction.Deposit)
                                                                            .Include(x => x.ProductTransaction.TransactionType).ToList());
                        foreach (var palletProductionRow in relevantPalletProductionRows)
                        {
                            // The rows were fetched by the dictionary's keys, so this lookup
                            // always finds its entry.
                            decimal quantity = rowsQuantities[palletProductionRow.Id];

                            // These documents carry the summed sold quantity in the first trailing
                            // quantity slot and true as the last argument, like inbound pallet
                            // documents.
                            orderRowProductionMaterialDocuments.Add(relevantPalletProductionRows.Where(x => x.Id == palletProductionRow.Id)
                                                                                   .Select(x => new OrderRowProductionMaterialDocument(x.ProductTransactionId, x.ProductTransaction.TransactionType.Description,
                                                                                                                               x.ProductTransaction.DocumentNumber, x.ProductTransaction.DocumentDate,
                                                                                                                               x.ProductTransaction.Supplier?.Code ?? x.ProductTransaction.HolderDeposit?.Code
                                                                                                                               ?? x.ProductTransaction.Customer?.Code ?? x.ProductTransaction.Machine?.Code
                                                                                                                               ?? string.Empty,
                                                                                                                               x.ProductTransaction.Supplier?.Name1 ?? x.ProductTransaction.HolderDeposit?.Description
                                                                                                                               ?? x.ProductTransaction.Customer?.Name1 ?? x.ProductTransaction.Machine?.Description
                                                                                                                               ?? string.Empty,
                                                                                                                               x.ProductTransaction.DepositId, x.IsClosed,
                                                                                                                               x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity,
                                                                                                                               x.InvoiceMeasureUnitId, x.InvoiceQuantity, quantity, null, true))
                                                                                                                               .FirstOrDefault());
                        }
                    }
                }
               
            }

            // Sorted by date here; BuildOrderRowProductionMaterialDocuments sorts the merged list
            // again.
            return orderRowProductionMaterialDocuments.OrderBy(x => x.DocumentDate).ToList();
        }

        /// <summary>
        /// Reservation rows, like purchase orders, are looked up only for a production order row. A
        /// null ReservationId becomes 0 and a null reservation date becomes the default DateTime,
        /// which sorts such rows before every dated document. Party code and name are empty
        /// strings, the deposit is null and so are the last four arguments.
        /// </summary>
        private List<OrderRowProductionMaterialDocument> _getReservationRows()
        {
            if (HasProductionOrderRow)
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ReservationRows.Where(x => x.ProductId == ProductId && x.ProductionOrderRowId == ProductionOrderRowId.Value && !x.IsDeleted)
                        .Include(x => x.Reservation).ToList()
                        .Select(x => new OrderRowProductionMaterialDocument(x.ReservationId.GetValueOrDefault(), Properties.Resources.Entities_ReservationRow_Properties_Reservation_Label, 
                                                                            x.Reservation.DocumentNumber, x.Reservation.DocumentDate.GetValueOrDefault(), string.Empty, string.Empty,
                                                                            null, x.IsClosed, x.MainMeasureUnitId, x.MainQuantity, x.AlternativeMeasureUnitId, x.AlternativeQuantity, 
                                                                            null, null, null, null))
                        .OrderBy(x => x.DocumentDate)
                        .ToList();
                }
            }
            else
            {
                return new List<OrderRowProductionMaterialDocument>();
            }
        }

        /// <summary>
        /// Computes loaded minus unloaded quantity of this product in one deposit, using the
        /// caller's context. A row counts when it is on productionOrderRowId directly, or when its
        /// delivery's sales order is locked and that order has a production order row with the same
        /// row number and the id productionOrderRowId. Rows must also sit in depositId as holder or
        /// main deposit, and their transaction type must not carry the not-managed id. Loaded 100
        /// and unloaded 30 give 70.
        /// </summary>
        public decimal GetStock(int depositId, int? productionOrderRowId, int? salesOrderRowId, ErpDatabaseContainer dbContext)
        {
            var productGroupProductType = ProductGroupProductTypes.FinishedGood;

            var ptRows = dbContext.ProductTransactionRows.Include("ProductTransaction")
                                                         .Include("ProductTransaction.TransactionType")
                                                         .Include("ProductTransaction.Deposit")
                                                         .Include("ProductTransaction.HolderDeposit")
                                                         .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted
                                                                    && x.ProductId == ProductId
                                                                    && (
                                                                        x.ProductionOrderRowId == productionOrderRowId
                                                                        ||
                                                                        ( x.DeliveryId != null &&
                                                                          x.Delivery.SalesOrderRow.Order.IsLocked &&
                                                                          x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == productionOrderRowId))));

            // Φιλτράρουμε βάσει αποθήκης
            ptRows = ptRows.Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == depositId)
                                || (x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == depositId));

            // Φιλτράρουμε παραστατικά παραγωγής
            ptRows = ptRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId);

            var productTransactions = new List<ProductTransactionRowModel>();

            // Enumerating ptRows runs the combined query once; each row is wrapped in
            // ProductTransactionRowModel, which loads its loaded and unloaded quantities for
            // depositId before the sums below.
            foreach (var ptRow in ptRows)
            {
                var productTransaction = new ProductTransactionRowModel(ptRow);
                productTransaction.LoadLoadedQuantity(true, true, null, depositId);
                productTransaction.LoadUnloadedQuantity(true, true, null, depositId);

                productTransactions.Add(productTransaction);
            }

            // With no matching rows both sums are 0 and the result is 0.
            var loadedQuantity = productTransactions.Sum(x => x.LoadedQuantity);
            var unloadedQuantity = productTransactions.Sum(x => x.UnloadedQuantity);

            return loadedQuantity - unloadedQuantity;
        }

        /// <summary>
        /// Opens the stock view for ProductId, with both other arguments null.
        /// </summary>
        public void OpenStock()
        {
            ProductStocksViewListViewModel.OpenViewWindow(ProductId, null, null);
        }

        /// <summary>
        /// Runs a query through Product on every call; a missing product throws from First rather
        /// than returning false.
        /// </summary>
        public bool CanOpenProduct()
        {
            return !Product.IsDeleted;
        }

        /// <summary>
        /// Finished goods open their bill of materials instead of the product: the first
        /// non-deleted BOM of ProductId, and nothing at all when there is none. Other products open
        /// the product edit window when ProductId is non-zero; the cast to int? lets IsNullOrZero
        /// apply to the plain int.
        /// </summary>
        public void OpenProduct()
        {
            if(Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var bom = dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == ProductId).FirstOrDefault();

                    if (bom != null)
                    {
                        BomsViewListViewModel.OpenEditWindow(bom.Id, bom.Type, null, null);
                    }
                }
            }
            else if (!((int?)ProductId).IsNullOrZero())
            {
                ProductsEditableListViewModel.OpenEditWindow(ProductId, null, null, true);
            }
        }
    }
}
