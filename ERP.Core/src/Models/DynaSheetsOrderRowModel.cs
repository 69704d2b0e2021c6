/*
 * Edits one production order row of a sheets order and keeps three records in step: the production
 * row, its sales order row (same order id and row number) and the sheet's bill of materials.
 * Setters write each value to whichever of these carry it, re-run the pallet rules when a size,
 * quality or pallet type changes, and raise change notices for the derived prices. Pallet values
 * are read once from the row's first live routing and cached. On Save, a new row gets a product
 * from a matching or newly built BOM, and its routings are copied from that BOM. Price history,
 * notifications and estimates then follow, and Delete soft-deletes the row with its sales row and
 * dependents.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Windows;
using ERP.Domain.Extensions;
using System.Linq.Dynamic.Core;

namespace ERP.Core.Models
{
    public partial class DynaSheetsOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Fields

        private PriceComparison _priceComparison;
        /// <summary>
        /// Backing field for SalesOrderRow, which Initialize fills for a new row; Save adds it to
        /// the context, and ShippingDate, MeasureUnitId and Price read it with no null check.
        /// </summary>
        private SalesOrderRow _salesOrderRow;

        #endregion

        #region Constructors

        public DynaSheetsOrderRowModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a new ProductionOrderRow, so this constructor never leaves
        /// Entity null.
        /// </summary>
        public DynaSheetsOrderRowModel(ProductionOrderRow entity) : base(entity ?? new ProductionOrderRow()) { }

        public DynaSheetsOrderRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaSheetsOrderRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        /// <summary>
        /// The sales order row that goes with this production row (same order id and row number).
        /// </summary>
        public SalesOrderRow SalesOrderRow
        {
            get => _salesOrderRow;
            set
            {
                _salesOrderRow = value;
                NotifyPropertyChanged();
            }
        }

        #region Sheet, quality, pallet and price properties

        /// <summary>
        /// Built on first read of BomModel and kept for the model's life, unless the setter
        /// replaces it.
        /// </summary>
        private BomModel _bomModel;
        /// <summary>
        /// Null until MachineId is set; while null, MachineId falls back to the routings.
        /// </summary>
        private int? _machineId;
        private string _standardLabelType;
        private string _customLabelType;
        private int? _standardLabelQuantity;
        private int? _customLabelQuantity;
        /// <summary>
        /// Makes _readRoutingValues run its lookup at most once per model.
        /// </summary>
        private bool _routingValuesRead;
        /// <summary>
        /// These six fields cache the row's pallet values; they are filled from the first live
        /// routing, edited through the properties and copied back, in part, on Save.
        /// </summary>
        private int? _palletTypeId;
        private int? _sheetsPerStack;
        private int? _stacksPerPallet;
        private int? _quantityPerPallet;
        private int? _palletNumBundleLength;
        private int? _verticalBundlesPerPallet;
        /// <summary>
        /// Cached unit for the price getters; the MeasureUnitId setter clears it.
        /// </summary>
        private MeasureUnit _measureUnit;

        /// <summary>
        /// Use the sales roll size instead of the sheet width when prices are looked up.
        /// </summary>
        public static bool ShouldUseSalesRollSize => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize");

        /// <summary>
        /// The cutting machine of the second step, for sheets shorter than the machine's minimum
        /// length (setting holding the machine's id; none when empty).
        /// </summary>
        public static int? DefaultSheetsOrdersCuttingMachineId => _getIdSetting("ManufacturingInformations.SheetsOrdersDefaultCuttingMachineId");

        /// <summary>
        /// The product group of the semifinished sheet between the two steps (setting holding the
        /// group's id; none when empty).
        /// </summary>
        public static int? DefaultSheetsOrdersSemifinishedGoodProductGroupId => _getIdSetting("ManufacturingInformations.SheetsOrdersDefaultSemifinishedGoodProductGroupId");

        /// <summary>
        /// Returns null when the setting can't be parsed as an int; for example "12" gives 12, and
        /// any text that is not a number gives null.
        /// </summary>
        private static int? _getIdSetting(string path)
        {
            return int.TryParse(AppSettings.GetValue(path), out var id) ? id : (int?)null;
        }

        /// <summary>
        /// The bill of materials of the row's sheet: the product's one for a saved row, else a new
        /// one that the sheet's qualities and sizes are written to and that is saved with the row.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                // Built lazily, so a model that never touches the BOM never queries for it.
                if (_bomModel == null)
                {
                    Bom bom = null;

                    // A new row, or one with no product, gets an empty Bom instead of a lookup.
                    if (!Entity.IsNew && !Entity.ProductId.IsNullOrZero())
                    {
                        // The lookup runs in its own short-lived context, so BomDetail, score
                        // types and component routings are included eagerly; they have to be
                        // loaded before that context is disposed.
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Takes the first BOM for the product that is not deleted.
                            bom = dbContext.Boms.Include("BomDetail").Include("BomScoreTypes").Include("BomComponents.BomRouting").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault();
                        }
                    }

                    _bomModel = new BomModel(bom ?? new Bom());
                }

                return _bomModel;
            }
            set
            {
                _bomModel = value;
                NotifyPropertyChanged();
            }
        }

        public int RowNumber => Entity.RowNumber;

        public int RequestQualityId
        {
            // The request quality is kept only on the BOM; unlike ProductionQualityId, it is not
            // copied to the production row.
            get => BomModel.RequestQualityId;
            set
            {
                BomModel.RequestQualityId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The quality produced; the production row carries it too, and the pallet and stack
        /// counts follow it.
        /// </summary>
        public int ProductionQualityId
        {
            get => BomModel.ProductionQualityId;
            set
            {
                BomModel.ProductionQualityId = value;
                Entity.QualityId = value;
                // Runs after both stores are set, because the pallet rules read
                // ProductionQualityId; they may overwrite StacksPerPallet, SheetsPerStack and the
                // pallet quantity.
                _managePalletNumBundle();
                NotifyPropertyChanged();
                // MaxSheetsPerStack is derived from the quality, so its notice goes out here.
                NotifyPropertyChanged(nameof(MaxSheetsPerStack));
            }
        }

        /// <summary>
        /// The most sheets a stack may hold: the production quality's flute limit.
        /// </summary>
        public int? MaxSheetsPerStack => _getProductionQuality()?.FluteDefinition?.MaxSheetsPerStack;

        public int SheetWidth
        {
            get => Entity.SheetWidth;
            set
            {
                Entity.SheetWidth = value;
                // The width is also written to the BOM, because the BOM carries the sheet sizes
                // that take part in matching or building it on save.
                BomModel.SheetWidth = value;
                // The pallet rules depend on width and length, so they run again on every size
                // change.
                _managePalletNumBundle();
                NotifyPropertyChanged();
                // The sheet area feeds PricePerUnit and PricePerM2, so the derived prices are
                // renotified.
                _notifyPrices();
            }
        }

        public int SheetLength
        {
            get => Entity.SheetLength;
            set
            {
                Entity.SheetLength = value;
                BomModel.SheetLength = value;
                _managePalletNumBundle();
                NotifyPropertyChanged();
                _notifyPrices();
            }
        }

        public int? SalesRollSize
        {
            // Kept only on the BOM detail; it takes part in matching an existing BOM on save.
            get => BomModel.Entity.BomDetail.SalesRollSize;
            set
            {
                BomModel.Entity.BomDetail.SalesRollSize = value;
                NotifyPropertyChanged();
            }
        }

        public bool NoTrimRequired
        {
            // Kept only on the BOM detail, and passed to the BOM match on save.
            get => BomModel.Entity.BomDetail.NoTrimRequired;
            set
            {
                BomModel.Entity.BomDetail.NoTrimRequired = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The certification, on the production row and on its sales row.
        /// </summary>
        public int? CertificationId
        {
            get => Entity.CertificationId;
            set
            {
                Entity.CertificationId = value;
                if (SalesOrderRow != null)
                    SalesOrderRow.CertificationId = value;
                // Also written to the BOM detail; the value is passed to the BOM match on save.
                BomModel.Entity.BomDetail.CertificationId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The declaration, on the production row and on its sales row.
        /// </summary>
        public int? DeclarationId
        {
            get => Entity.DeclarationId;
            set
            {
                Entity.DeclarationId = value;
                if (SalesOrderRow != null)
                    SalesOrderRow.DeclarationId = value;
                // As with CertificationId, the BOM detail gets the value too, and it takes part in
                // the BOM match.
                BomModel.Entity.BomDetail.DeclarationId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The four label values live only in this model; they are passed to the BOM match and, for
        /// a new BOM, written to its detail.
        /// </summary>
        public string StandardLabelType
        {
            get => _standardLabelType;
            set
            {
                _standardLabelType = value;
                NotifyPropertyChanged();
            }
        }

        public string CustomLabelType
        {
            get => _customLabelType;
            set
            {
                _customLabelType = value;
                NotifyPropertyChanged();
            }
        }

        public int? StandardLabelQuantity
        {
            get => _standardLabelQuantity;
            set
            {
                _standardLabelQuantity = value;
                NotifyPropertyChanged();
            }
        }

        public int? CustomLabelQuantity
        {
            get => _customLabelQuantity;
            set
            {
                _customLabelQuantity = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The machine the sheet is made on: the one chosen, else that of the row's first routing.
        /// </summary>
        public int MachineId
        {
            // Example: with no machine chosen and live routings of Sequence 2 (machine 7) and
            // Sequence 0 (machine 3), the result is 3. With no live routings the result is 0.
            get => _machineId ?? Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => (int?)x.MachineId).FirstOrDefault() ?? 0;
            set
            {
                _machineId = value;
                NotifyPropertyChanged();
                // Machine and MachineMeasure are both queried by MachineId, so their notices go
                // out with it.
                NotifyPropertyChanged(nameof(Machine));
                NotifyPropertyChanged(nameof(MachineMeasure));
            }
        }

        /// <summary>
        /// Each read opens a new context and queries the database.
        /// </summary>
        public Machine Machine
        {
            get
            {
                // Returns null when no machine has MachineId, as with the fallback value 0.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Machines.Where(x => x.Id == MachineId).FirstOrDefault();
            }
        }

        public MachineMeasure MachineMeasure
        {
            get
            {
                // Takes the first non-deleted measure of the machine, using a fresh query on each
                // read.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.MachineMeasures.Where(x => x.MachineId == MachineId && !x.IsDeleted).FirstOrDefault();
            }
        }

        /// <summary>
        /// A saved row's pallet values start from its first routing; the edits are written back to
        /// that routing on save.
        /// </summary>
        private void _readRoutingValues()
        {
            if (_routingValuesRead)
                return;

            // The flag is set before the lookup, so a row with no live routing is not scanned
            // again; its pallet fields stay null.
            _routingValuesRead = true;
            // Takes the first live routing in collection order, not ordered by Sequence as
            // MachineId is.
            var routing = Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).FirstOrDefault();
            if (routing == null)
                return;

            _palletTypeId = routing.PalletTypeId;
            // QuantityPerBundle maps to sheets per stack and LayersPerPallet maps to stacks per
            // pallet; Save maps them back the same way.
            _sheetsPerStack = routing.QuantityPerBundle;
            _stacksPerPallet = routing.LayersPerPallet;
            _quantityPerPallet = routing.QuantityPerPallet;
            _palletNumBundleLength = routing.PalletNumBundleLength;
            _verticalBundlesPerPallet = routing.VerticalBundlesPerPallet;
        }

        public int? PalletTypeId
        {
            // Every getter and setter reads the routing first. Without that, a setter's value
            // would be overwritten the first time a getter loaded the routing.
            get { _readRoutingValues(); return _palletTypeId; }
            set
            {
                _readRoutingValues();
                _palletTypeId = value;
                // A new pallet type changes which palletization rule applies, so the pallet counts
                // are recomputed.
                _managePalletNumBundle();
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Sheets per stack; the pallet quantity is stacks times sheets (a missing count as 0).
        /// </summary>
        public int? SheetsPerStack
        {
            get { _readRoutingValues(); return _sheetsPerStack; }
            set
            {
                _readRoutingValues();
                _sheetsPerStack = value;
                // The total goes through the QuantityPerPallet property so that its notice fires.
                // Example: 50 sheets and 4 stacks give 200; with stacks still null it gives 0.
                QuantityPerPallet = (SheetsPerStack ?? 0) * (StacksPerPallet ?? 0);
                NotifyPropertyChanged();
            }
        }

        public int? StacksPerPallet
        {
            get { _readRoutingValues(); return _stacksPerPallet; }
            set
            {
                _readRoutingValues();
                _stacksPerPallet = value;
                // Same product as in SheetsPerStack: 4 stacks of 50 sheets give 200.
                QuantityPerPallet = (StacksPerPallet ?? 0) * (SheetsPerStack ?? 0);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Can be set directly, but the next change to sheets or stacks recomputes it.
        /// </summary>
        public int? QuantityPerPallet
        {
            get { _readRoutingValues(); return _quantityPerPallet; }
            set
            {
                _readRoutingValues();
                _quantityPerPallet = value;
                NotifyPropertyChanged();
            }
        }

        public int? PalletNumBundleLength
        {
            // Save copies only the pallet type, sheets, stacks and pallet quantity back to an
            // existing routing; for a new row the routing values come from the BOM cycle, which is
            // built from this value.
            get { _readRoutingValues(); return _palletNumBundleLength; }
            set
            {
                _readRoutingValues();
                _palletNumBundleLength = value;
                NotifyPropertyChanged();
            }
        }

        public int? VerticalBundlesPerPallet
        {
            // Passed to the routing cycle built for a new row; Save does not copy it to an
            // existing routing.
            get { _readRoutingValues(); return _verticalBundlesPerPallet; }
            set
            {
                _readRoutingValues();
                _verticalBundlesPerPallet = value;
                NotifyPropertyChanged();
            }
        }

        public string CustomerReference
        {
            get => Entity.CustomerReference;
            set
            {
                Entity.CustomerReference = value;
                // The sales row gets the same reference when it exists; the same mirroring applies
                // to the reference date and row.
                if (SalesOrderRow != null)
                    SalesOrderRow.CustomerReference = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime? CustomerReferenceDate
        {
            get => Entity.CustomerReferenceDate;
            set
            {
                Entity.CustomerReferenceDate = value;
                if (SalesOrderRow != null)
                    SalesOrderRow.CustomerReferenceDate = value;
                NotifyPropertyChanged();
            }
        }

        public int? CustomerReferenceRow
        {
            get => Entity.CustomerReferenceRow;
            set
            {
                Entity.CustomerReferenceRow = value;
                if (SalesOrderRow != null)
                    SalesOrderRow.CustomerReferenceRow = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime ProductionDate
        {
            get => Entity.ProductionDate;
            set
            {
                // The production date is kept only on the production row.
                Entity.ProductionDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The sales row's shipping date; a row with a single delivery ships it on that date.
        /// </summary>
        public DateTime ShippingDate
        {
            // This property reads the sales row directly, so it needs SalesOrderRow to be set.
            get => SalesOrderRow.ShippingDate;
            set
            {
                SalesOrderRow.ShippingDate = value;
                var deliveries = SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).ToList();
                // With zero or several live deliveries, none of them is changed; only the sales
                // row's date moves.
                if (deliveries.Count == 1)
                    deliveries[0].ShippingDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The quantity ordered, on the production row and on its sales row.
        /// </summary>
        public decimal Quantity
        {
            // A present sales row wins, so before Initialize the entity's quantity is shown.
            get => SalesOrderRow?.Quantity ?? Entity.Quantity;
            set
            {
                Entity.Quantity = value;
                if (SalesOrderRow != null)
                    SalesOrderRow.Quantity = value;
                NotifyPropertyChanged();
                // PricePerUnit returns 0 while the quantity is 0, so the prices are renotified.
                _notifyPrices();
            }
        }

        public int MeasureUnitId
        {
            // The unit exists only on the sales row, which must be set.
            get => SalesOrderRow.MeasureUnitId;
            set
            {
                SalesOrderRow.MeasureUnitId = value;
                // The cache is cleared so the next price read queries the unit again, even when
                // the id is unchanged.
                _measureUnit = null;
                NotifyPropertyChanged();
                _notifyPrices();
            }
        }

        /// <summary>
        /// The sales row's price, in the row's measure unit.
        /// </summary>
        public decimal Price
        {
            get => SalesOrderRow.Price;
            set => _setPrice(value);
        }

        private MeasureUnit MeasureUnit
        {
            get
            {
                // The cache is reloaded when it is empty or holds another id. An id with no unit
                // gives null and is queried again on every read.
                if (_measureUnit == null || _measureUnit.Id != MeasureUnitId)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _measureUnit = dbContext.MeasureUnits.Where(x => x.Id == MeasureUnitId).FirstOrDefault();
                }

                return _measureUnit;
            }
        }

        /// <summary>
        /// Area of one sheet (m²); sizes are millimetres.
        /// </summary>
        private decimal _sheetM2 => (decimal)SheetWidth * SheetLength / 1000000M;

        /// <summary>
        /// The price of one sheet, by the row's measure unit: as is per unit, times the sheet area
        /// per m², times the sheet's weight per kg.
        /// </summary>
        public decimal PricePerUnit
        {
            get
            {
                // A missing unit or a zero quantity gives 0, as does any unit type other than the
                // three cases below.
                if (MeasureUnit != null && Quantity != 0)
                {
                    switch (MeasureUnit.Type)
                    {
                        case 0:
                            return Price;
                        case 4:
                            // Example: an area of 0.96 at a price of 2.50 gives 2.40 per sheet.
                            return _sheetM2 * Price;
                        case 7:
                            // ConaiWeight is divided by 1000 before the multiplication; for
                            // example a weight of 500 at a price of 2.00 gives 1.00.
                            return BomModel.ConaiWeight / 1000 * Price;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// The price per m² of sheet.
        /// </summary>
        public decimal PricePerM2 => _sheetM2 != 0 ? PricePerUnit / _sheetM2 : 0;

        /// <summary>
        /// The price per net m², on the net area of one unit.
        /// </summary>
        public decimal PricePerNetM2 => BomModel.M2Unit != 0 ? PricePerUnit / BomModel.M2Unit : 0;

        /// <summary>
        /// The three prices are computed on read and never stored, so any input they depend on must
        /// raise these names.
        /// </summary>
        private void _notifyPrices()
        {
            NotifyPropertyChanged(nameof(PricePerM2));
            NotifyPropertyChanged(nameof(PricePerUnit));
            NotifyPropertyChanged(nameof(PricePerNetM2));
        }

        /// <summary>
        /// Sets a new row up on its order: the next row number, the order's references, and a
        /// sales row of the same number with the customer's sheets unit and one delivery.
        /// </summary>
        public void Initialize(DynaSheetsOrderModel orderModel, ErpDatabaseContainer dbContext)
        {
            var order = orderModel.Entity;
            // The sales row created below reuses this id as its SalesOrderId; GetSalesOrderRow and
            // Delete find the pair by that shared id and the row number.
            Entity.ProductionOrderId = order.Id;
            // An unsaved order counts its live rows in memory, and a saved one counts them in the
            // database. For example, two live rows give RowNumber 2 and JobNumber 3.
            Entity.RowNumber = order.IsNew
                ? order.ProductionOrderRows.Count(x => !x.IsDeleted)
                : dbContext.ProductionOrderRows.Count(x => x.ProductionOrderId == order.Id && !x.IsDeleted);
            Entity.JobNumber = Entity.RowNumber + 1;
            Entity.JobRowNumber = 1;
            Entity.ShouldSync = true;
            Entity.ProductionDate = DateTime.Today;
            ProductionOrderRowModel.PopulateWithDefaults(Entity, order);

            var salesOrderRow = new SalesOrderRow
            {
                SalesOrderId = order.Id,
                RowNumber = Entity.RowNumber,
                ShippingDate = DateTime.Today,
                OriginalDate = DateTime.Today
            };
            SalesOrderRowModel.PopulateWithDefaults(salesOrderRow, order);

            // The customer's default sheets unit first, else the unit whose code the setting gives.
            var customer = dbContext.Customers.FirstOrDefault(x => x.Id == order.CustomerId);
            // 0 when the customer is not found or has no default sheets unit.
            salesOrderRow.MeasureUnitId = customer?.DefaultSheetsOrderMeasureUnitId ?? 0;
            if (salesOrderRow.MeasureUnitId.IsNullOrZero())
            {
                var defaultMeasureUnitCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultMeasureUnit");
                // When no live unit has the configured code, FirstOrDefault leaves the id at 0.
                salesOrderRow.MeasureUnitId = dbContext.MeasureUnits.Where(x => !x.IsDeleted && x.Code == defaultMeasureUnitCode).Select(x => x.Id).FirstOrDefault();
            }

            // The single delivery starts with the sales row's dates; the ShippingDate setter later
            // keeps them together while it stays the only one.
            var delivery = new Delivery
            {
                ShippingDate = salesOrderRow.ShippingDate,
                OriginalDate = salesOrderRow.ShippingDate
            };
            DeliveryModel.PopulateWithDefaults(delivery, order.CustomerId, salesOrderRow);
            // When the defaults leave no destination, the customer's first live destination is
            // used; with none, the id stays 0.
            if (delivery.DestinationId.IsNullOrZero())
            {
                delivery.DestinationId = dbContext.CustomersDestinations.Where(x => x.CustomerId == order.CustomerId && !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
            }

            salesOrderRow.Deliveries.Add(delivery);
            // Assigned through the property so that bound views are notified.
            SalesOrderRow = salesOrderRow;
        }

        #endregion

        /// <summary>
        /// The row's sales order row read from <paramref name="dbContext"/> with its deliveries: the
        /// sales order and the production order share an id. First throws when none matches.
        /// </summary>
        public SalesOrderRow GetSalesOrderRow(ErpDatabaseContainer dbContext)
        {
            return dbContext.SalesOrderRows.Where(x => x.SalesOrderId == Entity.ProductionOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).Include("Deliveries").First();
        }

        /// <summary>
        /// Keeps the SalesOrderRowPrices history of a sales row, saving each change at once. A new
        /// sales row gets one entry dated today. Otherwise nothing happens when the latest entry
        /// already has this price; when it is recent enough, it is overwritten, and if not, a new
        /// entry is added.
        /// </summary>
        internal static void UpdatePriceHistory(ErpDatabaseContainer dbContext, SalesOrderRow salesOrderRow, decimal price)
        {
            if (salesOrderRow.IsNew)
            {
                var salesOrderRowPrice = new SalesOrderRowPrice
                {
                    SalesOrderRowId = salesOrderRow.Id,
                    Price = price,
                    EffectiveDate = DateTime.Today,
                    UserId = SessionHandler.CurrentSession?.UserId,
                    IsDeleted = false
                };

                dbContext.SalesOrderRowPrices.Add(salesOrderRowPrice);
                // Saved immediately, so the entry exists even if the caller saves nothing more.
                dbContext.SaveChanges();

                return;
            }

            var priceHistories = dbContext.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRow.Id).ToList();

            // All on an empty list is true, but then the projection has nothing to change. When
            // every entry is 0 and the row has a price, the entries take the row's price; ToList
            // forces the Select to run, and dbContext tracks the changes until its next
            // SaveChanges.
            if (priceHistories.All(x => x.Price == decimal.Zero) && salesOrderRow.Price != decimal.Zero)
            {
                priceHistories.Select(x =>
                {
                    x.Price = salesOrderRow.Price;

                    return x;
                }).ToList();
            }

            // This query returns the instances dbContext already tracks, so entries changed above
            // compare with their new price. Example: all entries 0, row price 10, argument 10
            // gives an immediate return.
            var priceHistory = dbContext.SalesOrderRowPrices.Where(x => x.SalesOrderRowId == salesOrderRow.Id && !x.IsDeleted).OrderByDescending(x => x.EffectiveDate).FirstOrDefault();

            if (priceHistory != null)
            {
                if (priceHistory.Price == price)
                {
                    return;
                }

                // Per-minute mode overwrites only an entry from the same date, hour and minute.
                // Example: an entry at 10:15:40 and a change at 10:15:55 overwrite it, while a
                // change at 10:16:05 adds a new entry.
                if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldUpdatePriceHistoryByTime"))
                {
                    if (priceHistory.EffectiveDate.Date == DateTime.Now.Date)
                    {
                        if (priceHistory.EffectiveDate.Hour == DateTime.Now.Hour)
                        {
                            if (priceHistory.EffectiveDate.Minute == DateTime.Now.Minute)
                            {
                                priceHistory.Price = price;
                                priceHistory.UserId = SessionHandler.CurrentSession?.UserId;

                                dbContext.SaveChanges();

                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Per-day mode overwrites any entry dated today, including the midnight-dated
                    // entry of a new row.
                    if (priceHistory.EffectiveDate.Date == DateTime.Today.Date)
                    {
                        priceHistory.Price = price;
                        priceHistory.UserId = SessionHandler.CurrentSession?.UserId;

                        dbContext.SaveChanges();

                        return;
                    }
                }
            }

            // Stamped with the current time, so a later per-minute comparison can match it.
            var salesOrderRowPriceNew = new SalesOrderRowPrice
            {
                SalesOrderRowId = salesOrderRow.Id,
                Price = price,
                EffectiveDate = DateTime.Now,
                UserId = SessionHandler.CurrentSession?.UserId,
                IsDeleted = false
            };

            dbContext.SalesOrderRowPrices.Add(salesOrderRowPriceNew);
            dbContext.SaveChanges();
        }

        public override ProductionOrderRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is new to this context, so both the sales row and the production
            // row are added, and one SaveChanges inserts them together.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.SalesOrderRows.Add(SalesOrderRow);
                dbContext.ProductionOrderRows.Add(Entity);
            }

            if (!Entity.IsNew)
            {
                // An existing row copies the four pallet values back to its first live routing,
                // which is the one _readRoutingValues read; only values that differ are assigned.
                var lastProductionOrderRowRouting = Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).FirstOrDefault();

                if (lastProductionOrderRowRouting != null)
                {
                    if (lastProductionOrderRowRouting.PalletTypeId != PalletTypeId)
                    {
                        lastProductionOrderRowRouting.PalletTypeId = PalletTypeId;
                    }

                    if (lastProductionOrderRowRouting.QuantityPerBundle != SheetsPerStack)
                    {
                        lastProductionOrderRowRouting.QuantityPerBundle = SheetsPerStack;
                    }

                    if (lastProductionOrderRowRouting.LayersPerPallet != StacksPerPallet)
                    {
                        lastProductionOrderRowRouting.LayersPerPallet = StacksPerPallet;
                    }

                    if (lastProductionOrderRowRouting.QuantityPerPallet != QuantityPerPallet)
                    {
                        lastProductionOrderRowRouting.QuantityPerPallet = QuantityPerPallet;
                    }
                }
            }

            if (Entity.IsNew)
            {
                // Sets ProductId on both rows from a matching or newly saved BOM, and returns that
                // BOM's routings.
                _createOrSetProductId(out var savedBomRoutings);

                if (Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Any())
                {
                    // Any routings already on the row are dropped, so the row ends up with exactly
                    // the saved BOM's cycle.
                    dbContext.ProductionOrderRowRoutings.RemoveRange(Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted));
                }

                foreach (var bomRouting in savedBomRoutings)
                {
                    Entity.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting
                    {
                        Sequence = bomRouting.Sequence - 1,

                        MachineId = bomRouting.MachineId,

                        NumberIn = bomRouting.NumberIn,

                        NumberOut = bomRouting.NumberOut,

                        ProductGroupIdIn = bomRouting.ProductGroupIdIn,

                        ProductGroupIdOut = bomRouting.ProductGroupIdOut,

                        QuantityPerBundle = bomRouting.QuantityPerBundle,

                        LayersPerPallet = bomRouting.LayersPerPallet,

                        BundlesPerLayer = bomRouting.BundlesPerLayer,

                        VerticalBundlesPerPallet = bomRouting.VerticalBundlesPerPallet,

                        QuantityPerPallet = bomRouting.QuantityPerPallet,

                        PalletTypeId = bomRouting.PalletTypeId,

                        IsPalletStrapped = bomRouting.IsPalletStrapped,

                        IsPalletWrapped = bomRouting.IsPalletWrapped,

                        PalletNumBundleLength = bomRouting.PalletNumBundleLength,
                    });
                }
            }

            // Evaluated before SaveChanges, on the unsaved state of the sales row.
            var shouldSendAdvancedInvoiceNotifications = _shouldSendAdvancedInvoiceNotifications(SalesOrderRow);
            var saveChanges = dbContext.SaveChanges();

            // Price history, notifications and estimates run when SaveChanges reports any affected
            // entry, since the production row is saved with its sales row and routings. Zero
            // returns null.
            if (saveChanges > 0)
            {
                // Price here is the sales row's price.
                UpdatePriceHistory(dbContext, SalesOrderRow, Price);

                if (shouldSendAdvancedInvoiceNotifications)
                {
                    SendAdvancedInvoiceNotifications(SalesOrderRow);
                }

                if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldSaveEstimatesInOrderSave"))
                {
                    _manageEstimate(dbContext);
                }

                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by this model's entity id.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context is created only when none is passed, and only that one is disposed in the
            // finally block.
            bool shouldDisposeDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeDbContext = true;
            }

            // First throws when no row has this id.
            var productionOrderRow = dbContext.ProductionOrderRows.Include("ProductionOrderRowRoutings").Include("Deliveries").Where(x => x.Id == id).First();

            if (!productionOrderRow.EstimateId.IsNullOrZero())
            {
                // Estimates are removed outright, while the rows themselves are only flagged
                // IsDeleted.
                var estimateModel = new EstimateModel(productionOrderRow.EstimateId.Value, dbContext);

                dbContext.Estimates.Remove(estimateModel.Entity);
            }

            foreach (var delivery in productionOrderRow.Deliveries)
            {
                delivery.IsDeleted = true;
            }

            foreach (var productionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings)
            {
                productionOrderRowRouting.IsDeleted = true;
            }

            productionOrderRow.IsDeleted = true;

            // The sales row is matched by order id, row number and product id; First throws when
            // none is live.
            var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.SalesOrderId == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber && x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).Include("Deliveries").Include("Charges").First();

            if (!salesOrderRow.EstimateId.IsNullOrZero())
            {
                var estimateModel = new EstimateModel(salesOrderRow.EstimateId.Value, dbContext);

                dbContext.Estimates.Remove(estimateModel.Entity);
            }

            foreach (var delivery in salesOrderRow.Deliveries)
            {
                delivery.IsDeleted = true;
            }

            foreach (var charge in salesOrderRow.Charges)
            {
                charge.IsDeleted = true;
            }

            salesOrderRow.IsDeleted = true;

            // The document number is read before saving, for the sync check below.
            var documentNumber = dbContext.Orders.Where(x => x.Id == productionOrderRow.ProductionOrderId).Select(x => x.DocumentNumber).First();
            try
            {
                var saveChanges = dbContext.SaveChanges();

                if (saveChanges > 0)
                {
                    // A document number containing "###" skips the sync log, and the method
                    // returns false even though the changes were saved.
                    if (!documentNumber.Contains("###"))
                    {
                        // Writes a work-order sync entry keyed by this model's Entity.Id.
                        SyncDataLog.Write(dbContext, DrDataTransferClass.WorkOrder, Entity.Id);

                        return true;
                    }
                }

                return false;
            }
            finally
            {
                if (shouldDisposeDbContext)
                {
                    dbContext.Dispose();
                }
            }

        }

        private void _createOrSetProductId(out List<BomRouting> savedBomRoutings)
        {
            // The BOM lookup and any new BOM use this private context, which is disposed when the
            // method returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
            Bom savedBom = null;
            var productionQuality = _getProductionQuality();
            // The machine's materials decide the input and output product groups, and the output
            // group decides the category.
            var machineMaterials = _getMachineMaterials();
            var productGroupInId = ProductGroupModel.GetSheetsProductGroupInId(machineMaterials);
            var productGroupOutId = ProductGroupModel.GetSheetsProductGroupOutId(dbContext, productionQuality, machineMaterials);
            var productCategoryId = ProductCategoryModel.GetSheetsProductCategoryId(dbContext, productionQuality, productGroupOutId);
            // Builds the routing cycle from the machine, sheet length, groups and current pallet
            // values.
            var bomRoutings = GetSheetsOrdersCycleFromMachineId(MachineId, SheetLength, productGroupInId, productGroupOutId, dbContext, PalletTypeId, SheetsPerStack, StacksPerPallet, QuantityPerPallet, PalletNumBundleLength, VerticalBundlesPerPallet);

                // The length searched for is the sheet length times the last routing's NumberOut.
                // For example, 600 with NumberOut 2 gives 1200. Last throws on an empty cycle.
                var detectedLength = SheetLength * bomRoutings.Last().NumberOut;

            // A BOM matching every sheet, label and routing value supplies its product; otherwise
            // a new BOM and product are built.
            if (TryGetExistentSheetsBom(
                RequestQualityId,
                ProductionQualityId,
                detectedLength,
                SheetWidth,
                NoTrimRequired,
                CertificationId,
                DeclarationId,
                SalesRollSize,
                bomRoutings,
                BomModel.Entity.BomScoreTypes.ToList(),
                StandardLabelType,
                CustomLabelType,
                StandardLabelQuantity,
                CustomLabelQuantity,
                out savedBom))
            {
                Entity.ProductId = savedBom.ProductId;
                SalesOrderRow.ProductId = savedBom.ProductId;
            }
            else
            {
                var newProductId = _buildAndSaveBom(dbContext, bomRoutings, productCategoryId, out savedBom);

                Entity.ProductId = newProductId;
                SalesOrderRow.ProductId = newProductId;
            }

            // The saved BOM's routing components are read in Sequence order, for Save to copy onto
            // the row.
            savedBomRoutings = dbContext.BomComponents.Where(x => x.BomId == savedBom.Id && !x.IsDeleted && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting).ToList();
            }
        }

        /// <summary>
        /// Runs the same chain as _createOrSetProductId and returns the length that the BOM match
        /// would use, without reading or saving any BOM.
        /// </summary>
        public int GetComparisonSheetLength(ErpDatabaseContainer dbContext)
        {
            var productionQuality = _getProductionQuality();
            var machineMaterials = _getMachineMaterials();
            var productGroupInId = ProductGroupModel.GetSheetsProductGroupInId(machineMaterials);
            var productGroupOutId = ProductGroupModel.GetSheetsProductGroupOutId(dbContext, productionQuality, machineMaterials);
            var productCategoryId = ProductCategoryModel.GetSheetsProductCategoryId(dbContext, productionQuality, productGroupOutId);
            var bomRoutings = GetSheetsOrdersCycleFromMachineId(MachineId, SheetLength, productGroupInId, productGroupOutId, dbContext, PalletTypeId, SheetsPerStack, StacksPerPallet, QuantityPerPallet, PalletNumBundleLength, VerticalBundlesPerPallet);

            return SheetLength * bomRoutings.Last().NumberOut;
        }

        private int _buildAndSaveBom(ErpDatabaseContainer dbContext, List<BomRouting> bomRoutings, int productCategoryId, out Bom savedBom)
        {
            // Fills the sheet details of the BOM before the category and labels are set on it.
            BomModel.SetSheetsBomDetails(BomModel);

            BomModel.Entity.BomDetail.ProductCategoryId = productCategoryId;

            BomModel.Entity.BomDetail.StandardLabelType = StandardLabelType;
            BomModel.Entity.BomDetail.StandardLabelQuantity = StandardLabelQuantity;
            BomModel.Entity.BomDetail.CustomLabelType = CustomLabelType;
            BomModel.Entity.BomDetail.CustomLabelQuantity = CustomLabelQuantity;

            // The piece keeps the ordered sheet size; it is set before the sheet length may be
            // multiplied below.
            BomModel.PieceWidth = BomModel.SheetWidth;
            BomModel.PieceLength = BomModel.SheetLength;

            // With more than one routing, the BOM sheet is lengthened by the last step's
            // NumberOut. Example: 600 with NumberOut 2 gives a 1200 sheet and a 600 piece,
            // matching the length used in the search.
            if (bomRoutings.Count > 1)
            {
                var trimBomRouting = bomRoutings.Last();

                var numberOut = trimBomRouting.NumberOut;

                BomModel.SheetLength = BomModel.SheetLength * numberOut;
            }

            // Existing routing components are removed first, so a repeated build does not stack
            // routings; ToList copies the list so removing during the loop is allowed.
            foreach (var bomComponent in BomModel.Entity.BomComponents.Where(x => x.BomRouting != null).ToList())
            {
                BomModel.Entity.BomComponents.Remove(bomComponent);
            }

            foreach (var bomRouting in bomRoutings)
            {
                var bomComponent = new BomComponent
                {
                    BomRouting = bomRouting
                };

                BomModel.Entity.BomComponents.Add(bomComponent);
            }

            // Saved in the caller's context; the new product id is read from the entity after
            // saving.
            savedBom = BomModel.Save(dbContext);

            return BomModel.Entity.ProductId;
        }

        private List<MachineMaterial> _getMachineMaterials()
        {
            using (var machineMaterialModel = new MachineMaterialModel())
            {
                // Non-deleted materials of the current machine, with their product groups loaded.
                return machineMaterialModel.GetEntities(x => x.MachineId == MachineId && !x.IsDeleted, new List<string> { "Material.ProductGroups" }).ToList();
            }
        }

        private Quality _getProductionQuality()
        {
            using (var qualityModel = new QualityModel())
            {
                // Loads the quality together with its flute definition; MaxSheetsPerStack queries
                // it on every read.
                return qualityModel.GetEntity(ProductionQualityId, new List<string> { "FluteDefinition" });
            }
        }

        private void _manageProductionAndShippingDate()
        {
            // Runs only when machine load is enabled. Both dates then move to the earliest
            // production date for the machine, and ShippingDate also moves a sole delivery.
            if (DRUtils.IsMachineLoadEnabled)
            {
                var productionDate = ProductionOrderRowModel.GetMinProductionDate(Entity, new List<int> { MachineId });

                if (productionDate.HasValue)
                {
                    ProductionDate = productionDate.Value;
                    ShippingDate = productionDate.Value;
                }
            }
        }

        private void _manageEstimate(ErpDatabaseContainer dbContext)
        {
            try
            {
                // Rebuilds the estimate when there is none or when its quantity, destination or
                // marketed flag differ from the sales row.
                var estimate = dbContext.Estimates.Where(x => x.Id == SalesOrderRow.EstimateId).FirstOrDefault();
              int?  destinationId;
                // The first live delivery's destination is used; 0 becomes null so that it
                // compares with the estimate's nullable id.
                if (SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault() == 0)

                    destinationId= null; 
                       else

                    destinationId= SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault() ;
                var isMarketed = false;

                if (estimate == null || estimate.Quantity != SalesOrderRow.Quantity || estimate.DestinationId != destinationId || estimate.IsMarketed != isMarketed)
                {
                    var price = SalesOrderRow.Price;

                    // Except for the two customized variants, the price is divided by a non-zero
                    // exchange rate; for example 110 at 1.1 gives 100.
                    if (!CustomizedCode.IsGardano() && !CustomizedCode.IsQuameren() && !SalesOrderRow.ExchangeRateValue.IsNullOrZero())
                    {
                        price /= SalesOrderRow.ExchangeRateValue;
                    }

                    var estimateId = _buildEstimateAndGetId(dbContext, isMarketed, SalesOrderRow.ProductId, SalesOrderRow.Quantity, price, SalesOrderRow.MeasureUnitId, destinationId);

                    // The new estimate id goes on both rows and is saved at once.
                    SalesOrderRow.EstimateId = estimateId;
                    Entity.EstimateId = estimateId;

                    dbContext.SaveChanges();
                }
            }
            catch (Exception)
            {
            }
        }

        private int? _buildEstimateAndGetId(ErpDatabaseContainer dbContext, bool isMarketed, int productId, decimal quantity, decimal price, int measureUnitId, int? destinationId = null)
        {
            // First throws when the order is not in the database.
            var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
            var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).FirstOrDefault();

            // A product with no BOM gives id 0, and the method then returns null with no estimate
            // built.
            if (!((int?)bomId).IsNullOrZero())
            {
                return EstimateModel.BuildEstimateAndGetId(
                    isMarketed,
                    bomId,
                    quantity,
                    order.CustomerId,
                    order.Date,
                    price,
                    measureUnitId,
                    destinationId);
            }

            return null;
        }

        private void _managePalletNumBundle()
        {
            // With a pallet type set, the pallet rule gives the stack count and bundle length, and
            // the flute rule gives the sheets per stack; nothing changes unless both rules
            // succeed.
            if (!PalletTypeId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws when the order is not yet in the database.
                    var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();

                    if (order == null)
                    {
                        return;
                    }

                    var getValueOrDefault = PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(
                        PalletTypeId.GetValueOrDefault(),
                        SheetWidth,
                        SheetLength,
                        order.CustomerId,
                        ProductionQualityId,
                        true,
                        out var numBundle,
                        out var palletNumBundleLength);

                    if (getValueOrDefault)
                    {
                        // A missing quality or flute gives flute id 0.
                        var fluteId =
                            dbContext.Qualities.Where(x => x.Id == ProductionQualityId).Select(x => x.FluteId).FirstOrDefault().GetValueOrDefault();

                        var getValueOrDefault2 =
                            FluteDefinitionPalletizationRuleModel.TryGetSheetsSheetsPerStack(fluteId, SheetWidth, SheetLength, order.CustomerId, true,
                                out var sheetsPerStack);

                        if (getValueOrDefault2)
                        {
                            PalletNumBundleLength = palletNumBundleLength;
                            // Stacks are set before sheets; each setter recomputes the pallet
                            // quantity, so the final value uses both. Example: 4 stacks and 50
                            // sheets give 200.
                            StacksPerPallet = numBundle;
                            SheetsPerStack = sheetsPerStack;
                        }
                    }
                }
            }
            else
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstOrDefault here lets an order that is not yet saved end the method with
                    // no change.
                    var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).FirstOrDefault();

                    if (order == null)
                    {
                        return;
                    }

                    var fluteId =
                        dbContext.Qualities.Where(x => x.Id == ProductionQualityId).Select(x => x.FluteId).FirstOrDefault().GetValueOrDefault();

                    var getValueOrDefault2 =
                        FluteDefinitionPalletizationRuleModel.TryGetSheetsSheetsPerStack(fluteId, SheetWidth, SheetLength, order.CustomerId, true,
                            out var sheetsPerStack);

                    if (getValueOrDefault2)
                    {
                        // Without a pallet type, the pallet holds one stack, so the pallet
                        // quantity equals the sheets per stack from the flute rule.
                        StacksPerPallet = 1;
                        SheetsPerStack = sheetsPerStack;
                    }
                }
            }
        }
    }
}
