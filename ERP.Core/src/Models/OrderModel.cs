/*
 * Holds the editing state of one sheets-order row and turns it into stored sales and production
 * rows. Assigning ProductionOrderRowModel loads the saved row's BOM and builds BomAddViewModel.
 * Assigning SalesOrderRowModel wires change events and gives a new row its default discounts, unit
 * and first delivery. The pallet properties read and write the first routing of a saved production
 * row, while a new row keeps them in backing fields. The quality, size and trim properties go
 * through the BOM editor. BuildSheetsOrderRows then reuses or creates a matching BOM, adds the
 * row's routing, saves both rows and rebuilds the estimate, and the static helpers answer database
 * questions about existing production rows.
 */
namespace ERP.Core.Models {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Data.Entity;
    using System.Linq;
    using ERP.Core.Components;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities.String;
    using ZetaLongPaths;

    public partial class OrderModel {
        #region Fields

        /// <summary>
        /// Editor of the current production row's BOM, replaced through BuildBomAddViewModel on
        /// every ProductionOrderRowModel assignment. For a saved row it is the source of the
        /// quality ids, and for any row it holds the sheet size, trim flag and score types that
        /// BuildSheetsOrderRows matches on.
        /// </summary>
        private BomAddViewModel _bomAddViewModel;
        private IEnumerable<PalletModel> _consumedPalletModels;
        private int? _counterId;
        private bool? _entityIsNew;
        private string _firstProductDescription;
        private bool? _isPackage;
        private IEnumerable<PalletModel> _palletStatusModels;
        private ProductionOrderRowModel _productionOrderRowModel;
        private IEnumerable<ProductionOrderRowRoutingStatusModel> _productionOrderRowRoutingStatusModels;
        private int? _productionQualityId;
        /// <summary>
        /// Used as is only while there is no production row or it is still new; for a saved row the
        /// getter overwrites it from the first routing on every read.
        /// </summary>
        private int? _quantityPerPallet;
        private int? _requestQualityId;
        private SalesOrderRowModel _salesOrderRowModel;
        private int? _stacksPerPallet;
        private int? _sheetsPerStack;
        private int? _palletTypeId;
        /// <summary>
        /// Not nullable, so unlike the other pallet fields it keeps its last value when a saved row
        /// has no routing.
        /// </summary>
        private int _machineId;
        private bool _isCloned;
        private ObservableCollection<SalesOrderRowModel> _confirmationSalesOrderRowModels;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the stacks per pallet.
        /// </summary>
        public int? StacksPerPallet {
            // Reading has a side effect: for a saved production row the field is refreshed from
            // LayersPerPallet of the first routing, and becomes null if there is no routing. A new
            // row returns what was last set here.
            get {
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    this._stacksPerPallet = this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault()?.LayersPerPallet;
                }

                return this._stacksPerPallet;
            }

            // A new row only keeps the value locally; BuildSheetsOrderRows later copies it into
            // the routing it creates. A saved row without a routing also keeps it only in the
            // field.
            set {
                this._stacksPerPallet = value;
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    if (this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault() != null) {
                        this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault().LayersPerPallet = this._stacksPerPallet;
                    }
                }

                // Nulls count as 0, so the quantity is 0 until both sizes are known. Example: 5
                // stacks with SheetsPerStack at 200 gives 1000. For a saved row, SheetsPerStack is
                // read back from the routing here.
                this.QuantityPerPallet = (this._stacksPerPallet ?? 0) * (this.SheetsPerStack ?? 0);

