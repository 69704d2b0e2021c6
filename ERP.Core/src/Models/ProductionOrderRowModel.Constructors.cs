/*
 * Computes a production order row's product stock from warehouse transaction rows, builds the BOM
 * parameters used for minimum-quantity calculations, and exposes the row's printed part number.
 * Stock queries open their own database context, filter by the cut-off date, deposit, and
 * management or fiscal mode, then sum loaded minus unloaded quantities. For unlocked orders they
 * also subtract pallets of this row that were shipped by rows not tied to any production order
 * row. BOM parameters are cached per product on the instance, while the top-level minimum-quantity
 * table is loaded once and shared by all instances.
 */
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A string separate from Entity.RowNumber, which is what PartNumber and the locked-order
        /// stock query use.
        /// </summary>
        public string RowNumber { get; set; }

        /// <summary>
        /// These ids come from AppSettings and, as instance field initializers, are read again for
        /// every new instance.
        /// </summary>
        private int SubcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
        private int SubcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");
        private int SubcontractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");
        private int _inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
        private int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
        private int _transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

        public int ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
        public int ValueTypeAveragePurchasePriceOrLastPurchasePrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice");

        /// <summary>
        /// Starts with the same setting as ValueTypeSalesOrderRowPrice, so the sales-order-row
        /// price is the default value type.
        /// </summary>
        private int? _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");

        public BomModel BomModel { get; }
        /// <summary>
        /// Cache filled by GetBomMinimumQuantityCalculationParams and rebuilt when Entity.ProductId
        /// no longer matches its ProductId.
        /// </summary>
        private BomMinimumQuantityCalculationParams _bomMinimumQuantityCalculationParams;

        /// <summary>
        /// Backing store for BomMinimumQuantities, shared by every instance in the process.
        /// </summary>
        private static List<BomMinimumQuantity> _bomMinimumQuantities;


        #region Transaction Types To Production Stock Quantity Variables

        /// <summary>
        /// GetProductStock compares against transactionTypeNotManaged and transactionTypeNotFiscal
        /// to drop non-management or non-fiscal transaction types.
        /// </summary>
        public int transactionTypeNotManaged = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:NotManaged");
        public int transactionTypeNotFiscal = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal");
        public int depositInternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
        public int depositExternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
        public int depositQualityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
        public int depositSubcontractorWorkTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:SubcontractorWork");
        #endregion


        /// <summary>
        /// Cut-off for GetProductStock: when set, only movements dated on or before it count, and
        /// when null every date counts.
        /// </summary>
        public DateTime? SituationAtDate;

        /// <summary>
        /// Start of the stocks report's period: movements before it make the starting stock.
        /// When null, no starting date applies.
        /// </summary>
        public DateTime? SituationFromDate;

        /// <summary>
        /// metodo che calcola lo stock del prodotto della riga di commessa a partire dalle righe delle transazioni di magazzino
        /// </summary>
        public decimal GetProductStock(int depositTypeId, int? depositId = null)
        {

            // A fresh context is opened and disposed here, so the stock reflects the database, not
            // any caller's pending changes.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First() throws when no row has Entity.Id, so the row must already be saved; only
                // Order is needed, hence the read-only, untracked load.
                var _productionOrderRow = dbContext.ProductionOrderRows.Include(x => x.Order).Where(x => x.Id == Entity.Id).AsNoTracking().First();

                // A locked order also counts movements reached through deliveries, while an
                // unlocked one counts only rows linked directly plus a pallet correction.
                if (_productionOrderRow.Order.IsLocked)
                {
                    // Besides rows linked to this production row, this takes delivery rows whose
                    // locked sales order has a production order row that is this row and that
                    // carries the same row number as the delivered sales order row.
                    var query = dbContext.ProductTransactionRows.Include(x => x.ProductTransaction.TransactionType).Include(x => x.ProductTransaction.Deposit).Include(x => x.ProductTransaction.HolderDeposit).Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.ProductId &&
                        (
                        x.ProductionOrderRowId == Entity.Id
                        ||
                        (x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked && x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id))
                        ));
                    if (SituationAtDate.HasValue)
                    {
                        // The issue date wins when present; e.g. with IssueDate null and
                        // DocumentDate before SituationAtDate, the row still counts.
                        query = query.Where(x => (x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate) || (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate));
                    }
                    // The int is cast to int? so the IsNullOrZero extension used for depositId can
                    // test it too.
                    if (!((int?)depositTypeId).IsNullOrZero())
                    {
                        // A movement matches if either its holder deposit or its own deposit has
                        // the requested type.
                        query = query.Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == depositTypeId) || (x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == depositTypeId));
                    }
                    if (!depositId.IsNullOrZero())
                    {
                        query = query.Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == depositId) || (x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == depositId));
                    }

                    // Management takes precedence: when IsManagement is true, the fiscal filter is
                    // not applied even if IsFiscal is also true.
                    if (IsManagement)
                    {
                        query = query.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        // In fiscal mode, non-fiscal transaction types still count when they carry
                        // a non-zero holder deposit.
                        query = query.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal || ((x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0)));
                    }



                    var _ptrList = new List<ProductTransactionRowModel>();

                    // Enumerating the query runs it; each row then loads its own loaded and
                    // unloaded quantities with the same management and deposit filters.
                    foreach (var ptr in query)
                    {
                        var pt_model = new ProductTransactionRowModel(ptr);
                        pt_model.LoadLoadedQuantity(true, IsManagement, depositTypeId, depositId);
                        pt_model.LoadUnloadedQuantity(true, IsManagement, depositTypeId, depositId);
                        _ptrList.Add(pt_model);
                    }

                    // Summed in memory, e.g. loaded 100 and unloaded 30 give a stock of 70.
                    var value = _ptrList.Sum(x => x.LoadedQuantity) - _ptrList.Sum(x => x.UnloadedQuantity);

                    return value;
                }
                else
                {
                    // Unlocked orders count only movements whose ProductionOrderRowId is this row.
                    var query1 = dbContext.ProductTransactionRows.Include(x => x.ProductTransaction.TransactionType).Include(x => x.ProductTransaction.Deposit).Include(x => x.ProductTransaction.HolderDeposit).Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.ProductId &&
                        x.ProductionOrderRowId == Entity.Id);
                    if (SituationAtDate.HasValue)
                    {
                        query1 = query1.Where(x => (x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate) || (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate));
                    }
                    if (!((int?)depositTypeId).IsNullOrZero())
                    {
                        query1 = query1.Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == depositTypeId) || (x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == depositTypeId));
                    }
                    if (!depositId.IsNullOrZero())
                    {
                        query1 = query1.Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == depositId) || (x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == depositId));
                    }



                    if (IsManagement)
                    {
                        query1 = query1.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        query1 = query1.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal || ((x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0)));
                    }

                    var _ptrList1 = new List<ProductTransactionRowModel>();

                    foreach (var ptr in query1)
                    {
                        var pt_model = new ProductTransactionRowModel(ptr);
                        pt_model.LoadLoadedQuantity(true, IsManagement, depositTypeId, depositId);
                        pt_model.LoadUnloadedQuantity(true, IsManagement, depositTypeId, depositId);
                        _ptrList1.Add(pt_model);
                    }

                    var value = _ptrList1.Sum(x => x.LoadedQuantity) - _ptrList1.Sum(x => x.UnloadedQuantity);

                    // Pallets of this row shipped by an outbound row with no ProductionOrderRowId
                    // never reach query1, so their quantity is taken off here; the pallet must
                    // still be linked, undeleted, to that outbound row.
                    var query = dbContext.Pallets.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType).Include(x => x.DepositLocation.Deposit).Where(x =>
                        x.OutboundProductTransactionRowId != null && x.ProductTransactionRowPallets.Any(xx => xx.ProductTransactionRowId == x.OutboundProductTransactionRowId && !xx.IsDeleted)
                        && x.OutboundProductTransactionRow.ProductionOrderRowId == null
                        && x.ProductionOrderRowId == Entity.Id && x.ProductId == Entity.ProductId && !x.IsDeleted);

                    if (SituationAtDate.HasValue)
                    {
                        // Unlike the transaction rows, pallets are dated only by the outbound
                        // document date.
                        query = query.Where(x => x.OutboundProductTransactionRow.ProductTransaction.DocumentDate <= SituationAtDate);
                    }
                    if (!((int?)depositTypeId).IsNullOrZero())
                    {
                        // Pallets are filtered by the deposit of their location, not by the
                        // transaction's deposits.
                        query = query.Where(x => x.DepositLocation.Deposit.DepositTypeId == depositTypeId);
                    }
                    if (!depositId.IsNullOrZero())
                    {
                        query = query.Where(x => x.DepositLocation.DepositId == depositId);
                    }

                    // DefaultIfEmpty(0) makes an empty pallet set sum to 0 instead of failing;
                    // e.g. stock 70 with 20 shipped on pallets returns 50.
                    return value - (query.Select(x => x.Quantity).DefaultIfEmpty(0).Sum());

                }
            }
        }

        public decimal PartsNeeded { get; set; }

        /// <summary>
        /// The part number and the routing step appended to it that a predecessor row carries
        /// when the order documents list it (set by OrderRowDrCorrModel.PredecessorOrders).
        /// </summary>
        public int? _customPartNumber;

        /// <summary>
        /// A value of zero or less adds nothing to PartNumber; e.g. Entity.RowNumber 2 with this
        /// set to 1 gives "031", and with 0 gives "03".
        /// </summary>
        public int _appendicePartNumber;

        /// <summary>
        /// The row's part number in the order documents: its 1-based, two-digit row number (or the
        /// custom one a predecessor carries), followed by the routing step appended to it, if any.
        /// </summary>
        public string PartNumber => $"{_customPartNumber ?? Entity.RowNumber + 1:00}{(_appendicePartNumber > 0 ? _appendicePartNumber.ToString() : string.Empty)}";


        /// <summary>
        /// legge la distinta base del prodotto e ne ricava i parametri per il calcolo delle quantitа minime
        /// </summary>
        public BomMinimumQuantityCalculationParams GetBomMinimumQuantityCalculationParams(ErpDatabaseContainer dbContext)
        {
            // Reused while the product is unchanged; a change of Entity.ProductId forces a reload
            // from the caller's context.
            if (_bomMinimumQuantityCalculationParams == null || _bomMinimumQuantityCalculationParams.ProductId != Entity.ProductId)
            {
                // Takes the first non-deleted BOM for the product; the caller's context is used
                // and is not disposed here.
                var bom = dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId).FirstOrDefault();

                if (bom == null)
                {
                    // The cache is cleared, so a product without a BOM returns null and the BOM is
                    // queried again on the next call.
                    _bomMinimumQuantityCalculationParams = null;
                    return _bomMinimumQuantityCalculationParams;
                }

                // The include paths load the routing materials, machines, flute definition and
                // FEFCO box read below, and the BomModel is disposed once the values are copied.
                using (var bomModel = new BomModel(bom.Id, dbContext, props : new List<string>
                {
                    "BomComponents.BomRouting.BomRoutingMaterials.Product",
                    "BomComponents.BomRouting.Machine",
                    "BomDetail.ProductionQuality.FluteDefinition",
                    "BomDetail.FefcoBox",
                }))
                {
                    _bomMinimumQuantityCalculationParams = new BomMinimumQuantityCalculationParams();

                    _bomMinimumQuantityCalculationParams.BoxWidth = bomModel.Entity.BomDetail.BoxWidth;
                    _bomMinimumQuantityCalculationParams.BoxLength = bomModel.Entity.BomDetail.BoxLength;
                    _bomMinimumQuantityCalculationParams.BoxHeight = bomModel.Entity.BomDetail.BoxHeight;
                    // The number of flutes is taken as the length of the flute definition code,
                    // with 0 when no definition exists.
                    _bomMinimumQuantityCalculationParams.FluteNumber = bomModel.Entity.BomDetail.ProductionQuality.FluteDefinition?.Code?.Length ?? 0;
                    _bomMinimumQuantityCalculationParams.FluteType = bomModel.Entity.BomDetail.ProductionQuality.FluteDefinition?.ExternalCode ?? string.Empty;
                    _bomMinimumQuantityCalculationParams.FefcoBox = bomModel.Entity.BomDetail.FefcoBox?.ExternalCode ?? string.Empty;
                    _bomMinimumQuantityCalculationParams.ColorsNumber = bomModel.BomColorsNumber;
                    _bomMinimumQuantityCalculationParams.SpecialColorsNumber = bomModel.BomSpecialColorsNumber;
                    _bomMinimumQuantityCalculationParams.PaintsNumber = bomModel.BomPaintsNumber;
                    _bomMinimumQuantityCalculationParams.M2Sheet = bomModel.Entity.BomDetail.M2Sheet;
                    _bomMinimumQuantityCalculationParams.M2Box = bomModel.ParsedM2Unit;
                    _bomMinimumQuantityCalculationParams.Dimension2 = (decimal)bomModel.Entity.BomDetail.SheetLength;
                    _bomMinimumQuantityCalculationParams.Dimension1 = (decimal)bomModel.Entity.BomDetail.SheetWidth;
                    _bomMinimumQuantityCalculationParams.PieceWidth = bomModel.Entity.BomDetail.PieceWidth;
                    _bomMinimumQuantityCalculationParams.PieceLength = bomModel.Entity.BomDetail.PieceLength;
                    _bomMinimumQuantityCalculationParams.BomNumberOut = bomModel.BomNumberOut;
                    _bomMinimumQuantityCalculationParams.QuantityPerBundle = bomModel.QuantityPerBundle;
                    _bomMinimumQuantityCalculationParams.QuantityPerPallet = bomModel.QuantityPerPallet;
                    _bomMinimumQuantityCalculationParams.GluePoints = bomModel.Entity.BomDetail.GluePoints;
                    _bomMinimumQuantityCalculationParams.QualityIsTreated = bomModel.Entity.BomDetail.ProductionQuality.IsTreated;
                    _bomMinimumQuantityCalculationParams.FefcoBoxCode = bomModel.Entity.BomDetail.FefcoBox?.Code ?? string.Empty;
                    _bomMinimumQuantityCalculationParams.ColorCoverage = bomModel.Entity.BomDetail.InkCoverage;

                    _bomMinimumQuantityCalculationParams.IsFirstProduction = bomModel.Entity.BomDetail.IsFirstProduction;

                    // A forced first production overrides the BOM detail flag to true, but never
                    // sets it to false.
                    if (bomModel.Entity.BomDetail.IsForcedFirstProduction)
                    {
                        _bomMinimumQuantityCalculationParams.IsFirstProduction = true;
                    }

                    _bomMinimumQuantityCalculationParams.MachineCodes = bomModel.MachineCodes;

                    _bomMinimumQuantityCalculationParams.ProductionQualityGrammage = Domain.Helpers.QualityHelper.GetGrammage(bomModel.Entity.BomDetail.ProductionQuality);
                    _bomMinimumQuantityCalculationParams.PaperType = Domain.Helpers.QualityHelper.GetPaperTypes(bomModel.Entity.BomDetail.ProductionQualityId, dbContext).Select(x => x.paperType.Code).ToList();
                    // HasCutter is true only when AllTools is non-null and has at least one tool.
                    _bomMinimumQuantityCalculationParams.HasCutter = bomModel.AllTools?.Any() == true;
                }
            }

            return _bomMinimumQuantityCalculationParams;
        }

        /// <summary>
        /// Loaded lazily on first access with only top-level, non-deleted entries ordered by Id;
        /// later database changes are not seen through this property.
        /// </summary>
        public static List<BomMinimumQuantity> BomMinimumQuantities
        {
            get
            {
                if (_bomMinimumQuantities == null)
                {
                    using (var dbConnetion = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _bomMinimumQuantities = dbConnetion.BomMinimumQuantities.Where(x => !x.IsDeleted && x.FatherBomMinimumQuantityId == null).OrderBy(x => x.Id).ToList();
                    }
                }

                return _bomMinimumQuantities;
            }
        }


        /// <summary>
        /// With no arguments, C# binds to this overload rather than the one with an optional
        /// entity, so such a call skips the empty-entity path below.
        /// </summary>
        public ProductionOrderRowModel()
        { }

        /// <summary>
        /// Loads the row with the given id through the caller's context.
        /// </summary>
        public ProductionOrderRowModel(int productionOrderRowId, ErpDatabaseContainer dbContext) : base(productionOrderRowId, dbContext)
        { }

        /// <summary>
        /// As above, with the given include paths loaded along with the row.
        /// </summary>
        public ProductionOrderRowModel(int productionOrderRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(productionOrderRowId, dbContext, includes)
        { }

        /// <summary>
        /// Wraps the given entity, or a new unsaved ProductionOrderRow when null is passed.
        /// </summary>
        public ProductionOrderRowModel(ProductionOrderRow entity = null) : base(entity ?? new ProductionOrderRow()) { }

        public decimal GetRollCutUnitQuantity()
        {
            // Opens and disposes its own context, handing the product id to BomHelper for the
            // calculation.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return Domain.Helpers.BomHelper.GetRollCutUnitQuantity(dbContext, Entity.ProductId);
            }
        }

        /// <summary>
        /// Copies the order's customer reference, reference date and reference row onto the row;
        /// nothing is saved here.
        /// </summary>
        public static void PopulateWithDefaults(ERP.Database.ProductionOrderRow productionOrderRow, ERP.Database.Order order)
        {
            productionOrderRow.CustomerReference = order.CustomerReference;
            productionOrderRow.CustomerReferenceDate = order.CustomerReferenceDate;
            productionOrderRow.CustomerReferenceRow = order.CustomerReferenceRow;
        }
    }
}
