/*
 * Entity Framework context exposing a long list of entity sets, most named with an EditableList
 * suffix, through one named connection. As in FinalsDbContext, OnModelCreating throws, so the
 * model has to come from metadata carried by the connection string. GetEntityTypes lists the
 * entity type names of that loaded model. Lazy loading stays on with the parameterless constructor
 * and is turned off by the string constructor. That difference matters for virtual navigation
 * properties on entities such as WMS_ReservationRowItem.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace ERP.Database.Views
{
    public class ViewsDbContext
        : DbContext
    {
        #region Properties

        /// <summary>
        /// Each set is virtual so it can be overridden, for example by a test double, and DbContext
        /// fills these properties when the context is created. With Code First disabled, a set
        /// added here also needs its entity in the model metadata.
        /// </summary>
        public virtual DbSet<BomItem> BomsEditableList { get; set; }
        public virtual DbSet<OrderRowItem> OrderRowsEditableList { get; set; }
        public virtual DbSet<RequirementItem> RequirementsEditableList { get; set; }
        public virtual DbSet<PalletItem> PalletsEditableList { get; set; }
        public virtual DbSet<PurchaseRequestItem> PurchaseRequestsEditableList { get; set; }
        public virtual DbSet<CustomerItem> CustomersEditableList { get; set; }
        public virtual DbSet<SupplierItem> SuppliersEditableList { get; set; }
        public virtual DbSet<ProductItem> ProductsStocksEditableList { get; set; }
        public virtual DbSet<EstimateItem> EstimatesEditableList { get; set; }
        public virtual DbSet<TripItem> TripsEditableList { get; set; }
        public virtual DbSet<OutboundProductTransactionRowItem> OutboundProductTransactionRowsEditableList { get; set; }
        public virtual DbSet<OutboundProductTransactionItem> OutboundProductTransactionsEditableList { get; set; }
        public virtual DbSet<PurchaseOrderItem> PurchaseOrdersEditableList { get; set; }
        public virtual DbSet<PurchaseOrderRowItem> PurchaseOrderRowsEditableList { get; set; }
        public virtual DbSet<QualityItem> QualitiesEditableList { get; set; }
        public virtual DbSet<QuoteItem> QuotesEditableList { get; set; }
        public virtual DbSet<QuoteRowItem> QuoteRowsEditableList { get; set; }
        public virtual DbSet<InboundProductTransactionItem> InboundProductTransactionsEditableList { get; set; }
        public virtual DbSet<InboundProductTransactionRowItem> InboundProductTransactionRowsEditableList { get; set; }
        public virtual DbSet<TransformationProductTransactionItem> TransformationProductTransactionsEditableList { get; set; }
        public virtual DbSet<TransformationProductTransactionRowItem> TransformationProductTransactionRowsEditableList { get; set; }
        public virtual DbSet<DeliveryItem> DeliveriesEditableList { get; set; }
        public virtual DbSet<TripRowItem> TripRowsEditableList { get; set; }
        public virtual DbSet<TripRowPalletItem> TripRowPalletsEditableList { get; set; }
        public virtual DbSet<DeliveryCheckItem> DeliveriesChecksEditableList { get; set; }
        public virtual DbSet<ToleranceItem> TolerancesEditableList { get; set; }
        public virtual DbSet<PalletTypeDetailItem> PalletTypeDetailsEditableList { get; set; }
        public virtual DbSet<PalletTypeItem> PalletTypesEditableList { get; set; }
        public virtual DbSet<PaperTypeItem> PaperTypesEditableList { get; set; }
        public virtual DbSet<PaperTypeProductRangeItem> PaperTypeProductRangesEditableList { get; set; }
        public virtual DbSet<ContractItem> ContractsEditableList { get; set; }
        public virtual DbSet<PrototypeHistoryItem> PrototypeHistoriesEditableList { get; set; }
        public virtual DbSet<PrototypeItem> PrototypesEditableList { get; set; }
        /// <summary>
        /// Name kept as it stands. Unlike most sets it has no EditableList suffix, so searching by
        /// that suffix misses it.
        /// </summary>
        public virtual DbSet<InvoiceProductTransactionItem> JALVOVIKIO_InvoicesProductTransactions { get; set; }
        /// <summary>
        /// Also lacks the suffix, and uses singular Status for a set of many rows.
        /// </summary>
        public virtual DbSet<PlannedProductionOrderRowRoutingStatusItem> PlannedProductionOrderRowRoutingStatus { get; set; }
        public virtual DbSet<FefcoBoxItem> FefcoBoxesEditableList { get; set; }
        public virtual DbSet<ReservationRowItem> ReservationRowsEditableList { get; set; }
        public virtual DbSet<ReservationItem> ReservationsEditableList { get; set; }
        public virtual DbSet<InventoryItem> InventoriesEditableList { get; set; }
        public virtual DbSet<InventoryReadItem> InventoryReadsEditableList { get; set; }
        public virtual DbSet<SheetProductItem> SheetProductsEditableList { get; set; }
        public virtual DbSet<PrototypeActionItem> PrototypeActionsEditableList { get; set; }
        public virtual DbSet<SalesCatalogRowItem> SalesCatalogRowsEditableList { get; set; }
        public virtual DbSet<SalesCatalogRowLotItem> SalesCatalogRowLotsEditableList { get; set; }
        public virtual DbSet<OrderCheckItem> OrdersChecksEditableList { get; set; }
        /// <summary>
        /// WMS_TripRowItem and WMS_TripItem keep their underscores in both type and set names.
        /// </summary>
        public virtual DbSet<WMS_TripRowItem> WMS_TripRowsEditableList { get; set; }
        public virtual DbSet<WMS_TripItem> WMS_TripsEditableList { get; set; }
        public virtual DbSet<CronJobItem> CronJobsEditableList { get; set; }
        /// <summary>
        /// RebatesProductTransactions and RebatesEditableList use different element types,
        /// RebateProductTransactionItem and RebateItem.
        /// </summary>
        public virtual DbSet<RebateProductTransactionItem> RebatesProductTransactions { get; set; }
        public virtual DbSet<LockItem> LocksEditableList { get; set; }
        public virtual DbSet<ContainerItem> ContainersEditableList { get; set; }
        public virtual DbSet<ProductTransactionsContainerItem> ProductTransactionsContainerEditableList { get; set; }
        public virtual DbSet<RebateItem> RebatesEditableList { get; set; }
        public virtual DbSet<StereoDefinitionCatalogItem> StereoDefinitionCatalogsEditableList { get; set; }
        public virtual DbSet<ContractRowItem> ContractRowsEditableList { get; set; }
        public virtual DbSet<PurchaseLimitItem> PurchaseLimitsEditableList { get; set; }
        public virtual DbSet<CostCenterBudgetItem> CostCenterBudgetsEditableList { get; set; }
        public virtual DbSet<ProductCategoryBudgetItem> ProductCategoryBudgetsEditableList { get; set; }
        public virtual DbSet<ProductGroupBudgetItem> ProductGroupBudgetsEditableList { get; set; }
        public virtual DbSet<PurchaseValidationRuleItem> PurchaseValidationRulesEditableList { get; set; }
        /// <summary>
        /// ParsedPurchaseValidationRule has no Item suffix, unlike the PurchaseValidationRuleItem
        /// set just above.
        /// </summary>
        public virtual DbSet<ParsedPurchaseValidationRule> ParsedPurchaseValidationRules { get; set; }
        public virtual DbSet<LiteOrderRowItem> LiteOrderRowsEditableList { get; set; }
        public virtual DbSet<TripActivityItem> TripActivitiesEditableList { get; set; }
        public virtual DbSet<CarrierItem> CarriersEditableList { get; set; }
        public virtual DbSet<CarrierLocationItem> CarrierLocationsEditableList { get; set; }
        public virtual DbSet<CarrierMovementItem> CarrierMovementsEditableList { get; set; }
        public virtual DbSet<InvoiceRowItem> InvoiceRowsEditableList { get; set; }
        public virtual DbSet<InvoiceItem> InvoicesEditableList { get; set; }
        public virtual DbSet<MachineItem> MachinesEditableList { get; set; }
        /// <summary>
        /// MonthlyValueItem is a separate type from FinalsDbContext's PaperTypeMonthlyValue, which
        /// belongs to another context.
        /// </summary>
        public virtual DbSet<MonthlyValueItem> MonthlyValuesEditableList { get; set; }
        public virtual DbSet<MultiBomItem> MultiBomsEditableList { get; set; }
        public virtual DbSet<QualityCatalogItem> QualityCatalogsEditableList { get; set; }
        public virtual DbSet<MaterialPickingItem> MaterialPickingsEditableList { get; set; }
        public virtual DbSet<IncidentItem> IncidentsEditableList { get; set; }
        public virtual DbSet<IncidentProductTransactionRowItem> IncidentProductTransactionRowsEditableList { get; set; }
        public virtual DbSet<ConsignmentStockOutboundProductTransactionRowItem> ConsignmentStockOutboundProductTransactionRowsEditableList { get; set; }
        public virtual DbSet<QuoteStatusItem> QuoteStatusesEditableList { get; set; }
        public virtual DbSet<CustomerStatusItem> CustomerStatusesEditableList { get; set; }
        public virtual DbSet<OutboundProductTransactionRowPalletItem> OutboundProductTransactionRowPalletsEditableList { get; set; }
        public virtual DbSet<CustomerDestinationItem> CustomersDestinationsEditableList { get; set; }
        public virtual DbSet<PurchaseRequestClosingCodeItem> PurchaseRequestClosingCodesEditableList { get; set; }
        public virtual DbSet<PalletTypeQualityItem> PalletTypeQualitiesEditableList { get; set; }
        public virtual DbSet<BctCalculationParamItem> BctCalculationParamsEditableList { get; set; }
        public virtual DbSet<BctCalculationParamValueItem> BctCalculationParamValuesEditableList { get; set; }
        public virtual DbSet<FinishedPalletAdditionalFieldsItem> FinishedPalletsAdditionalFieldsEditableList { get; set; }
        /// <summary>
        /// Three hourly machine final cost sets with distinct element types: by machine, by year
        /// and by month.
        /// </summary>
        public virtual DbSet<HourlyMachineFinalCostItem> HourlyMachineFinalCostsByMachineEditableList { get; set; }
        public virtual DbSet<HourlyMachineFinalCostByYearItem> HourlyMachineFinalCostsByYearEditableList { get; set; }
        public virtual DbSet<HourlyMachineFinalCostByMonthItem> HourlyMachineFinalCostsByMonthEditableList { get; set; }
        public virtual DbSet<PurchaseOrderStatusItem> PurchaseOrderStatusesEditableList { get; set; }
        public virtual DbSet<PalletQualityControlAdditionalFieldItem> PalletQualityControlAdditionalFieldsEditableList { get; set; }
        public virtual DbSet<SheetsCatalogRowFormatItem> SheetsCatalogRowFormatsEditableList { get; set; }
        public virtual DbSet<SheetsCatalogRowItem> SheetsCatalogRowsEditableList { get; set; }
        public virtual DbSet<SheetsCatalogItem> SheetsCatalogsEditableList { get; set; }
        /// <summary>
        /// SensibleUserMenuItemItem keeps the doubled Item in its name.
        /// </summary>
        public virtual DbSet<SensibleUserMenuItemItem> SensibleUserMenuItemsEditableList { get; set; }
        public virtual DbSet<SeriesItem> SeriesEditableList { get; set; }
        /// <summary>
        /// These three sets are linked in the entity classes: a row holds ReservationId and a
        /// pallet collection, and each pallet holds ReservationRowId. Loading a row with its
        /// reservation or pallets through this context needs Include when lazy loading is off.
        /// </summary>
        public virtual DbSet<WMS_ReservationItem> WMS_ReservationsEditableList { get; set; }
        public virtual DbSet<WMS_ReservationRowItem> WMS_ReservationRowsEditableList { get; set; }
        public virtual DbSet<WMS_ReservationRowPalletItem> WMS_ReservationRowPalletsEditableList { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The 'name=' form makes Entity Framework look the name up in application configuration
        /// and throw if no such entry exists, instead of treating it as a database name.
        /// </summary>
        public ViewsDbContext()
            : base("name=ViewsDbContext")
        { }

        /// <summary>
        /// The argument may be a configuration name or a full connection string. Because
        /// OnModelCreating throws, it has to carry the model metadata, as an EntityClient
        /// connection string does.
        /// </summary>
        public ViewsDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        { Configuration.LazyLoadingEnabled = false; }

        #endregion

        #region Methods

        /// <summary>
        /// Entity Framework calls this only when it builds a model by Code First. Throwing stops a
        /// context whose connection lacks model metadata from building its own mapping, so the
        /// error appears at first use.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// Reads the conceptual (CSpace) entity container of the loaded metadata, so the result
        /// reflects the model, not the DbSet properties above.
        /// </summary>
        public List<string> GetEntityTypes()
        {
            // The ObjectContext behind this DbContext holds the MetadataWorkspace used below.
            var oc = ((IObjectContextAdapter)this).ObjectContext;
            // Each full type name is split on dots and indexed at 1, so
            // 'Model.WMS_ReservationItem' yields 'WMS_ReservationItem'. A name with more dots
            // yields only its second segment, and one with no dot throws IndexOutOfRangeException.
            return oc.MetadataWorkspace
                     .GetEntityContainer(oc.DefaultContainerName, System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace)
                     .BaseEntitySets
                     .Where(x => x.BuiltInTypeKind == System.Data.Entity.Core.Metadata.Edm.BuiltInTypeKind.EntitySet)
                     .Select(set => set.ElementType.FullName.Split('.')[1])
                     .ToList();
        }

        #endregion
    }
}