                this.NotifyPropertyChanged("StacksPerPallet");
            }
        }

        /// <summary>
        /// Gets or sets the quantity per pallet.
        /// </summary>
        public int? QuantityPerPallet {
            // For a saved row this returns the routing's stored QuantityPerPallet, not a fresh
            // product of the two sizes, so it shows whatever the routing holds.
            get {
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    this._quantityPerPallet = this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault()?.QuantityPerPallet;
                }

                return this._quantityPerPallet;
            }

            // Both sizing setters call this setter, so a value typed here is replaced the next
            // time stacks or sheets change.
            set {
                this._quantityPerPallet = value;
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    if (this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault() != null) {
                        this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault().QuantityPerPallet = this._quantityPerPallet;
                    }
                }

                this.NotifyPropertyChanged("QuantityPerPallet");
            }
        }

        /// <summary>
        /// Gets or sets the sheets per stack.
        /// </summary>
        public int? SheetsPerStack {
            get {
                // As with the stacks per pallet, a saved row reads the first routing row.
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    this._sheetsPerStack = this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault()?.QuantityPerBundle;
                }

                return this._sheetsPerStack;
            }

            // Written to QuantityPerBundle of the first routing, the same column the getter reads,
            // so a saved row round-trips through the routing.
            set {
                this._sheetsPerStack = value;
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    if (this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault() != null) {
                        this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault().QuantityPerBundle = this._sheetsPerStack;
                    }
                }

                // The same product with the factors swapped. Example: 250 sheets and 4 stacks give
                // 1000, and with stacks unset it gives 0.
                this.QuantityPerPallet = (this._sheetsPerStack ?? 0) * (this.StacksPerPallet ?? 0);

                this.NotifyPropertyChanged("SheetsPerStack");
            }
        }

        /// <summary>
        /// Gets or sets the pallet type.
        /// </summary>
        public int? PalletTypeId {
            // Same read-through pattern as the sizes, but it takes no part in the quantity
            // formula.
            get {
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    this._palletTypeId = this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault()?.PalletTypeId;
                }

                return this._palletTypeId;
            }

            set {
                this._palletTypeId = value;
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    if (this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault() != null) {
                        this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault().PalletTypeId = this._palletTypeId;
                    }
                }

                this.NotifyPropertyChanged("PalletTypeId");
            }
        }

        /// <summary>
        /// Gets or sets the machine of the current row: its first routing row's once saved.
        /// </summary>
        public int MachineId {
            get {
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    // The ?? keeps the previous machine when a saved row has no routing, so the
                    // value never drops to null or 0 in that case.
                    this._machineId = this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault()?.MachineId ?? this._machineId;
                }

                return this._machineId;
            }

            set {
                this._machineId = value;
                // For a new row, the machine chosen here is not copied by BuildSheetsOrderRows.
                // That method takes the machine from the BOM's routing instead.
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew) {
                    if (this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault() != null) {
                        this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.FirstOrDefault().MachineId = this._machineId;
                    }
                }

                this.NotifyPropertyChanged("MachineId");
            }
        }

        /// <summary>
        /// Gets or sets the production quality. A saved row reads it from its BOM; choosing one
        /// also sets the requested quality.
        /// </summary>
        public int? ProductionQualityId {
            get {
                // Only a saved row with a loaded BOM model reads from the BOM. A new row keeps the
                // value chosen in the editor until BuildSheetsOrderRows writes it into a new BOM.
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew && this.BomAddViewModel?.Model != null) {
                    this._productionQualityId = this.BomAddViewModel.Model.ProductionQualityId;
                }

                return this._productionQualityId;
            }

            set {
                this._productionQualityId = value;
                // Choosing a production quality also overwrites the requested one. To keep them
                // different, set RequestQualityId after this.
                this._requestQualityId = value;
                this.NotifyPropertyChanged("ProductionQualityId");
                this.NotifyPropertyChanged("RequestQualityId");
                // ProductionQualityWarnings is computed from both ids on each read, so it is
                // announced whenever either id changes.
                this.NotifyPropertyChanged("ProductionQualityWarnings");
            }
        }

        /// <summary>
        /// Gets or sets the requested quality. A saved row reads it from its BOM.
        /// </summary>
        public int? RequestQualityId {
            get {
                // Same source rule as ProductionQualityId: the BOM wins for saved rows.
                if (this.ProductionOrderRowModel != null && !this.ProductionOrderRowModel.Entity.IsNew && this.BomAddViewModel?.Model != null) {
                    this._requestQualityId = this.BomAddViewModel.Model.RequestQualityId;
                }

                return this._requestQualityId;
            }

            set {
                this._requestQualityId = value;
                this.NotifyPropertyChanged("RequestQualityId");
                this.NotifyPropertyChanged("ProductionQualityWarnings");
            }
        }

        /// <summary>
        /// Gets or sets the sheet width, kept on the row's BOM.
        /// </summary>
        public int SheetWidth {
            // With no BOM view model the width reads 0 and the setter only raises the notice, so
            // the value is not kept anywhere.
            get => this.BomAddViewModel?.Model.SheetWidth ?? 0;
            set {
                if (this.BomAddViewModel?.Model != null) {
                    this.BomAddViewModel.Model.SheetWidth = value;
                }

                this.NotifyPropertyChanged("SheetWidth");
            }
        }

        /// <summary>
        /// Gets or sets the sheet length, kept on the row's BOM.
        /// </summary>
        public int SheetLength {
            get => this.BomAddViewModel?.Model.SheetLength ?? 0;
            set {
                if (this.BomAddViewModel?.Model != null) {
                    this.BomAddViewModel.Model.SheetLength = value;
                }

                this.NotifyPropertyChanged("SheetLength");
            }
        }

        /// <summary>
        /// Gets or sets whether the sheet needs no trim, kept on the row's BOM.
        /// </summary>
        public bool NoTrimRequired {
            // Reads false when the BOM has no BomDetail, and a write is dropped in that case.
            get => this.BomAddViewModel?.Model.Entity.BomDetail?.NoTrimRequired ?? false;
            set {
                if (this.BomAddViewModel?.Model.Entity.BomDetail != null) {
                    this.BomAddViewModel.Model.Entity.BomDetail.NoTrimRequired = value;
                }

                this.NotifyPropertyChanged("NoTrimRequired");
            }
        }

        /// <summary>
        /// Gets or sets the quantity of the current row, on its sales and production rows.
        /// </summary>
        public decimal Quantity {
            // Read only from the sales row, so it shows 0 when only a production row exists. A
            // write goes to both rows so the paired quantities stay equal.
            get => this.SalesOrderRowModel?.Entity.Quantity ?? 0;
            set {
                if (this.SalesOrderRowModel != null) {
                    this.SalesOrderRowModel.Entity.Quantity = value;
                }

                if (this.ProductionOrderRowModel != null) {
                    this.ProductionOrderRowModel.Entity.Quantity = value;
                }

                this.NotifyPropertyChanged("Quantity");
            }
        }

        /// <summary>
        /// Gets or sets the ProductionCustomerReference.
        /// </summary>
        public string ProductionCustomerReference {
            // With no production row this reads an empty string and a write is dropped.
            get => this.ProductionOrderRowModel?.Entity.CustomerReference ?? string.Empty;
            set {
                if (this.ProductionOrderRowModel != null) {
                    this.ProductionOrderRowModel.Entity.CustomerReference = value;
                }

                this.NotifyPropertyChanged("ProductionCustomerReference");
            }
        }

        /// <summary>
        /// Gets or sets the ProductionCustomerReferenceRow.
        /// </summary>
        public int? ProductionCustomerReferenceRow {
            get => this.ProductionOrderRowModel?.Entity.CustomerReferenceRow;
            set {
                if (this.ProductionOrderRowModel != null) {
                    this.ProductionOrderRowModel.Entity.CustomerReferenceRow = value;
                }

                this.NotifyPropertyChanged("ProductionCustomerReferenceRow");
            }
        }

        /// <summary>
        /// Gets or sets the ProductionCustomerReferenceDate.
        /// </summary>
        public DateTime? ProductionCustomerReferenceDate {
            get => this.ProductionOrderRowModel?.Entity.CustomerReferenceDate;
            set {
                if (this.ProductionOrderRowModel != null) {
                    this.ProductionOrderRowModel.Entity.CustomerReferenceDate = value;
                }

                this.NotifyPropertyChanged("ProductionCustomerReferenceDate");
            }
        }

        /// <summary>
        /// The document number a new order holds until it is numbered on save (one per user).
        /// </summary>
        public string EmptyDocumentNumber => "#######" + (SessionHandler.CurrentSession?.UserId ?? 0).ToString();

        /// <summary>
        /// Gets or sets whether the order was made as a copy of another.
        /// </summary>
        public bool IsCloned {
            get => this._isCloned;
            set {
                this._isCloned = value;
                this.NotifyPropertyChanged("IsCloned");
            }
        }

        public int? SeriesId {
            // Plain pass-through to the order entity, with a change notice.
            get => this.Entity.SeriesId;
            set {
                this.Entity.SeriesId = value;
                this.NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// Customer document reference + row number + date.
        /// </summary>
        public string CustomerReferenceString {
            get {
                // Pieces are joined only when present. Example: reference "R1" with row 3 and no
                // date gives "R1 / 3". A null reference with row 3 gives " / 3", and all three
                // null gives null.
                var result = this.Entity.CustomerReference;
                if (this.Entity.CustomerReferenceRow != null)
                    result += " / " + this.Entity.CustomerReferenceRow.ToString();
                if (this.Entity.CustomerReferenceDate.HasValue)
                    result += string.Format(" - {0:dd/MM/yyyy}", this.Entity.CustomerReferenceDate);
                return result;
            }
        }

        /// <summary>
        /// The order's production rows not deleted, by row number.
        /// </summary>
        public List<ProductionOrderRowModel> ProductionOrderRowModels => this.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber).Select(x => new ProductionOrderRowModel(x)).ToList();

        /// <summary>
        /// The order's sales rows not deleted, by row number.
        /// </summary>
        public List<SalesOrderRowModel> SalesOrderRowModels => this.Entity.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber).Select(x => new SalesOrderRowModel(x)).ToList();

        /// <summary>
        /// The order's rows: each sales row with the production row of the same number.
        /// </summary>
        public List<OrderRowModel> OrderRows {
            get {
                // Deleted rows are dropped and both lists are materialised, so the pairing below
                // runs in memory.
                var salesOrderRows = this.Entity.SalesOrderRows.Where(x => !x.IsDeleted).ToList();
                var productionOrderRows = this.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList();

                // Pairs rows by row number over the union of both sides, so a row present on one
                // side only still gets an entry, with the other side null. Example: sales rows 1
                // and 2 with production rows 2 and 3 give entries 1, 2 and 3. Each read builds new
                // OrderRow objects.
                return salesOrderRows.Select(x => x.RowNumber).Union(productionOrderRows.Select(x => x.RowNumber)).OrderBy(x => x)
                    .Select(rowNumber => new OrderRowModel(new OrderRow {
                        RowNumber = rowNumber,
                        Order = this.Entity,
                        SalesOrderRow = salesOrderRows.FirstOrDefault(x => x.RowNumber == rowNumber),
                        ProductionOrderRow = productionOrderRows.FirstOrDefault(x => x.RowNumber == rowNumber)
                    }))
                    .ToList();
            }
        }

        public int CustomerId {
            // The SalesOrderRowModel setter reads the order's CustomerId to pick discounts and a
            // destination, so set the customer before assigning a new sales row.
            get => this.Entity.CustomerId;
            set {
                this.Entity.CustomerId = value;
                this.NotifyPropertyChanged("CustomerId");
            }
        }

        public string CustomerReference {
            // Order-level reference, separate from the per-row sales and production references
            // below.
            get => this.Entity.CustomerReference;
            set {
                this.Entity.CustomerReference = value;
                this.NotifyPropertyChanged("CustomerReference");
            }
        }

        public DateTime? CustomerReferenceDate {
            get => this.Entity.CustomerReferenceDate;
            set {
                this.Entity.CustomerReferenceDate = value;
                this.NotifyPropertyChanged("CustomerReferenceDate");
            }
        }

        public int? CustomerReferenceRow {
            get => this.Entity.CustomerReferenceRow;
            set {
                this.Entity.CustomerReferenceRow = value;
                this.NotifyPropertyChanged("CustomerReferenceRow");
            }
        }

        /// <summary>
        /// The machine of the current row. Each read opens a new context and queries the database.
        /// </summary>
        public Machine Machine {
            get {
                // Uses AsNoTracking, so the returned machine is detached and edits to it are not
                // saved through this context. It is null when no machine has the id.
                using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    return databaseContext.Machines.Where(x => x.Id == this.MachineId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The scores can be edited once the row's BOM is there.
        /// </summary>
        public bool CanOpenScores => this.BomAddViewModel != null;

        /// <summary>
        /// The sales rows printed on the order confirmation, as the confirmation export sets them.
        /// </summary>
        public ObservableCollection<SalesOrderRowModel> ConfirmationSalesOrderRowModels {
            get => this._confirmationSalesOrderRowModels;
            set {
                this._confirmationSalesOrderRowModels = value;
                this.NotifyPropertyChanged("ConfirmationSalesOrderRowModels");
            }
        }

        /// <summary>
        /// The machines of the production cycle shown for the order.
        /// </summary>
        public List<MachineModel> ProductionCycleMachines { get; set; } = new List<MachineModel>();

        /// <summary>
        /// The square metres of sheets ordered today, as the sheets orders count them.
        /// </summary>
        public decimal SheetsOrdersCurrentDailyM2 => new DynaSheetsOrderModel(this.Entity).SheetsOrdersCurrentDailyM2;

        /// <summary>
        /// Whether a production row has no routing status recorded (no production step reported).
        /// </summary>
        public static bool HasNoRoutingStatus(ProductionOrderRow productionOrderRow) {
            // Wraps the row in a list and defers to the list overload.
            return HasNoRoutingStatus(new List<ProductionOrderRow> { productionOrderRow });
        }

        /// <summary>
        /// Whether none of the production rows has a routing status recorded.
        /// </summary>
        public static bool HasNoRoutingStatus(List<ProductionOrderRow> productionOrderRows) {
            // New rows have no database id yet, so they are skipped. An empty list, or one with
            // only new rows, answers true without a query.
            var productionOrderRowIds = productionOrderRows.Where(x => !x.IsNew).Select(x => x.Id).ToList();
            if (!productionOrderRowIds.Any()) {
                return true;
            }

            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                // Only statuses not marked deleted count, and the id list becomes an IN filter in
                // the database query.
                return !databaseContext.ProductionOrderRowRoutingStatus.Any(x => productionOrderRowIds.Contains(x.ProductionOrderRowId) && !x.IsDeleted);
            }
        }

        /// <summary>
        /// Whether none of the production rows is on a document (a product transaction row).
        /// </summary>
        public static bool HasNoDocuments(List<ProductionOrderRow> productionOrderRows) {
            // Ids are cast to int? so Contains can compare them with the nullable
            // ProductionOrderRowId column.
            var productionOrderRowIds = productionOrderRows.Where(x => !x.IsNew).Select(x => (int?)x.Id).ToList();
            if (!productionOrderRowIds.Any()) {
                return true;
            }

            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                // Like the routing check, deleted transaction rows are ignored and new rows answer
                // true without a query.
                return !databaseContext.ProductTransactionRows.Any(x => productionOrderRowIds.Contains(x.ProductionOrderRowId) && !x.IsDeleted);
            }
        }

        /// <summary>
        /// Whether a requirement of the order's production rows was edited.
        /// </summary>
        public static bool HasEditedRequirements(int orderId) {
            List<int> productionOrderRowIds;
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                // The ids are read in a short-lived context that is disposed before the check is
                // handed to RequirementModel. Deleted production rows are left out.
                productionOrderRowIds = databaseContext.ProductionOrderRows.Where(x => x.ProductionOrderId == orderId && !x.IsDeleted).Select(x => x.Id).ToList();
            }

            return RequirementModel.HasEditedRequirements(productionOrderRowIds);
        }

        /// <summary>
        /// Gets the checks for production quality.
        /// </summary>
        public Dictionary<string, bool?> ProductionQualityWarnings {
            get {
                // Each read runs two queries in a new context. Both keys are always present, and
                // they stay null when either quality id is unset or not found.
                using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    var _productionQuality = databaseContext.Qualities.FirstOrDefault(x => x.Id == this.ProductionQualityId);
                    var _requestQuality = databaseContext.Qualities.FirstOrDefault(x => x.Id == this.RequestQualityId);

                    var _result = new Dictionary<string, bool?> {
                        { "EctWarning", null },
                        { "GrammageWarning", null }
                    };

                    if (_productionQuality != null && _requestQuality != null) {
                        QualityModel _productionQualityModel = new QualityModel(_productionQuality);
                        QualityModel _requestQualityModel = new QualityModel(_requestQuality);

                        // True only when both ECT values are known and the production value is
                        // lower. Example: production 5 against requested 6 gives true, and 6
                        // against 5 gives false.
                        _result["EctWarning"] = _productionQualityModel.Ect < _requestQualityModel.Ect && _productionQualityModel.Ect != null && _requestQualityModel.Ect != null;
                        // A lifted comparison: if either total grammage is null the result is
                        // false. Otherwise it is true when production is heavier than requested.
                        _result["GrammageWarning"] = _productionQualityModel.TotalGrammage > _requestQualityModel.TotalGrammage;
                    }

                    return _result;
                }
            }
        }

        /// <summary>
        /// Gets or sets the production order row model.
        /// </summary>
        public ProductionOrderRowModel ProductionOrderRowModel {
            get {
                return this._productionOrderRowModel;
            }

            set {
                // The field is stored before the BOM lookup because UpdateCustomerReferences and
                // BuildBomAddViewModel run afterwards and work with the new row.
                this._productionOrderRowModel = value;
                Bom _bom = null;

                if (this._productionOrderRowModel != null && !this._productionOrderRowModel.Entity.IsNew) {
                    // A saved row must have an undeleted BOM for its product, or First throws. The
                    // BOM graph is loaded and tracked through the shared App.DatabaseContext, with
                    // every level the editor reads included.
                    _bom = App.DatabaseContext.Boms
                        .Include(nameof(Bom.BomScoreTypes))
                        .Include(nameof(Bom.BomDetail))
                        .Include(nameof(Bom.BomDetail) + "." + nameof(BomDetail.Destination))
                        .Include(nameof(Bom.Product))
                        .Include(nameof(Bom.BomComponents))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.Product))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.Product) + "." + nameof(Product.ProductCustomerReferences))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.BomRoutingMaterials))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.BomRoutingMaterials) + "." + nameof(BomRoutingMaterial.Product))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.BomRoutingMaterials) + "." + nameof(BomRoutingMaterial.Product) + "." + nameof(Product.ProductGroup))
                        .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.BomRoutingMaterials) + "." + nameof(BomRoutingMaterial.Product) + "." + nameof(Product.ProductGroup) + "." + nameof(ProductGroup.Material))
                        .First(x => x.ProductId == this._productionOrderRowModel.Entity.ProductId && !x.IsDeleted);
                }

                // New rows call UpdateCustomerReferences before the BOM view model is rebuilt.
                if (this._productionOrderRowModel != null && this._productionOrderRowModel.Entity.IsNew) {
                    this.UpdateCustomerReferences();
                }

                // _bom is null for a new row or a null model, so BuildBomAddViewModel gets no
                // loaded BOM in those cases.
                this.BuildBomAddViewModel(_bom);
                // PalletTypeId's getter depends on the row just assigned, so it is announced here
                // along with the row.
                this.NotifyPropertyChanged("PalletTypeId");
                this.NotifyPropertyChanged("ProductionOrderRowModel");
            }
        }

        /// <summary>
        /// Gets or sets the bom add view model.
        /// </summary>
        public BomAddViewModel BomAddViewModel {
            get {
                return this._bomAddViewModel;
            }

            set {
                this._bomAddViewModel = value;
                this.NotifyPropertyChanged("BomAddViewModel");
            }
        }

        /// <summary>
        /// Gets or sets the sales order row model.
        /// </summary>
        public SalesOrderRowModel SalesOrderRowModel {
            get {
                return this._salesOrderRowModel;
            }

            set {
                // The handler is removed from the old entity first, so an earlier row no longer
                // triggers OnSheetsSalesOrderRowPropertyChanged after it is replaced.
                if (this._salesOrderRowModel != null) {
                    this._salesOrderRowModel.Entity.PropertyChanged -= this.OnSheetsSalesOrderRowPropertyChanged;
                }

                this._salesOrderRowModel = value;
                if (value != null) {
                    this._salesOrderRowModel.Entity.PropertyChanged += this.OnSheetsSalesOrderRowPropertyChanged;
                }

                // Create the first delivery row
                if (this._salesOrderRowModel != null && this._salesOrderRowModel.Entity.IsNew) {
                    // Runs on every assignment of a row that is still new, and each run adds one
                    // more Delivery to it.
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        // Default discounts
                        Customer _afterSales = databaseContext.Customers.FirstOrDefault(x => x.Id == this.Entity.CustomerId);
                        // The fields cross over: the row's Discount1 takes the customer's
                        // Discount2, and RowDiscount1 takes the customer's Discount1. Both are 0
                        // when the customer is not found.
                        this._salesOrderRowModel.Entity.Discount1 = _afterSales?.Discount2 ?? 0;
                        this._salesOrderRowModel.Entity.RowDiscount1 = _afterSales?.Discount1 ?? 0;

                        // Default destination
                        int _destinationId = databaseContext.CustomersDestinations.FirstOrDefault(x => x.CustomerId == this.Entity.CustomerId && !x.IsDeleted && x.IsDefault) != null ? databaseContext.CustomersDestinations.FirstOrDefault(x => x.CustomerId == this.Entity.CustomerId && !x.IsDeleted && x.IsDefault).DestinationId : (databaseContext.CustomersDestinations.FirstOrDefault(x => x.CustomerId == this.Entity.CustomerId && !x.IsDeleted)?.DestinationId ?? 0);

                        // Default delivery mode
                        int _deliveryModeId = databaseContext.DeliveryModes.FirstOrDefault(x => !x.IsDeleted && x.IsDefault) == null ? (databaseContext.DeliveryModes.FirstOrDefault(x => !x.IsDeleted)?.Id ?? 0) : databaseContext.DeliveryModes.FirstOrDefault(x => !x.IsDeleted && x.IsDefault).Id;

                        string defaultMeasureUnitCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultMeasureUnit");
                        // The unit code comes from the setting. First throws if no undeleted unit
                        // has that code, and that stops the assignment before the delivery is
                        // added.
                        var _measureUnitId = databaseContext.MeasureUnits.First(x => !x.IsDeleted && x.Code == defaultMeasureUnitCode).Id;
                        this._salesOrderRowModel.Entity.MeasureUnitId = _measureUnitId;

                        // The delivery copies the row's quantity and shipping date as they are at
                        // assignment time. Convert.ToInt32 rounds halves to even, so 10.5 becomes
                        // 10 and 11.5 becomes 12. ShippingDate and OriginalDate start equal.
                        var _delivery = new Delivery() {
                            DeliveryModeId = _deliveryModeId,
                            DestinationId = _destinationId,
                            ShippingQuantity = Convert.ToInt32(this._salesOrderRowModel.Entity.Quantity),
                            ShippingDate = this._salesOrderRowModel.Entity.ShippingDate,
                            OriginalDate = this._salesOrderRowModel.Entity.ShippingDate
                        };
                        this._salesOrderRowModel.Entity.Deliveries.Add(_delivery);
                    }
                }

                this.NotifyPropertyChanged("SalesOrderRowModel");
            }
        }

        /// <summary>
        /// Gets or sets the SalesCustomerReference.
        /// </summary>
        public string SalesCustomerReference {
            get {
                if (this.SalesOrderRowModel == null) {
                    return string.Empty;
                }

                return this.SalesOrderRowModel.Entity.CustomerReference;
            }

            set {
                if (this.SalesOrderRowModel != null) {
                    this.SalesOrderRowModel.Entity.CustomerReference = value;
                    // Deliveries already linked to a trip row or a product transaction row keep
                    // their old reference. Only unlinked ones follow the row. Each DeliveryModel
                    // is disposed after its check.
                    foreach (var _deliveryRow in this.SalesOrderRowModel.Entity.Deliveries) {
                        using (var _deliveryModel = new DeliveryModel(_deliveryRow)) {
                            if (!_deliveryModel.HasLinkedTripRow && !_deliveryModel.HasLinkedProductTransactionRow) {
                                _deliveryRow.CustomerReference = value;
                            }
                        }
                    }
                }

                this.NotifyPropertyChanged("SalesCustomerReference");
            }
        }

        /// <summary>
        /// Gets or sets the SalesCustomerReferenceRow.
        /// </summary>
        public int? SalesCustomerReferenceRow {
            get {
                if (this.SalesOrderRowModel == null) {
                    return null;
                }

                return this.SalesOrderRowModel.Entity.CustomerReferenceRow;
            }

            set {
                // Same rule as the reference: only deliveries with no trip or transaction link
                // take the new row number.
                if (this.SalesOrderRowModel != null) {
                    this.SalesOrderRowModel.Entity.CustomerReferenceRow = value;

                    foreach (var _deliveryRow in this.SalesOrderRowModel.Entity.Deliveries) {
                        using (var _deliveryModel = new DeliveryModel(_deliveryRow)) {
                            if (!_deliveryModel.HasLinkedTripRow && !_deliveryModel.HasLinkedProductTransactionRow) {
                                _deliveryRow.CustomerReferenceRow = value;
                            }
                        }
                    }
                }

                this.NotifyPropertyChanged("SalesCustomerReferenceRow");
            }
        }

        /// <summary>
        /// Gets or sets the SalesCustomerReferenceDate.
        /// </summary>
        public DateTime? SalesCustomerReferenceDate {
            get {
                if (this.SalesOrderRowModel == null) {
                    return null;
                }

                return this.SalesOrderRowModel.Entity.CustomerReferenceDate;
            }

            set {
                // Same rule again for the date: linked deliveries keep their own.
                if (this.SalesOrderRowModel != null) {
                    this.SalesOrderRowModel.Entity.CustomerReferenceDate = value;

                    foreach (var _deliveryRow in this.SalesOrderRowModel.Entity.Deliveries) {
                        using (var _deliveryModel = new DeliveryModel(_deliveryRow)) {
                            if (!_deliveryModel.HasLinkedTripRow && !_deliveryModel.HasLinkedProductTransactionRow) {
                                _deliveryRow.CustomerReferenceDate = value;
                            }
                        }
                    }
                }

                this.NotifyPropertyChanged("SalesCustomerReferenceDate");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create or find the Bom matching the specifications and associate it to the production order row.
        /// </summary>
        /// <param name="newRowNumber">Row number to impose on new rows.</param>
        /// <returns>True if the create is successful, otherwise returns false.</returns>
        public bool BuildSheetsOrderRows(int newRowNumber) {
            // Needs ProductionOrderRowModel, SalesOrderRowModel and BomAddViewModel set
            // beforehand. Every path that completes returns true, and problems such as a missing
            // quality or BOM component surface as exceptions from First. The local context serves
            // the BOM search, the routing lookup and the routing save; the rows themselves are
            // saved through App.DatabaseContext.
            using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                this.ProductionOrderRowModel.Entity.ProductionOrderId = this.Entity.Id;
                this.SalesOrderRowModel.Entity.SalesOrderId = this.Entity.Id;
                // The condition reduces to "new row, or order still carrying this user's
                // EmptyDocumentNumber". Example: for user 12 that number is "#######12", so a
                // saved row of an unnumbered order also resets OriginalDate to ShippingDate.
                if (this.SalesOrderRowModel.Entity.IsNew || (!this.SalesOrderRowModel.Entity.IsNew && this.Entity.DocumentNumber == this.EmptyDocumentNumber)) {
                    this.SalesOrderRowModel.Entity.OriginalDate = this.SalesOrderRowModel.Entity.ShippingDate;
                }

                // Both rows get the same row number, which is how OrderRows pairs them.
                this.ProductionOrderRowModel.Entity.RowNumber = newRowNumber;
                // The job number is one above the row number: row 3 gives job 4 with job row 0.
                this.ProductionOrderRowModel.Entity.JobNumber = newRowNumber + 1;
                this.ProductionOrderRowModel.Entity.JobRowNumber = 0;

                this.SalesOrderRowModel.Entity.RowNumber = newRowNumber;
                // The sales row takes the production row's certification, which the BOM search
                // below also filters on.
                this.SalesOrderRowModel.Entity.CertificationId = this.ProductionOrderRowModel.Entity.CertificationId;

                bool _foundBom = false;
                // The type value the search filters on, and the one later written into a newly
                // created BOM.
                int _sheetType = 1;

                // A candidate must match every BomDetail field the editor sets: both quality ids,
                // length, width, no-trim flag and certification, plus type. The score types are
                // compared afterwards in memory.
                List<Bom> _boms = databaseContext.Boms
                    .Include(nameof(Bom.BomScoreTypes))
                    .Include($"{nameof(Bom.BomScoreTypes)}.{nameof(BomScoreType.ScoreType)}")
                    .Include(nameof(Bom.BomComponents))
                    .Include($"{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}")
                    .Where(x =>
                        !x.IsDeleted &&
                        x.BomDetail.RequestQualityId == this.RequestQualityId &&
                        x.BomDetail.ProductionQualityId == this.ProductionQualityId &&
                        x.BomDetail.SheetLength == this.SheetLength &&
                        x.BomDetail.SheetWidth == this.SheetWidth &&
                        x.Type == _sheetType &&
                        x.BomDetail.NoTrimRequired == this.NoTrimRequired &&
                        x.BomDetail.CertificationId == this.ProductionOrderRowModel.Entity.CertificationId).ToList();

                // The reference scores come from the editor's BOM, sorted by orientation only.
                // OrderBy is stable, so scores sharing an orientation keep their collection order.
                List<BomScoreType> _bomScoreTypes =
                    this.BomAddViewModel.Model.Entity.BomScoreTypes
                    .OrderBy(x => x.OrientationId)
                    .ToList();

                int _productId = 0;

                if (_boms != null && _boms.Count() > 0) {
                    foreach (var _bom in _boms) {
                        bool _rightBom = true;

                        // Check if Bom has the same quantity of ScoreTypes.
                        if (_bomScoreTypes.Count() == _bom.BomScoreTypes.Where(x => !x.IsDeleted).Count()) {
                            int i = 0;
                            foreach (var _bomScoreType in _bom.BomScoreTypes.Where(x => !x.IsDeleted).OrderBy(x => x.OrientationId).ThenBy(x => x.Id)) {
                                // Value, orientation and score type must all agree at each
                                // position. The loop runs on after a mismatch, but one mismatch is
                                // enough to reject the candidate.
                                if (_bomScoreType.Value != _bomScoreTypes[i].Value || _bomScoreType.OrientationId != _bomScoreTypes[i].OrientationId || _bomScoreType.ScoreTypeId != _bomScoreTypes[i].ScoreTypeId) {
                                    _rightBom = false;
                                }

                                i++;
                            }
                        }
                        else {
                            _rightBom = false;
                        }

                        // The first matching BOM in query order wins, and its product is used.
                        if (_rightBom) {
                            _foundBom = true;
                            _productId = _bom.ProductId;
                            break;
                        }
                    }
                }

                // A match reuses the existing product on both rows, and no new BOM is written.
                if (_foundBom) {
                    this.ProductionOrderRowModel.Entity.ProductId = _productId;
                    this.SalesOrderRowModel.Entity.ProductId = _productId;
                }
                else {
                    // Codice articolo
                    Quality _requestQuality = databaseContext.Qualities.Where(x => x.Id == this.RequestQualityId).AsNoTracking().First();
                    // Loaded with its flute definition because the BOM code is built from the
                    // flute code.
                    Quality _productionQuality = databaseContext.Qualities
                        .Include(nameof(Quality.FluteDefinition))
                        .Where(x => x.Id == this.ProductionQualityId).AsNoTracking().First();

                    // Imposto il nome da ricerca della qualità. Se non è impostato il nome da ricerca uso il nome completo
                    string _partialProductionQualityCode = !_productionQuality.ShortCode.IsNullOrEmpty() ? _productionQuality.ShortCode : _productionQuality.Code;
                    string _qualityFluteCode = _productionQuality.FluteDefinition.Code;
                    // The code prefix is the flute code, a dash, then the quality's short code, or
                    // its full code when the short code is empty. Example: flute "X" with short
                    // code "Q1" gives "X-Q1".
                    string _partialCode = _qualityFluteCode + "-" + _partialProductionQualityCode;
                    // Counts every BOM, deleted or not, whose code contains the prefix anywhere.
                    // Example: with 3 such codes, the new code is "X-Q1-4".
                    int _boxCounterInt = databaseContext.Boms.Where(x => x.Code.Contains(_partialCode)).Count();
                    _boxCounterInt++;

                    // Null quality ids are written into the new BOM as 0.
                    this.BomAddViewModel.Model.RequestQualityId = this.RequestQualityId ?? 0;
                    this.BomAddViewModel.Model.ProductionQualityId = this.ProductionQualityId ?? 0;
                    this.BomAddViewModel.Model.Entity.Code = string.Format("{0}-{1}", _partialCode, _boxCounterInt);
                    // The BOM's description comes from the requested quality, not the production
                    // one.
                    this.BomAddViewModel.Model.Description1 = _requestQuality.Description;
                    this.BomAddViewModel.Model.Entity.BomDetail.CertificationId = this.ProductionOrderRowModel.Entity.CertificationId;
                    this.BomAddViewModel.Model.Entity.Type = 1;

                    // Gli orientamenti del nuovo Bom
                    IEnumerable<int> _bomScoreOrientations = this.BomAddViewModel.Model.Entity.BomScoreTypes.Select(x => x.OrientationId).Distinct();

                    // Tronca la descrizione aggiuntiva se troppo lunga
                    TableField _afterSalesTableField = databaseContext.TableFields.Include(x => x.Table).First(x => x.Name == "Description2" && x.Table.Name == "Products");
                    // The limit is read from the column type text in the table metadata. Example:
                    // "nvarchar(200)" splits to "200)", which becomes 200, while "(Max)" gives
                    // 4000. A type with no "(" would throw here.
                    int _maxLenght = _afterSalesTableField.Type.Split('(')[1].Replace(")", "") == "Max" ? 4000 : int.Parse(_afterSalesTableField.Type.Split('(')[1].Replace(")", ""));

                    string _descriptionAdditional = string.Empty;
                    // Score values are joined with dashes, grouped by orientation in first-seen
                    // order. Example: orientation 1 with 100 and 200, then orientation 2 with 50,
                    // gives "100-200-50".
                    foreach (var scoreOrientation in _bomScoreOrientations) {
                        foreach (var bomScoreType in this.BomAddViewModel.Model.Entity.BomScoreTypes.Where(x => x.OrientationId == scoreOrientation)) {
                            _descriptionAdditional += $"{(string.IsNullOrEmpty(_descriptionAdditional) ? string.Empty : "-")}{bomScoreType.Value}";
                        }
                    }

                    // Bom ProductId
                    Product _product = this.BomAddViewModel.DbContext.Products.Where(x => x.Id == this.BomAddViewModel.Model.Entity.ProductId).FirstOrDefault();
                    // The product is looked up in the editor's own context, so the truncated
                    // description is stored by that context's SaveChanges. If no product is found,
                    // the description is skipped.
                    if (_product != null) {
                        _product.Description2 = _descriptionAdditional.Truncate(_maxLenght);
                    }

                    this.BomAddViewModel.Model.Entity.Type = 1;
                    // The rows read the BOM's ProductId only after this save.
                    this.BomAddViewModel.DbContext.SaveChanges();

                    // Salvare il codice articolo
                    this.ProductionOrderRowModel.Entity.ProductId = this.BomAddViewModel.Model.Entity.ProductId;
                    this.SalesOrderRowModel.Entity.ProductId = this.BomAddViewModel.Model.Entity.ProductId;
                }

                // Recupero il primo componente del Bom con la sua routing statica per prendere i parametri della costruzione
                BomRouting _staticBomRouting = databaseContext.BomComponents.Include(x => x.BomRouting).First(x => x.ProductId == this.ProductionOrderRowModel.Entity.ProductId).BomRouting;
                // The production quality is loaded again here because the first load happens only
                // when no BOM matched.
                Quality _productionQuality2 = databaseContext.Qualities.Include(nameof(Quality.FluteDefinition)).Where(x => x.Id == this.ProductionQualityId).AsNoTracking().First();

                // When CustomizedCode.IsElrorio() holds and the flute code matches, the routing
                // takes the machine with that code. An id of 0 means none was found, and the
                // machine is then left unchanged.
                if (CustomizedCode.IsElrorio() && _productionQuality2.FluteDefinition.Code == "B") {
                    int _machineCode = databaseContext.Machines.Where(x => x.Code == "02").Select(x => x.Id).FirstOrDefault();
                    if (_machineCode != 0) {
                        _staticBomRouting.MachineId = _machineCode;
                    }
                }

                // With an even paper count, the corrugator named in the setting replaces the
                // machine. This runs after the branch above, so it wins when both apply. Example:
                // 4 papers triggers it and 3 do not.
                if (QualityHelper.GetPapersCount(_productionQuality2) % 2 == 0) {
                    string macchinaOndulatriceSenzaInnerlinerField = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultCorrugatorNoInnerliner");
                    if (!string.IsNullOrEmpty(macchinaOndulatriceSenzaInnerlinerField)) {
                        int _defaultCorrugatorId = databaseContext.Machines.Where(x => x.Code == macchinaOndulatriceSenzaInnerlinerField && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        if (_defaultCorrugatorId != 0) {
                            _staticBomRouting.MachineId = _defaultCorrugatorId;
                        }
                    }
                }

                // The row's only routing at this point, copied from the BOM's static routing one
                // step earlier in sequence (10 becomes 9), with the pallet values taken from this
                // model.
                this.ProductionOrderRowModel.Entity.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting() {
                    Sequence = _staticBomRouting.Sequence - 1,
                    MachineId = _staticBomRouting.MachineId,
                    NumberIn = _staticBomRouting.NumberIn,
                    NumberOut = _staticBomRouting.NumberOut,
                    ProductGroupIdIn = _staticBomRouting.ProductGroupIdIn,
                    ProductGroupIdOut = _staticBomRouting.ProductGroupIdOut,
                    QuantityPerBundle = this.SheetsPerStack,
                    LayersPerPallet = this.StacksPerPallet,
                    BundlesPerLayer = 1,
                    VerticalBundlesPerPallet = _staticBomRouting.VerticalBundlesPerPallet,
                    QuantityPerPallet = this.QuantityPerPallet,
                    PalletTypeId = this.PalletTypeId,
                    IsPalletStrapped = _staticBomRouting.IsPalletStrapped,
                    IsPalletWrapped = _staticBomRouting.IsPalletWrapped
                });

                // The BOM routing is tracked by the local context, so the pallet data and any
                // machine change made above are saved into the BOM itself.
                _staticBomRouting.QuantityPerBundle = this.SheetsPerStack;
                _staticBomRouting.LayersPerPallet = this.StacksPerPallet;
                _staticBomRouting.BundlesPerLayer = 1;
                _staticBomRouting.QuantityPerPallet = this.QuantityPerPallet;
                _staticBomRouting.PalletTypeId = this.PalletTypeId;
                databaseContext.SaveChanges();

                // Salvataggio
                this.SheetsProductionOrderRowsEditableListViewModel.ModelsList.Add(this.ProductionOrderRowModel);
                // Both rows join the editable lists before App.DatabaseContext saves.
                this.SheetsSalesOrderRowsEditableListViewModel.ModelsList.Add(this.SalesOrderRowModel);
                App.DatabaseContext.SaveChanges();
                // The estimate is built after the rows are saved, and the following save stores
                // its changes.
                this.BuildEstimate(App.DatabaseContext, false);
                App.DatabaseContext.SaveChanges();

                return true;
            }
        }

        /// <summary>
        /// Sheets orders keep to their initial requirement (a setting): a new order first takes up
        /// again the user's unnumbered order, and the order editor follows its changes.
        /// </summary>
        public bool RespectInitialRequirement => AppSettings.GetValue<bool>("ManufacturingInformations.SheetsOrdersRespectInitialRequirement");
        #endregion
    }
}
