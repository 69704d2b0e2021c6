/*
 * Derives display and reporting values for a production order row: a cached production status,
 * pallet counts grouped by quantity with their text forms, quality and sheet information, notes,
 * dates, shipping address, paper weights, subcontractor supplier and customer. Most getters open a
 * short-lived ErpDatabaseContainer on the selected connection string for each read. CurrentNotes
 * and CustomerModel use the shared App.DatabaseContext instead. Several getters store their result
 * in a backing field, so later reads return it without querying again. The IsClosedQuickly and
 * ProductionDateReport setters update Entity, write the change to the database at once and then
 * raise NotifyPropertyChanged.
 */
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// The production states of a row as ProductionOrderStatus reports them.
        /// </summary>
        public enum RowSatus
        {
            /// <summary>
            /// The numeric values are the ints that ProductionOrderStatus returns, so renumbering
            /// them changes what callers of that property see.
            /// </summary>
            Completed = 0,
            Partial = 1,
            Pending = 2
        }

        /// <summary>
        /// Obtiene o establece el stato dell'ordine
        /// 0 - COMPLETO
        /// 1 - PARZIALE
        /// 2 - ANCORA_TUTTO
        /// </summary>
        public int ProductionOrderStatus
        {
            get
            {
                // The status is worked out once and kept in _productionOrderStatus. The checks run
                // in order and the first match wins. For example, with Quantity 1000 the threshold
                // is 900: produced 900 gives Completed (0) and produced 899 gives Partial (1).
                // With nothing produced, any arrival sheets or reserved quantity still give
                // Partial.
                if(_productionOrderStatus == null)
                {
                    //se la quantità è almeno il 90% di quanto richiesto, la mettiamo completa (0)
                    if(ProducedQuantityFromFunction >= Entity.Quantity * 0.9m)
                    {
                        _productionOrderStatus = (int)RowSatus.Completed;
                    }

                    //se ancora non abbiamo definito uno stato e c'è del produced ma non è il totale richiesto, mettiamo lo stato a parziale (1)
                    if(_productionOrderStatus == null && ProducedQuantityFromFunction > 0)
                    {
                        _productionOrderStatus = (int)RowSatus.Partial;
                    }

                    //se ancora non abbiamo definito uno status e ho qualcosa in arrivo o ho scorte assegnate, lo metto a parziale
                    if(_productionOrderStatus == null)
                    {
                        // This branch only runs when nothing has been produced, so incoming sheets
                        // or reserved stock alone are enough to mark the row partial.
                        if(ArrivalSheets > 0 || ReservationQuantity > 0)
                        {
                            _productionOrderStatus = (int)RowSatus.Partial;
                        }
                    }
                }
                // Pending is returned but never stored, so while no check matches the field stays
                // null and the checks run again on every read.
                return (int)(_productionOrderStatus ?? (int)RowSatus.Pending); //se è null mettiamo il 2 (ancora tutto)
            }
            // Assignments are ignored. The value comes only from the getter logic and its cached
            // field.
            set { }
        }

        /// <summary>
        /// ID ordine di acquisgto associato all'ordine di produzione con la priorità più alta
        /// </summary>
        public int HighestAlertPurchaseOrderId
        {
            get
            {
                return _highestAlertPurchaseOrderId;
            }
            set
            {
                _highestAlertPurchaseOrderId = value;
                // Listeners are notified by explicit name because this setter has no other side
                // effects.
                NotifyPropertyChanged(nameof(HighestAlertPurchaseOrderId));
            }
        }

        /// <summary>
        /// Ottiene i pallet associati alla riga ordinati per quantità e con conto del totale singolo e di quelli non ancora scaricati
        /// </summary>
        public Dictionary<int, object> ParsedPalletsPerQuantity
        {
            get
            {
                // The pallet summary is loaded once and cached. Later reads return the same
                // dictionary without opening a database context.
                if(_parsedPalletsPerQuantity == null)
                {
                    using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only non-deleted pallets of this row and of the row's own product are
                        // counted. ToList pulls the groups into memory, and sorting by the Key
                        // then runs there in ascending quantity order.
                        var palletsPerQuantity = databaseContext.Pallets
                            .Where(x => x.ProductionOrderRowId == Entity.Id
                                    && x.ProductId == Entity.ProductId
                                    && !x.IsDeleted)
                            .GroupBy(x => x.Quantity)
                            .ToList()
                            .OrderBy(x => x.Key);

                        _parsedPalletsPerQuantity = new Dictionary<int, object>();

                        foreach(var palletsPerPallet in palletsPerQuantity)
                        {
                            // For each quantity group, the total pallet count and the count of
                            // pallets not yet downloaded are taken. For example, pallets of 50, 50
                            // and 100 with one 50 downloaded give 50 → {Pallets 2, InStockPallets
                            // 1} and 100 → {Pallets 1, InStockPallets 1}.
                            int totalCount = palletsPerPallet.ToList().Count;
                            int notDownloadedCount = palletsPerPallet.ToList().Where(x => !x.HasBeenDownloaded).ToList().Count;

                            // The value is an anonymous object, which is why
                            // ParsedPalletsPerQuantityString has to read its members by
                            // reflection.
                            _parsedPalletsPerQuantity.Add(Convert.ToInt32(palletsPerPallet.Key), new { Pallets = totalCount, InStockPallets = notDownloadedCount });
                        }
                    }
                }

                return _parsedPalletsPerQuantity;
            }
        }

        /// <summary>
        /// Ottiene i pallet associati alla riga ordinati per quantità, stringificati e con conto del totale singolo e di quelli non ancora scaricati
        /// </summary>
        public string ParsedPalletsPerQuantityString
        {
            get
            {
                StringBuilder result = new StringBuilder();

                foreach(KeyValuePair<int, object> item in ParsedPalletsPerQuantity)
                {
                    // Pallets and InStockPallets are found by name on the anonymous type. Renaming
                    // either member in ParsedPalletsPerQuantity makes GetProperty return null and
                    // the next line throw.
                    var p1 = item.Value.GetType().GetProperty("Pallets");
                    var val1 = p1.GetValue(item.Value, null);

                    var p2 = item.Value.GetType().GetProperty("InStockPallets");
                    var val2 = p2.GetValue(item.Value, null);

                    // Each line reads "quantity x total (in stock)", for example "50 x 2 (1)".
                    // AppendLine leaves a trailing newline after the last entry too.
                    result.AppendLine(item.Key.ToString() + " x " + val1 + " (" + val2 + ")");
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Stampa dei pallet in ordine per quantità
        /// </summary>
        public Dictionary<int, int> PalletsPerQuantity
        {
            get
            {
                // Cached like ParsedPalletsPerQuantity. It uses the same pallet filter, but here
                // it keeps only plain counts.
                if(_palletsPerQuantity == null)
                {
                    using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Groups are sorted by how many pallets they hold, largest first, and
                        // added to the dictionary in that order instead of by quantity.
                        var palletsPerQuantity = databaseContext.Pallets
                            .Where(x => x.ProductionOrderRowId == Entity.Id
                                    && x.ProductId == Entity.ProductId
                                    && !x.IsDeleted)
                            .GroupBy(x => x.Quantity)
                            .ToList()
                            .OrderByDescending(x => x.Count());

                        _palletsPerQuantity = new Dictionary<int, int>();

                        foreach(var palletsPerPallet in palletsPerQuantity)
                        {
                            _palletsPerQuantity.Add(Convert.ToInt32(palletsPerPallet.Key), palletsPerPallet.ToList().Count);
                        }
                    }
                }
                return _palletsPerQuantity;
            }
        }

        /// <summary>
        /// Stampa dei pallet in ordine per quantità come unica stringa
        /// </summary>
        public string PalletsPerQuantityString
        {
            get
            {
                StringBuilder result = new StringBuilder();

                foreach(KeyValuePair<int, int> item in PalletsPerQuantity)
                {
                    // The order here is reversed from the parsed string: count first, then
                    // quantity. For example, three pallets of 50 print as "3 x 50".
                    result.AppendLine(item.Value.ToString() + " x " + item.Key.ToString());
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Stampa dei pallet consumati in ordine per quantità
        /// </summary>
        public Dictionary<int, int> ConsumedPalletsPerQuantity
        {
            get
            {
                // Cached on first read. The counts come from the in-memory ConsumedPalletModels
                // entities, grouped by Quantity and sorted by group size, largest first.
                if(_consumedPalletsPerQuantity == null)
                {
                    using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var palletsPerQuantity = ConsumedPalletModels
                            .Select(x => x.Entity)
                            .GroupBy(x => x.Quantity)
                            .ToList()
                            .OrderByDescending(x => x.Count());

                        _consumedPalletsPerQuantity = new Dictionary<int, int>();

                        foreach(var palletsPerPallet in palletsPerQuantity)
                        {
                            _consumedPalletsPerQuantity.Add(Convert.ToInt32(palletsPerPallet.Key), palletsPerPallet.ToList().Count);
                        }
                    }
                }

                return _consumedPalletsPerQuantity;
            }
        }

        public object QualityInfos
        {
            get
            {
                // Nothing is cached here, so every read runs the BoM, quality, row, reservation
                // and product queries again. First throws when the product has no BoM.
                using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Bom bom = databaseContext.Boms.Where(x => x.ProductId == Entity.ProductId)
                        .Include(x => x.Product.Quality)                        // Quality rules are on the Product in the BoM
                        .Include(x => x.BomDetail.ProductionQualityProduct)     // Piano sticker
                        .Include(x => x.BomComponents)
                        .First();

                    Quality defaultQuality;
                    string sheetDimension;

                    //see ProductionOrderRow.QualityId
                    if(!Entity.QualityId.HasValue)
                    {
                        //scheda del foglio di origine del progetto (presa da bom)
                        defaultQuality = databaseContext.Qualities.Where(x => x.Id == bom.Product.QualityId).First();
                        sheetDimension = $"{bom.BomDetail.SheetWidth} x {bom.BomDetail.SheetLength}";
                    }
                    else
                    {
                        //scheda della riga
                        defaultQuality = databaseContext.Qualities.Where(x => x.Id == Entity.QualityId).First();
                        sheetDimension = $"{Entity.SheetWidth} x {Entity.SheetLength}";
                    }

                    //lista degli ID di ogni riga destra dell'odp
                    List<int> productionOrderJobs = databaseContext.ProductionOrderRows
                        .Where(x => x.ProductionOrderId == Entity.ProductionOrderId && x.JobNumber == Entity.JobNumber && !x.IsDeleted)
                        .Select(x => x.Id)
                        .ToList();

                    //scheda del primo prodotto target attualmente prenotato nella col dx
                    int? reservationProductId = databaseContext.ReservationRows.Where(x => productionOrderJobs.Contains(x.ProductionOrderRowId)
                            && (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton || x.Product.ProductGroup.Material.ProductTypeId == _finishedGood)
                            && !x.IsDeleted)
                        .Select(x => x.ProductId)
                        .FirstOrDefault();

                    //la posso prendere solo dalla riga
                    Product recommendedQualityProduct = databaseContext.Products.FirstOrDefault(x => x.Id == reservationProductId);

                    // The production quality code and description come from the BoM's
                    // ProductionQualityProduct when one is set, and from the default quality
                    // otherwise. Without a recommended product, the recommended fields are empty
                    // strings and both flags are false.
                    return new
                    {
                        ProductionQualityReservationProductCode = bom.BomDetail.ProductionQualityProductId.HasValue ? bom.BomDetail.ProductionQualityProduct.Code : defaultQuality.Code,
                        ProductionQualityReservationProductDescription = bom.BomDetail.ProductionQualityProductId.HasValue ? bom.BomDetail.ProductionQualityProduct.Description1 : defaultQuality.Description,
                        BomSheetDimension = sheetDimension,
                        RecommendedQualityReservationProductCode = recommendedQualityProduct?.Code ?? string.Empty,
                        RecommendedQualityReservationProductDescription = recommendedQualityProduct?.Description1 ?? string.Empty,
                        RecommendedQualityReservationProductDimension = recommendedQualityProduct != null ? $"{recommendedQualityProduct.Dimension1} x {recommendedQualityProduct.Dimension2}" : string.Empty,

                        IsODPRecommendedQualityProductInTheReservationRowExplosion = recommendedQualityProduct == null ? false : bom.BomComponents.Where(x => !x.IsDeleted).Select(x => x.ProductId).Contains(reservationProductId) || bom.BomDetail.ProductionQualityProductId == reservationProductId,
                        IsReservationRowSheetDifferentFromProductionOrderRow = recommendedQualityProduct == null ? false : recommendedQualityProduct.Dimension1 != Entity.SheetWidth || recommendedQualityProduct.Dimension2 != Entity.SheetLength
                    };
                }
            }
        }

        public List<Note> CurrentNotes
        {
            get
            {
                // Notes are loaded once through the shared App.DatabaseContext. Notes on this row
                // come first, then the notes of the order, which are matched by ProductionOrderId.
                if(_currentNotes == null)
                {
                    int recordId = Entity.Id;
                    IQueryable<NoteUsage> noteUsages = App.DatabaseContext.NoteUsages
                        .Where(x => x.EntityName == "ProductionOrderRow");

                    _currentNotes = App.DatabaseContext.Notes
                        .Where(x => !x.IsDeleted
                                    && x.NoteUsage.EntityName == "ProductionOrderRow"
                                    && x.TableRecordId == recordId)
                        .ToList();

                    List<Note> orderNotes = App.DatabaseContext.Notes
                        .Where(x => !x.IsDeleted
                                    && x.NoteUsage.EntityName == "Order"
                                    && x.TableRecordId == Entity.ProductionOrderId)
                        .ToList();

                    // The order notes are appended to the cached list, so they appear after the
                    // row notes in the same list.
                    _currentNotes.AddRange(orderNotes);
                }
                return _currentNotes;
            }
            set
            {
                // Replacing the list also replaces the cache, so the getter returns the assigned
                // list from then on.
                _currentNotes = value;
                NotifyPropertyChanged();
            }
        }

        #region Checkbox

        /// <summary>
        /// Indica se è spuntata la checkbox di selezione record
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Raising the notification lets bound selection checkboxes stay in step with the
                // model.
                _isChecked = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        //i kg vengono calcolati mettendo il peso al mq del pezzo completo (peso unità di misura * peso unità di formato)
        //per la quantità in produzione - quelli che ho in magazzino
        public decimal WeightKG => StocksReportInternalDepositsStock.GetValueOrDefault() * SalesOrderRowModelAsync.UnitWeightKG;

        /// <summary>
        /// A null internal-deposit stock counts as 0. For example, a stock of 200 with a UnitMQ of
        /// 0.5 gives 100.
        /// </summary>
        public decimal StockMQ => StocksReportInternalDepositsStock.GetValueOrDefault() * UnitMQ;

        /// <summary>
        /// Chiusura Quickly
        /// </summary>
        public bool IsClosedQuickly
        {
            get
            {
                return Entity.IsClosed;
            }
            set
            {
                // Entity is updated first, so the getter reflects the change even if the save
                // below throws.
                Entity.IsClosed = value; //la setto direttamente nel modello, così che anche se non è stata modificata nella UI viene salvata su db

                using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A fresh copy of the row is loaded in its own context, and
                    // SetProductionOrderRowIsClosed applies the change to it. SaveChanges then
                    // persists it at once, independent of any later save of Entity. First throws
                    // if the row no longer exists.
                    ProductionOrderRow productionOrderRow = databaseContext.ProductionOrderRows
                                .Where(x => x.Id == Entity.Id)
                                .First();

                    SetProductionOrderRowIsClosed(databaseContext, productionOrderRow, Entity.IsClosed);

                    databaseContext.SaveChanges();
                }

                NotifyPropertyChanged(nameof(IsClosedQuickly));
            }
        }

        /// <summary>
        /// Data produzione dal report delle produzioni
        /// </summary>
        public DateTime ProductionDateReport
        {
            get
            {
                return Entity.ProductionDate;
            }
            set
            {
                // The new date is set on Entity before the database copy is compared, so
                // ProductionDateReport below already returns the new value.
                Entity.ProductionDate = value; //la setto direttamente nel modello, così che anche se non è stata modificata nella UI viene salvata su db

                using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ProductionOrderRow productionOrderRow = databaseContext.ProductionOrderRows
                                .First(x => x.Id == Entity.Id);
                    // The row is saved only when the stored date differs, so assigning an
                    // unchanged date causes no database write.
                    if(productionOrderRow.ProductionDate != ProductionDateReport)
                    {
                        productionOrderRow.ProductionDate = ProductionDateReport;
                        databaseContext.SaveChanges();
                    }
                }

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Data produzione da fase di trasformazione dell'ordine
        /// </summary>
        public DateTime? ProductionDate
        {
            get
            {
                // The treatment id that marks transformation transactions is read from application
                // settings on every read.
                int transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ProductionOrderRow productionOrderRow = databaseContext.ProductionOrderRows
                                .Include("ProductionOrderRowRoutings")
                                .Include("ProductionOrderRowRoutings.Machine")
                                .FirstOrDefault(x => x.Id == Entity.Id);

                    // The last non-deleted routing by Sequence must exist before any transaction
                    // lookup runs. A row without routings always yields null.
                    var lastProductionOrderRowRouting = productionOrderRow.ProductionOrderRowRoutings
                                                            .Where(x => !x.IsDeleted)
                                                            .OrderBy(x => x.Sequence)
                                                            .ToList()
                                                            .LastOrDefault();

                    if(lastProductionOrderRowRouting != null)
                    {
                        // The earliest transformation transaction row for this product and row, by
                        // DocumentDate, supplies the date. Deleted rows and deleted transactions
                        // are skipped.
                        var productTransactionRows = databaseContext.ProductTransactionRows
                            .Include(x => x.ProductTransaction)
                            .Where(x => x.ProductTransaction.TransactionType.TreatmentId == transformationId
                                        && !x.IsDeleted
                                        && !x.ProductTransaction.IsDeleted
                                        && x.ProductId == productionOrderRow.ProductId
                                        && x.ProductionOrderRowId == Entity.Id)
                            .OrderBy(x => x.ProductTransaction.DocumentDate)
                            .FirstOrDefault();

                        if(productTransactionRows != null)
                        {
                            return productTransactionRows.ProductTransaction.DocumentDate;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Se la riga è chiusa e la quantità prodotta è diversa da 0 oppure se la quantità prodotta è
        /// superiore alla quantità dell'ODP e l'ordine è bloccato ritorna vero, altrimenti falso
        /// </summary>
        public bool ShouldUseProducedQuantity
        {
            get
            {
                // && binds tighter than ||, so this reads (closed and produced non-zero) or
                // produced above the ordered quantity. For example, an open row ordered at 100
                // with 120 produced gives true, while a closed row with 0 produced gives false.
                bool result = Entity.IsClosed && ProducedQuantity != 0 || ProducedQuantity > Entity.Quantity; //se la riga è chiusa e la qtà prod è diversa da 0 oppure se la qta prod è maggiore dell'odp, allora true
                // When an order model is present, the order must also be locked. Without one, the
                // unfiltered result is returned.
                if(OrderModel != null)
                {
                    return result && OrderModel.Entity.IsLocked; //se l'ordine è bloccato allora posso validare, altrimenti avalutativo (dato che mostro bolla, allora devo flaggare l'ordine*)
                }

                return result;
            }
        }

        public string DeliveriesFullName
        {
            get
            {
                if(Entity.Order != null)
                {
                    // The document number is joined with the one-based row number padded to two
                    // digits. For example, document "A12" and RowNumber 0 give "A12.01". A null or
                    // empty document number is dropped by the filter, leaving just "01".
                    string[] components = { Entity.Order.DocumentNumber?.Trim(), (Entity.RowNumber + 1).ToString("00")?.Trim() };
                    return string.Join(".", components.Where(component => component != null && component != ""));
                }
                // Without an order, the raw zero-based RowNumber is returned unpadded, for example
                // "0".
                return Entity.RowNumber.ToString();
            }
        }

        /// <summary>
        /// Se è presente, viene restituito il codice della destinazione del primo documento associato alla riga di conferma, altrimenti stringa vuota
        /// </summary>
        public string ShippingAddress
        {
            get
            {
                if(CustomizedCode.IsElrorio())
                {
                    using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The sales order row is matched by SalesOrderId equal to this row's
                        // ProductionOrderId and by the same RowNumber, and it is loaded untracked
                        // with its deliveries.
                        SalesOrderRow salesOrderRow = databaseContext.SalesOrderRows
                                                    .Include("Deliveries")
                                                    .Include("Deliveries.Destination")
                                                    .Include("Deliveries.ProductTransactionRows")
                                                    .Where(x => x.SalesOrderId == Entity.ProductionOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted)
                                                    .AsNoTracking()
                                                    .FirstOrDefault();

                        if(salesOrderRow != null)
                        {
                            if(salesOrderRow.Deliveries.Any(x => !x.IsDeleted))
                            {
                                // A non-deleted delivery with no non-deleted transaction rows is
                                // preferred. Only when none exists does the first non-deleted
                                // delivery supply the destination address.
                                if(salesOrderRow.Deliveries.Any(x => !x.IsDeleted && !x.ProductTransactionRows.Any(y => !y.IsDeleted)))
                                {
                                    return salesOrderRow.Deliveries.FirstOrDefault(x => !x.IsDeleted && !x.ProductTransactionRows.Any(y => !y.IsDeleted)).Destination.Address;
                                }
                                else
                                {
                                    return salesOrderRow.Deliveries.FirstOrDefault(x => !x.IsDeleted).Destination.Address;
                                }
                            }
                        }

                        // Returned when there is no matching sales order row or when it has no
                        // non-deleted deliveries.
                        return string.Empty;
                    }
                }
                else
                {
                    return FirstShippingAddress;
                }
            }
        }

        public string PaperTypesWeights
        {
            get
            {
                // Both a BomModel and a production quality are needed. Otherwise the result is an
                // empty string.
                if(BomModel != null)
                {
                    Quality quality = BomModel.ProductionQuality;
                    if(quality != null)
                    {
                        using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            decimal totalWeight = 0;
                            StringBuilder paperWeights = new StringBuilder();

                            // The number of sheets needed for the row's quantity is derived from
                            // the BoM components, and it then drives the paper cost calculation.
                            decimal sheets = BomComponentModel.IterateBomComponentsAndGetQuantities(databaseContext, BomModel.Entity, Entity.Quantity, false, null);

                            // CalulateCost calls this callback once per paper cost detail. Each
                            // call adds the weight to the total and appends a line with the paper
                            // type code padded to five characters and the weight to two decimals.
                            PaperTypeCatalogModel.CalulateCost(BomModel.Entity.BomDetail.ProductionQualityId, sheets, BomModel.Entity.BomDetail.SheetWidth, BomModel.Entity.BomDetail.SheetLength, CostModel.CostAId, databaseContext, OrderDocumentDate, OrderDocumentDate, (PaperCostDetail paperCostDetail) =>
                            {
                                totalWeight += paperCostDetail.Weight;
                                paperWeights.AppendLine($"{paperCostDetail.PaperType.Code.PadRight(5)}: {paperCostDetail.Weight:N2} KG");
                            });

                            // The total line is indented by six spaces plus one. For example,
                            // weights of 12.50 and 7.25 end with "       19.75 KG". The N2 format
                            // follows the current culture.
                            paperWeights.AppendLine($"{string.Empty.PadRight(6)} {totalWeight:N2} KG");

                            return paperWeights.ToString();
                        }
                    }
                }
                return string.Empty;
            }
        }

        public Supplier PurchaseOrderSupplier
        {
            get
            {
                using(ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The supplier of the first non-deleted purchase order row linked to this row
                    // with a subcontractor-work reason is returned, or null when there is none.
                    return databaseContext.PurchaseOrderRows
                                .Where(x => !x.IsDeleted
                                            && x.ProductionOrderRowId == Entity.Id
                                            && x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork) //LEGACY: si filtrava per pds.Code == "L" AND por.ProductionOrderId == op.Id, ma poi nell'else trasformazioni il codice indica che op è null
                                .Select(x => x.PurchaseOrder.Supplier)
                                .FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Null here means the lead-time check has not set a value.
        /// </summary>
        public bool? HasLeadTimeWarningError { get; set; }

        public CustomerModel CustomerModel
        {
            get
            {
                // The customer is looked up once through the shared context, so Entity.Order must
                // be non-null at this point. If no customer matches, the CustomerModel is built
                // with null.
                if(_customerModel == null)
                {
                    Customer customer = App.DatabaseContext.Customers.FirstOrDefault(x => x.Id == Entity.Order.CustomerId);
                    _customerModel = new CustomerModel(customer);
                }

                return _customerModel;
            }
        }
        #endregion
    }
}
