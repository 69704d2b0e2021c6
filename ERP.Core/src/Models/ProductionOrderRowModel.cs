/*
 * Builds the data for one production order row and exposes it through properties that query the
 * database when read. Some getters cache their first non-null result in a private field, so later
 * database changes go unseen by the same instance. Others open a fresh ErpDatabaseContainer on the
 * selected connection string on every read, and SalesOrderRowModel uses the shared
 * App.DatabaseContext instead. Produced-quantity and paper-cost figures are derived from the
 * GetProductionOrderRowStock result. PurchaseOrderStatus ranks the row's purchase order rows into
 * one status code and, as a side effect, records the purchase order behind that status.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models;

/// <summary>
/// Contains all the cached data relative to an order's row
/// </summary>
 public partial class ProductionOrderRowModel : Domain.BaseModel<ProductionOrderRow, Database.IGenericTable<Database.ITableField>>
{
    #region Fields

    private List<ProductTransactionRowModel> _allSubcontractorModels;
    private Dictionary<string, bool> _attachmentBase64s;
    private List<AttachmentModel> _attachmentModels;
    /// <summary>
    /// Like _requestQualityModel, _productionQualityModel, _salesOrderRowModel,
    /// _multiBomAssemblyInfos, _requirementItems and _reservationRowItems, this field is filled on
    /// the first read of its property and reused afterwards; null means not loaded yet.
    /// </summary>
    private BomDetail _bomDetail;
    private BomModel _bomModel;
    private Dictionary<int, int> _consumedPalletsPerQuantity;
    private List<Note> _currentNotes;
    private decimal? _currentStockValueDecreased;
    private string _customerCode;
    private CustomerModel _customerModel;
    private string _customerName;
    private ProductTransactionRowModel _firstSubcontractorLoadModel;
    private ProductTransactionRowModel _firstSubcontractorUnloadModel;
    private int _highestAlertPurchaseOrderId;
    private List<ProductTransactionRow> _inboundProductTransactionRows;
    private List<DynaInboundProductTransactionRowModel> _inboundProductTransactionRowsByCustomer;
    private bool _isChecked;
    private bool _isFiscal;
    private bool _isManagement;
    private System.Collections.ObjectModel.ObservableCollection<ProductTransactionRow> _jobProductTransactionRows;
    private System.Collections.ObjectModel.ObservableCollection<PurchaseOrderRow> _jobPurchaseOrderRows;
    private System.Collections.ObjectModel.ObservableCollection<Requirement> _jobRequirements;
    private System.Collections.ObjectModel.ObservableCollection<ReservationRow> _jobReservationRows;
    private ProductionOrderRowRoutingModel _lastProductionOrderRowRoutingModel;
    private List<MachineProductionSpeed> _machineProductionSpeeds;
    private PurchaseOrderRowModel.MultiBomAssemblyInfo _multiBomAssemblyInfos;
    private List<BomModel> _multiBomComponentBomModels;
    private OrderModel _orderModel;
    private int? _output;
    private Dictionary<int, int> _palletsPerQuantity;
    private Dictionary<int, object> _parsedPalletsPerQuantity;
    private ProductModel _productModel;
    private List<ProductTransactionRowModel> _productTransactionRowModels;
    private int? _productionOrderStatus;
    private QualityModel _productionQualityModel;
    private List<PurchaseOrderRow> _purchaseOrderRows;
    private QualityModel _requestQualityModel;
    private List<Database.Views.RequirementItem> _requirementItems;
    private decimal? _requirementQuantity;
    private List<ReservationRowModel> _reservationRowModels;
    private List<Database.Views.ReservationRowItem> _reservationRowItems;
    private SalesOrderRowModel _salesOrderRowModel;
    private List<ReservationRowModel> _semiFinishedReservationRowModels;
    private bool _shouldSeeBalance;
    private bool _shouldSeeInitialBalance;
    private List<ProductTransactionRow> _stocksProducedQuantity;
    private decimal? _stocksReportProducedQuantity;
    private decimal? _stocksReportShippingQuantity;
    private decimal? _stocksReportTotalDepositsStockDecreased;
    private PurchaseOrderRow _subcontractorPurchaseOrderRow;
    private List<ProductTransactionRowModel> _subcontractorUnloadModelsToLink;
    private decimal _totalLoadedQuantity;
    private decimal _totalUnloadedQuantity;
    private decimal? _valueTypePrice;

    #endregion

    /// <summary>
    /// Routing list shaped by the row's routing mode. Purchased finished goods show only a
    /// placeholder routing. Purchased cartons get the placeholder put first, after a leading
    /// corrugator routing is dropped. Any other mode returns ProductionOrderRowRoutings unchanged.
    /// </summary>
    public List<ProductionOrderRowRouting> SpecialProductionOrderRowRoutings
    {
        get
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // Placeholder machine coded "---", wrapped in a one-in, one-out routing; it stands at
            // the head of the list in both purchase modes.
            var emptyMachine = new Machine()
            {
                Code = "---"
            };
            var emptyProductionOrderRowRouting = new ProductionOrderRowRouting()
                {
                    Machine = emptyMachine,
                    NumberIn = 1,
                    NumberOut = 1
                };
            if (this.Entity.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId)
            {
                return new List<ProductionOrderRowRouting>()
                {
                    emptyProductionOrderRowRouting
                };
            }
            else if (this.Entity.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseCartonId)
            {
                var routingsItems = this.ProductionOrderRowRoutings;
                // The corrugator group id comes from app settings, so which first routing gets
                // removed depends on that configuration value.
                int corrugatorMachineGroupId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                // Any() guards First(), so an empty list just gets the placeholder. Only the first
                // routing is checked. For example, [corrugator, die-cutter] becomes [placeholder,
                // die-cutter], and [die-cutter] becomes [placeholder, die-cutter].
                if (this.ProductionOrderRowRoutings.Any() && this.ProductionOrderRowRoutings.First().Machine.MachineGroupId == corrugatorMachineGroupId)
                {
                    //es: F6107
                    //il primo routing č inutile da mostrare perchč indica la produzione interna di: 
                    //carta (non č utile perchč utente sa che č prodotto internamente in quanto č una fustella interna
                    //carta + colla (utente dovrebbe inserirlo manualmente)
                    //carta + colla + scotch (utente dovrebbe inserirlo manualmente)
                    routingsItems.RemoveAt(0); 
                }
                routingsItems.Insert(0, emptyProductionOrderRowRouting); //es. F1756
                return routingsItems;
            }
            else
                return this.ProductionOrderRowRoutings;
        }
    }

    /// <summary>
    /// Returns the row's bom detail
    /// </summary>
    public BomDetail BomDetail
    {
        get
        {
            // The first bom detail whose bom belongs to the row's product, with both qualities
            // included. When none exists the field stays null, so the query runs again on the next
            // read.
            if (_bomDetail is null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                _bomDetail = dbContext.BomDetails.Where(x => x.Bom.ProductId == this.Entity.ProductId).Include(x => x.ProductionQuality).Include(x => x.RequestQuality).FirstOrDefault();
            }
            return _bomDetail;
        }
    }

    public Quality RequestQuality
    {
        get
        {
            // A missing bom detail and a missing request quality id both become 0, and null is
            // then returned without querying.
            int qualityId = this.BomDetail?.RequestQualityId ?? 0;
            if (qualityId == 0)
            {
                return null;
            }
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Not cached; each read queries again. First() throws if no quality has this id.
                // The flute and innerliner navigations are included here because the context is
                // disposed as soon as the getter returns.
                return dbContext.Qualities.Include("FluteDefinition").Include("Flute1").Include("Innerliner1").Include("Flute2").Include("Innerliner2").Include("Flute3").Include("Innerliner3").Where(x => x.Id == qualityId).AsNoTracking().First();
            }
        }
    }

    /// <summary>
    /// Returns the row's quality
    /// </summary>
    public QualityModel RequestQualityModel
    {
        get
        {
            if (_requestQualityModel is null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Reads the bom straight from the database rather than through BomDetail. First()
                // throws when the product has no bom. A null request quality id becomes 0, and the
                // quality lookup's First() throws if nothing matches it.
                int requestQualityId = dbContext.Boms.Include("BomDetail").Where(x => x.ProductId == this.Entity.ProductId).AsNoTracking().First().BomDetail.RequestQualityId.GetValueOrDefault();
                Quality quality = dbContext.Qualities.First(x => x.Id == requestQualityId);
                _requestQualityModel = new QualityModel(quality);
            }
            return _requestQualityModel;
        }
    }

    /// <summary>
    /// Returns the row's quality
    /// </summary>
    public QualityModel ProductionQualityModel
    {
        get
        {
            if (_productionQualityModel is null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // ProductionQualityId is read without a null fallback, unlike RequestQualityId
                // above. A missing bom or quality throws, as in RequestQualityModel.
                int productionQualityId = dbContext.Boms.Include("BomDetail").Where(x => x.ProductId == this.Entity.ProductId).AsNoTracking().First().BomDetail.ProductionQualityId;
                Quality quality = dbContext.Qualities.First(x => x.Id == productionQualityId);
                _productionQualityModel = new QualityModel(quality);
            }
            return _productionQualityModel;
        }
    }

    /// <summary>
    /// Returns the row's sales order row
    /// </summary>
    public SalesOrderRowModel SalesOrderRowModel
    {
        get
        {
            if (_salesOrderRowModel is null)
            {
                // Goes through the shared App.DatabaseContext instead of a short-lived context.
                // The sales row is matched on row number and on SalesOrderId equal to this row's
                // ProductionOrderId, and deleted rows are skipped.
                SalesOrderRow salesOrderRow = App.DatabaseContext.SalesOrderRows.Include("SalesAgent").Include("PaymentMethod").Include("Deadline").Include("SalesAgent.SalesAgentCommissionAdjustments")
                                                                                .FirstOrDefault(x => !x.IsDeleted && x.RowNumber == this.Entity.RowNumber && x.SalesOrderId == this.Entity.ProductionOrderId);
                // A miss returns null without caching it, so the lookup repeats on every read
                // until a match exists.
                if (salesOrderRow is null)
                    return null;
                _salesOrderRowModel = new SalesOrderRowModel(salesOrderRow);
            }
            return _salesOrderRowModel;
        }
    }

    /// <summary>
    /// The row's sales order row read in a context of its own (untracked, with its order);
    /// matched as SalesOrderRowModel does, on row number and the shared order id.
    /// </summary>
    public SalesOrderRowModel SalesOrderRowModelAsync
    {
        get
        {
            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // Built again on every read and never cached. The Order navigation is included because
            // the context is disposed before the model is used.
            SalesOrderRow salesOrderRow = dbContext.SalesOrderRows.Include("Order").AsNoTracking()
                                                   .FirstOrDefault(x => !x.IsDeleted && x.RowNumber == this.Entity.RowNumber && x.SalesOrderId == this.Entity.ProductionOrderId);
            return salesOrderRow is null ? null : new SalesOrderRowModel(salesOrderRow);
        }
    }

    /// <summary>
    /// The stock of the row's product held for this row in the given deposit (any deposit type).
    /// </summary>
    public decimal OrderRecapDepositStock(int depositId)
    {
        // Delegates to GetProductStock with 0 as its first argument and the given deposit.
        return GetProductStock(0, depositId);
    }

    /// <summary>
    /// The stock of another product (such as an alternative sheet) held for this row in the given deposit.
    /// </summary>
    public decimal OrderRecapDepositStock(int depositId, int productId, bool getMainQuantity)
    {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // Filters by both the deposit and this row's id. App.IsF1 is passed through, whereas the
        // static ProductionOrderRowStock always passes false.
        return ERP.Domain.Helpers.StocksHelpers.GetProductCurrentStock(App.IsF1, productId, null, dbContext, depositId: depositId, productionOrderRowId: Entity.Id, getMainQuantity: getMainQuantity);
    }

    public string OrderNumber
    {
        get
        {
            // Uses the loaded Order navigation when present. Otherwise it runs a query that
            // selects only the document number, which gives null if no order has that id.
            if (Entity.Order != null)
            {
                return Entity.Order.DocumentNumber;
            }

            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            return dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).Select(x => x.DocumentNumber).FirstOrDefault();
        }
    }

    /// <summary>
    /// The stock of a product held for a production order row, in one deposit when given.
    /// </summary>
    public static decimal ProductionOrderRowStock(int productId, int productionOrderRowId, int? depositId = null)
    {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // Static form for callers with only ids; depositId is passed through as given, null
        // included.
        return ERP.Domain.Helpers.StocksHelpers.GetProductCurrentStock(false, productId, null, dbContext, depositId: depositId, productionOrderRowId: productionOrderRowId);
    }

    public int JobNumber => Entity.JobNumber;

    public Order Order => Entity.Order;

    public Quality Quality => Entity.Quality;

    #region [ Static methods ]
    /// <summary>
    /// Includes all the fields that should be included, if none are specified.
    /// /!\ All the properties that are used in this class should be included, 
    /// otherwise the navigation properties won't work.
    /// </summary>
    public static List<string> DefaultIncludes => new()
    {
        "Product",
        "Order"
    };
    #endregion

    #region Multi Bom

    /// <summary>
    /// Returns, if any, a comma separated lists of the associated multi bom codes
    /// </summary>
    public string MultiBomCode
    {
        get
        {
            // Without a bom model the result is an empty string. Otherwise it is the code of the
            // first multi bom holding this bom, ignoring deleted components and deleted multi
            // boms. Only one code is returned, even when several multi boms contain the bom.
            if (this.BomModel != null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                string multiBomCode = dbContext.MultiBomComponents.Include(x => x.MultiBom)
                                                    .Where(x => !x.IsDeleted && !x.MultiBom.IsDeleted && x.BomId == this.BomModel.Entity.Id)
                                                    .AsNoTracking()
                                                    .Select(x => x.MultiBom.Code).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(multiBomCode))
                    return multiBomCode;
            }
            return string.Empty;
        }
    }

    public MultiBomModel MultiBomModel
    {
        get
        {
            if (this.BomModel != null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Same lookup as MultiBomCode. The match is then re-read as a full MultiBomModel
                // through the still-open context. Nothing is cached, so every read queries again.
                MultiBom multiBom = dbContext
                                        .MultiBomComponents
                                        .Where(x => !x.IsDeleted && !x.MultiBom.IsDeleted && x.BomId == this.BomModel.Entity.Id)
                                        .AsNoTracking()
                                        .Select(x => x.MultiBom).FirstOrDefault();
                if (multiBom != null)
                    return new MultiBomModel(multiBom.Id, dbContext, MultiBomModel.DefaultIncludes);
            }
            return null;
        }
    }

    public PurchaseOrderRowModel.MultiBomAssemblyInfo MultiBomAssemblyInfos
    {
        get
        {
            // Cached after the first successful build. If the product has no non-deleted multi bom
            // assembly, the field stays null and the lookup repeats on the next read.
            if (this._multiBomAssemblyInfos == null)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                MultiBomAssembly multiBomAssembly = dbContext.MultiBomAssemblies.Where(x => x.Bom.ProductId == this.Entity.ProductId).Where(x => !x.IsDeleted).FirstOrDefault();
                if (multiBomAssembly != null)
                {
                    //devo leggere in cache e non per riferimento perchč in caso di modifiche alle righe multicomponente si manifesterebbero nella tabella del multi assembly
                    List<MultiBomAssemblyRow> multiBomAssemblyRows = dbContext.MultiBomAssemblyRows.Where(x => x.MultiBomAssemblyId == multiBomAssembly.Id).Where(x => !x.IsDeleted).Include(x => x.Product.ProductGroup).ToList();
                    // GetValueOrDefault turns a missing assembly BomId into 0 before the bom model
                    // is built.
                    BomModel bomModel = new(multiBomAssembly.BomId.GetValueOrDefault(), dbContext, BomModel.DefaultIncludes);
                    List<PurchaseOrderRowModel.MultiBomAssemblyRowInfo> multiBomAssemblyRowInfos = new();
                    foreach (var multiBomAssemblyRow in multiBomAssemblyRows)
                    {
                        var multiBomAssemblyRowInfo = new PurchaseOrderRowModel.MultiBomAssemblyRowInfo
                        {
                            MultiBomAssemblyRow = multiBomAssemblyRow,
                        };
                        // A row's product gets a BomModel only when a non-deleted bom exists for
                        // it. Otherwise FirstOrDefault yields 0, and the row info keeps a null
                        // BomModel.
                        int bomId = dbContext.Boms.Where(x => x.ProductId == multiBomAssemblyRow.ProductId).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        if (!((int?)bomId).IsNullOrZero()) //č un semilavorato
                        {
                            BomModel semifinishedBomModel = new(bomId, dbContext, BomModel.DefaultIncludes);
                            multiBomAssemblyRowInfo.BomModel = semifinishedBomModel;
                        }
                        // Every non-deleted assembly row is added, with or without a bom, in the
                        // order the query returned them.
                        multiBomAssemblyRowInfos.Add(multiBomAssemblyRowInfo);
                    }
                    _multiBomAssemblyInfos = new()
                    {
                        MultiBomAssemblyModel = new MultiBomAssemblyModel(multiBomAssembly),
                        BomModel = bomModel,
                        MultiBomAssemblyRows = multiBomAssemblyRowInfos,
                    };
                }
            }
            return _multiBomAssemblyInfos;
        }
    }
    #endregion

    #region Requirement - Reservation
    public List<Database.Views.RequirementItem> RequirementItems
    {
        get
        {
            // Loaded once from the views context, filtered by this row's id. An empty list is
            // cached too, because only null triggers a reload.
            if (_requirementItems == null)
                using (var vm = new Database.Views.ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    _requirementItems = vm.RequirementsEditableList.Where(x => x.ProductionOrderRowId != null).Where(x => x.ProductionOrderRowId == this.Entity.Id).ToList();
            return _requirementItems;
        }
    }

    public List<Database.Views.ReservationRowItem> ReservationRowItems
    {
        get
        {
            // Same caching as RequirementItems. ReservationItem is included so it stays readable
            // after the views context is disposed.
            if (_reservationRowItems == null)
                using (var vm = new Database.Views.ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    _reservationRowItems = vm.ReservationRowsEditableList.Where(x => x.ProductionOrderRowId != null).Where(x => x.ProductionOrderRowId == this.Entity.Id).Include(x => x.ReservationItem).ToList();
            return _reservationRowItems;
        }
    }
    #endregion

    #region Paper cost proportion
    /// <summary>
    /// Share of the estimate's paper costs that matches internal production: the summed paper cost
    /// prices times ProducedInternally, divided by the row quantity. For example, with paper costs
    /// of 300 and 200, 400 produced internally and a quantity of 1000, the result is 500 * 400 /
    /// 1000 = 200.
    /// </summary>
    public decimal ProportionalEstimatePaperCost
    {
        get
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // A row without an estimate, an estimate without matching cost lines, and a row with
            // nothing produced internally all give 0.
            if (!this.Entity.EstimateId.IsNullOrZero())
            {
                List<string> costCodesToShow = new List<string>()
                    {
                        //Costi evidenziati in giallo di Estimate calcolatore
                        Core.ViewModels.DynaEstimates.Costs.Base.CostsEnum.CARTA.ToString(),
                        Core.ViewModels.DynaEstimates.Costs.Base.CostsEnum.AGGCARTA.ToString()
                    };
                Estimate estimate = dbContext.Estimates.Where(x => x.Id == this.Entity.EstimateId).Include(x => x.EstimateDetails.Select(y => y.EstimateStructureDetail.Cost)).AsNoTracking().First();
                // Keeps non-deleted details whose structure detail has a cost with one of the two
                // codes; details without a CostId fall out through the ternary. Grouping by
                // structure detail keeps one price per structure line, so duplicate details for
                // the same line are counted once.
                var estimateDetailsGroup = estimate.EstimateDetails.Where(x => !x.IsDeleted && x.EstimateStructureDetail.CostId.HasValue ? costCodesToShow.Contains(x.EstimateStructureDetail.Cost.Code) : false)
                                                                    .GroupBy(x => x.EstimateStructureDetailId)
                                                                    .Select(x => new { x.FirstOrDefault().Price });
                if (estimateDetailsGroup.Any())
                {
                    decimal estimatePaperCost = estimateDetailsGroup.Sum(x => x.Price);
                    var stock = dbContext.GetProductionOrderRowStock(this.Entity.Id, this.Entity.ProductId, null, null, false, true, null, null).FirstOrDefault();
                    if (stock != null && stock.ProducedInternally.GetValueOrDefault() > 0)
                    {
                        // Decimal division, so a row quantity of 0 throws DivideByZeroException.
                        return estimatePaperCost * stock.ProducedInternally.GetValueOrDefault() / this.Entity.Quantity;
                    }
                }
            }
            return 0;
        }
    }
    #endregion

    #region Produced quantity
    public decimal ProducedQuantityFromFunction
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Delegates to the stocks helper with a fresh context.
                // _getProducedQuantityFromFunction below instead reads the stock function itself,
                // through the caller's context.
                return Domain.Helpers.StocksHelpers.GetProductionOrderRowProducedQuantity(this.Entity.Id, this.Entity.ProductId, dbContext);
            }
        }
    }

    private decimal _getProducedQuantityFromFunction(ErpDatabaseContainer dbContext)
    {
        // Takes the first row of the stock function, or null when there is none;
        // ParseProducedQuantityFromFunction turns null into 0.
        var stock = dbContext.GetProductionOrderRowStock(this.Entity.Id, this.Entity.ProductId, null, null, false, true, null, null).FirstOrDefault();
        return ParseProducedQuantityFromFunction(stock);
    }

    /// <summary>
    /// Chooses which quantity counts as produced. A null stock gives 0. A nullable field compared
    /// with "&gt; 0" is false when null, so a null arrival is treated as absent.
    /// </summary>
    public static decimal ParseProducedQuantityFromFunction(GetProductionOrderRowStock_Result stock)
    {
        if (stock is null)
        {
            return 0;
        }
        // Without internal production, a positive Arrived wins over ArrivedFromSubcontractor. If
        // neither is positive, the result is 0.
        if (stock.ProducedInternally.GetValueOrDefault() == 0) //non č CVS
        {
            //č fincedGood o contoterzista
            if (stock.Arrived > 0)
            {
                return stock.Arrived.GetValueOrDefault();
            }
            if (stock.ArrivedFromSubcontractor > 0)
            {
                return stock.ArrivedFromSubcontractor.GetValueOrDefault();
            }
            // else include Produced21, Produced11, 
            return stock.ProducedInternally.GetValueOrDefault();
        }
        else //č cvs
        {
            // Subcontractor arrivals replace what was shipped out: produced 1000, shipped 300 and
            // arrived back 280 gives 980. Otherwise a positive Arrived is added, so 1000 + 50
            // gives 1050.
            if (stock.ArrivedFromSubcontractor > 0)
                return stock.ProducedInternally.GetValueOrDefault() - stock.ShippedToSubcontractor.GetValueOrDefault() + stock.ArrivedFromSubcontractor.GetValueOrDefault();
            else if (stock.Arrived > 0)
                return stock.ProducedInternally.GetValueOrDefault() + stock.Arrived.GetValueOrDefault();
            //else include Arrived, Produced21, Produced11, Arrived13
            return stock.ProducedInternally.GetValueOrDefault();
        }
    }
    #endregion

    public string ProductionDocumentNumbers
    {
        get
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var _finishedGood = ComboBoxItems.ProductGroupProductTypes.FinishedGood;
            // Document numbers of the inbound transactions that created this row's top-level
            // finished-good pallets, meaning pallets with no father pallet. Deleted pallets are
            // skipped and repeated numbers are removed.
            var productionDocumentNumbers = dbContext
                                                .Pallets
                                                .Where(x => !x.IsDeleted && x.ProductionOrderRowId == this.Entity.Id && x.Product.ProductGroup.Material.ProductTypeId == _finishedGood &&
                                                            x.FatherPalletId == null)
                                                .OrderBy(x => x.InboundProductTransactionRowId).Select(x => x.InboundProductTransactionRow.ProductTransaction.DocumentNumber)
                                                .Distinct().AsNoTracking().ToList();
            // One number per line; no matching pallets gives an empty string.
            return string.Join(Environment.NewLine, productionDocumentNumbers);
        }
    }
        
    /// <summary>
    /// Status codes: 4 when no relevant purchase order row exists, and 3 as soon as a row is late.
    /// Otherwise it is the highest of 0 for a closed row, 1 for an open row when inbound
    /// transactions exist, and 2 for an open row when none exist. For example, a closed row plus an
    /// open row with no inbound transactions gives 2.
    /// </summary>
    public int PurchaseOrderStatus
    {
        get
        {
            int status = 0;
            // Two product types come from app settings and the rest from ComboBoxItems constants.
            // Only purchase order rows whose product has one of these seven types are counted.
            int _corrugatedSheet = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
            int _foldingCarton = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
            int _finishedGood = ComboBoxItems.ProductGroupProductTypes.FinishedGood;
            int semifinishedSheets = ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
            int semifinishedPrintedSheets = ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
            int semifinishedPieces = ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
            int pairedSemifinished = ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var purchaseOrderRows = dbContext.PurchaseOrderRows
                                                .Where(x => !x.IsDeleted)
                                                .Where(x => x.ProductionOrderRowId == this.Entity.Id)
                                                .Where(x => x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton ||
                                                            x.Product.ProductGroup.Material.ProductTypeId == semifinishedSheets || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPrintedSheets ||
                                                            x.Product.ProductGroup.Material.ProductTypeId == semifinishedPieces || x.Product.ProductGroup.Material.ProductTypeId == pairedSemifinished ||
                                                            x.Product.ProductGroup.Material.ProductTypeId == _finishedGood)
                                                .Include(x => x.Arrivals).AsNoTracking().ToList().ToList().Select(x => new PurchaseOrderRowModel(x)).ToList();
                if (purchaseOrderRows.Count == 0)
                    status = 4; //when purchase order row not created, is considerd completed
                else
                {
                    foreach (var purchaseOrderRow in purchaseOrderRows)
                    {
                        if (purchaseOrderRow.IsLate) //if local purchase order row is late, is considerd priority alert
                        {
                            // Reading this property writes HighestAlertPurchaseOrderId. The first
                            // late row ends the loop, so its purchase order replaces any set by
                            // earlier rows.
                            this.HighestAlertPurchaseOrderId = purchaseOrderRow.Entity.PurchaseOrderId;
                            status = 3;
                            break;
                        }
                        else
                        {
                            // The ids cover all the selected rows, not just the current one, so
                            // hasNotInbound comes out the same on every iteration.
                            var ids = purchaseOrderRows.Select(x => x.Entity.Id);
                            // The inbound treatment id comes from app settings; only transactions
                            // whose type has that treatment are counted.
                            int inbound = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
                            bool hasNotInbound = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted)
                                .Where(x => ids.Contains(x.PurchaseOrderRowId ?? 0))
                                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == inbound).Any();
                            int newStatus = purchaseOrderRow.Entity.IsClosed ? 0 : (hasNotInbound ? 1 : 2);
                            // Strictly greater, so on a tie the earlier row's purchase order id is
                            // kept. A closed row never raises the status; if every row is closed,
                            // the result is 0 and HighestAlertPurchaseOrderId is left as it was.
                            if (newStatus > status)
                            {
                                status = newStatus;
                                this.HighestAlertPurchaseOrderId = purchaseOrderRow.Entity.PurchaseOrderId;
                            }
                        }
                    }
                }
            }
            return status;
        }
    }
}
