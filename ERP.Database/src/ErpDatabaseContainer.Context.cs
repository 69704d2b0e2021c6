/*
 * Provides the application's Entity Framework 6 unit of work over the ERP database, with one DbSet
 * for each entity type of a model described in metadata rather than in code. Creating the context
 * resolves the named connection string, and the model-building override guards against that string
 * pointing at a plain database. All sets share one change tracker and one connection. Entities
 * read through any set are therefore tracked together and written together by SaveChanges. A
 * context instance serves one unit of work and should be disposed once that work is done.
 */
namespace ERP.Database
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class ErpDatabaseContainer : DbContext
    {
        private static int _temp = 0;

        /// <summary>
        /// The "name=" prefix makes Entity Framework look the string up in the application's config
        /// file and throw if no entry called ErpDatabaseContainer exists, instead of treating it as
        /// a database name or a raw connection string. That entry has to be an Entity Framework
        /// connection string that carries the model metadata, because this context has no
        /// code-built model to fall back on.
        /// </summary>
        public ErpDatabaseContainer()
            : base("name=ErpDatabaseContainer")
        {
        }
    
        /// <summary>
        /// The mapping is read from the model metadata named in the connection string, not built
        /// from the entity classes. This override runs only when Entity Framework tries to build
        /// the model by convention, which happens when the context is opened with a plain database
        /// connection string. Throwing here makes that mistake fail at once, instead of quietly
        /// producing a different, convention-based mapping against the same database.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Keep this throw while the model is defined outside the code. Adding fluent
            // configuration here would have no effect on the metadata-based model and would only
            // hide a wrong connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// DbContext fills in every DbSet property that has a public setter when the context is
        /// constructed. Each set therefore keeps its getter and setter, and new sets added in the
        /// other parts of this partial class work the same way. Each set is tied to this context
        /// instance and is only valid while the context is alive.
        /// </summary>
        public DbSet<Destination> Destinations { get; set; }
        /// <summary>
        /// Cities, like every set here, builds a query that runs only when it is enumerated, for
        /// example by ToList, First or a foreach. A Where added before that is turned into SQL,
        /// while filtering after ToList runs in memory over every row already fetched.
        /// </summary>
        public DbSet<City> Cities { get; set; }
        /// <summary>
        /// Querying AddressBooks does not by itself fetch rows from AddressBookDetails or any other
        /// set. Related rows come back only through Include, explicit loading or lazy loading, so
        /// code that walks navigation properties after the context is disposed can fail.
        /// </summary>
        public DbSet<AddressBook> AddressBooks { get; set; }
        public DbSet<ProductionOrderRow> ProductionOrderRows { get; set; }
        /// <summary>
        /// SalesOrderRows is a separate set from ProductionOrderRows, but both share this context's
        /// change tracker. Rows added to each and saved with a single SaveChanges call are written
        /// in one database transaction, and a failure leaves none of them stored.
        /// </summary>
        public DbSet<SalesOrderRow> SalesOrderRows { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<CarriageType> CarriageTypes { get; set; }
        /// <summary>
        /// Find on Orders, or on any set, first looks for the key among the entities this context
        /// already tracks and only then queries the database. A second Find for the same key within
        /// one context therefore returns the same object without a round trip.
        /// </summary>
        public DbSet<Order> Orders { get; set; }
        public DbSet<TransportType> TransportTypes { get; set; }
        public DbSet<Tool> Tools { get; set; }
        /// <summary>
        /// Link entities such as CustomerDestination take a plural on the first word only in their
        /// set name, as in CustomersDestinations, UsersSettings and
        /// TablesApplicationFunctionalities. Callers must use these exact spellings.
        /// </summary>
        public DbSet<CustomerDestination> CustomersDestinations { get; set; }
        public DbSet<ContractRow> ContractRows { get; set; }
        public DbSet<Contract> Contracts { get; set; }
        public DbSet<Customer> Customers { get; set; }
        /// <summary>
        /// Entities loaded through ProductTransactions and the row and pallet sets after it stay
        /// tracked until the context is disposed. A long-lived context therefore keeps growing, and
        /// for rows it has already loaded it returns its cached objects with their tracked values,
        /// even if the database has changed since.
        /// </summary>
        public DbSet<ProductTransaction> ProductTransactions { get; set; }
        public DbSet<ProductTransactionRow> ProductTransactionRows { get; set; }
        public DbSet<ProductTransactionRowPallet> ProductTransactionRowPallets { get; set; }
        public DbSet<TransactionType> TransactionTypes { get; set; }
        /// <summary>
        /// For sets such as MeasureUnits that a caller only reads, AsNoTracking skips change
        /// tracking. The returned objects are then ignored by SaveChanges, and each query builds
        /// fresh instances instead of reusing tracked ones.
        /// </summary>
        public DbSet<MeasureUnit> MeasureUnits { get; set; }
        public DbSet<ProductGroup> ProductGroups { get; set; }
        public DbSet<Deposit> Deposits { get; set; }
        public DbSet<PaymentMethod> PaymentMethods { get; set; }
        /// <summary>
        /// Remove on Deadlines, or on any set, needs an entity that this context tracks; a detached
        /// object must be attached first, or Remove throws InvalidOperationException. The row is
        /// deleted only at SaveChanges, and the database's foreign keys decide whether dependent
        /// rows block the delete.
        /// </summary>
        public DbSet<Deadline> Deadlines { get; set; }
        public DbSet<Province> Provinces { get; set; }
        public DbSet<Region> Regions { get; set; }
        public DbSet<Country> Countries { get; set; }
        /// <summary>
        /// The Local property of Menus, or of any set, lists the entities this context currently
        /// tracks without sending a query. It includes added entities not yet saved and leaves out
        /// entities marked for deletion.
        /// </summary>
        public DbSet<Menu> Menus { get; set; }
        public DbSet<MenuType> MenuTypes { get; set; }
        public DbSet<Table> Tables { get; set; }
        public DbSet<TableField> TableFields { get; set; }
        public DbSet<DatabaseOperation> DatabaseOperations { get; set; }
        public DbSet<TableFieldApplicationFunctionality> TableFieldsApplicationFunctionalities { get; set; }
        public DbSet<Setting> Settings { get; set; }
        /// <summary>
        /// Two contexts open at once keep separate tracked copies. A change saved to UsersSettings
        /// through one context is not seen by entities already loaded in the other until they are
        /// reloaded, for example with Entry(entity).Reload().
        /// </summary>
        public DbSet<UserSetting> UsersSettings { get; set; }
        public DbSet<SettingCategory> SettingCategories { get; set; }
        /// <summary>
        /// This context, and every set on it such as Permissions, must not be used from more than
        /// one thread at a time. Code running in parallel needs its own context instance.
        /// </summary>
        public DbSet<Permission> Permissions { get; set; }
        public DbSet<ApplicationFunctionality> ApplicationFunctionalities { get; set; }
        public DbSet<TableApplicationFunctionality> TablesApplicationFunctionalities { get; set; }
        public DbSet<MenuItem> MenuItems { get; set; }
        public DbSet<MenuItemTableApplicationFunctionality> MenuItemsTableApplicationFunctionalities { get; set; }
        public DbSet<SalesAgent> SalesAgents { get; set; }
        /// <summary>
        /// Asynchronous queries such as ToListAsync on PaperTypes must each be awaited before the
        /// next operation on the same context starts, because EF6 does not allow two operations on
        /// one context to run concurrently.
        /// </summary>
        public DbSet<PaperType> PaperTypes { get; set; }
        /// <summary>
        /// This property keeps the singular name of its entity, unlike most sets here, and callers
        /// refer to it by exactly this name.
        /// </summary>
        public DbSet<PaperTechnicalData> PaperTechnicalData { get; set; }
        /// <summary>
        /// Attach on Carriers marks an entity as Unchanged, so SaveChanges writes nothing for it
        /// until a property is changed afterwards. Setting its state to Modified instead writes
        /// every mapped column, including ones the caller never touched.
        /// </summary>
        public DbSet<Carrier> Carriers { get; set; }
        /// <summary>
        /// This property is named like the entity type rather than in the plural, as are
        /// ProductStatus, BomStatus, ActivityStatus, ProjectStatus and SyncData. Renaming any of
        /// them breaks every query that uses the current name.
        /// </summary>
        public DbSet<SystemStatus> SystemStatus { get; set; }
        public DbSet<Department> Departments { get; set; }
        /// <summary>
        /// SqlQuery on a set such as DepositLocations runs raw SQL and, unlike Database.SqlQuery,
        /// returns entities that this context tracks. The statement must therefore return every
        /// column the model maps for the type.
        /// </summary>
        public DbSet<DepositLocation> DepositLocations { get; set; }
        public DbSet<Supplier> Suppliers { get; set; }
        public DbSet<SuppliersStatisticalGroup> SuppliersStatisticalGroups { get; set; }
        public DbSet<CustomersStatisticalGroup> CustomersStatisticalGroups { get; set; }
        public DbSet<ProductCategory> ProductCategories { get; set; }
        public DbSet<FluteDefinition> FluteDefinitions { get; set; }
        /// <summary>
        /// Add on ComboBoxes marks the object, and any new related objects reachable from it, as
        /// Added. Nothing reaches the database until SaveChanges, and a context disposed before
        /// then loses the change.
        /// </summary>
        public DbSet<ComboBox> ComboBoxes { get; set; }
        public DbSet<ComboBoxItem> ComboBoxItems { get; set; }
        public DbSet<Culture> Cultures { get; set; }
        public DbSet<Note> Notes { get; set; }
        public DbSet<NoteUsage> NoteUsages { get; set; }
        public DbSet<Plant> Plants { get; set; }
        /// <summary>
        /// SuppliersPlants uses the same first-word plural naming for link entities, as do
        /// ToolsMachines, MachinesMaterials and AniloxTypesMachines further down.
        /// </summary>
        public DbSet<SupplierPlant> SuppliersPlants { get; set; }
        public DbSet<Machine> Machines { get; set; }
        public DbSet<PaperTypeProductRange> PaperTypeProductRanges { get; set; }
        public DbSet<Quality> Qualities { get; set; }
        public DbSet<Delivery> Deliveries { get; set; }
        public DbSet<DeliveryMode> DeliveryModes { get; set; }
        public DbSet<ProductionOrderRowRouting> ProductionOrderRowRoutings { get; set; }
        public DbSet<ProductionOrderRowRoutingMaterial> ProductionOrderRowRoutingMaterials { get; set; }
        /// <summary>
        /// Reading a value from Counters, changing it and saving it are separate steps. Two
        /// contexts doing this at once can both start from the same value, and the second save then
        /// writes over the first unless the model marks a concurrency token.
        /// </summary>
        public DbSet<Counter> Counters { get; set; }
        public DbSet<AdditionalField> AdditionalFields { get; set; }
        public DbSet<AdditionalFieldDefinition> AdditionalFieldDefinitions { get; set; }
        public DbSet<PalletType> PalletTypes { get; set; }
        public DbSet<PalletTypeDetail> PalletTypeDetails { get; set; }
        public DbSet<VehicleType> VehicleTypes { get; set; }
        public DbSet<TransportCost> TransportCosts { get; set; }
        public DbSet<TransportCostExtension> TransportCostExtensions { get; set; }
        public DbSet<ScoreType> ScoreTypes { get; set; }
        public DbSet<Currency> Currencies { get; set; }
        public DbSet<ExchangeRate> ExchangeRates { get; set; }
        public DbSet<FefcoBox> FefcoBoxes { get; set; }
        public DbSet<BomRouting> BomRoutings { get; set; }
        public DbSet<BomRoutingMaterial> BomRoutingMaterials { get; set; }
        /// <summary>
        /// A query over Attachments fetches every mapped column of each matching row. Projecting
        /// only the needed properties with Select into a non-entity type avoids that, and such
        /// results are not tracked.
        /// </summary>
        public DbSet<Attachment> Attachments { get; set; }
        public DbSet<AttachmentType> AttachmentTypes { get; set; }
        public DbSet<PurchaseOrder> PurchaseOrders { get; set; }
        public DbSet<PurchaseOrderRow> PurchaseOrderRows { get; set; }
        public DbSet<ConaiCodification> ConaiCodifications { get; set; }
        public DbSet<ProductStatus> ProductStatus { get; set; }
        public DbSet<Pallet> Pallets { get; set; }
        public DbSet<Material> Materials { get; set; }
        public DbSet<Bank> Banks { get; set; }
        public DbSet<ComboBoxItemTranslation> ComboBoxItemTranslations { get; set; }
        public DbSet<Commercial> Commercials { get; set; }
        public DbSet<PaperTypeCatalog> PaperTypeCatalogs { get; set; }
        /// <summary>
        /// This property also keeps the singular name of its entity, so it reads the same as the
        /// type it holds.
        /// </summary>
        public DbSet<ProductTechnicalData> ProductTechnicalData { get; set; }
        /// <summary>
        /// Locks and Logs are plain sets. Anything added to them is saved by this context's
        /// SaveChanges together with the caller's other pending changes, so it is committed or
        /// rolled back with them.
        /// </summary>
        public DbSet<Lock> Locks { get; set; }
        public DbSet<Log> Logs { get; set; }
        public DbSet<ApplicationFunctionalityAction> ApplicationFunctionalityActions { get; set; }
        /// <summary>
        /// Rows read from Sessions reflect the database at query time. A row changed by another
        /// process after loading is not refreshed here, and unless the model marks a concurrency
        /// token, SaveChanges writes the tracked values over that change.
        /// </summary>
        public DbSet<Session> Sessions { get; set; }
        public DbSet<Widget> Widgets { get; set; }
        public DbSet<WidgetGrid> WidgetGrids { get; set; }
        public DbSet<WidgetWidgetGrid> WidgetsWidgetGrids { get; set; }
        public DbSet<UserWidgetWidgetGrid> UsersWidgetsWidgetGrids { get; set; }
        public DbSet<UserCounter> UsersCounters { get; set; }
        public DbSet<MachineAdjustment> MachineAdjustments { get; set; }
        public DbSet<PurchaseCatalog> PurchaseCatalogs { get; set; }
        public DbSet<Routing> Routings { get; set; }
        public DbSet<RoutingDetail> RoutingDetails { get; set; }
        public DbSet<BomComponent> BomComponents { get; set; }
        /// <summary>
        /// Include on Boms joins the named related tables into the same SQL query. Each extra
        /// included collection multiplies the rows returned for a header that has many children.
        /// </summary>
        public DbSet<Bom> Boms { get; set; }
        public DbSet<BomRawMaterialRestriction> BomRawMaterialRestrictions { get; set; }
        public DbSet<ProductionOrderRowConsumptionsPartsForMachine> ProductionOrderRowConsumptionsPartsForMachines { get; set; }
        public DbSet<PaperAdditionalCost> PaperAdditionalCosts { get; set; }
        public DbSet<Cost> Costs { get; set; }
        public DbSet<ConaiCodificationPrice> ConaiCodificationPrices { get; set; }
        public DbSet<SalesAgentCommissionAdjustment> SalesAgentCommissionAdjustments { get; set; }
        public DbSet<Vat> Vats { get; set; }
        public DbSet<SyncData> SyncData { get; set; }
        public DbSet<Template> Templates { get; set; }
        public DbSet<PurchaseCatalogRow> PurchaseCatalogRows { get; set; }
        public DbSet<BomDetail> BomDetails { get; set; }
        public DbSet<BomScoreType> BomsScoreTypes { get; set; }
        public DbSet<Requirement> Requirements { get; set; }
        /// <summary>
        /// This property uses the same non-plural naming as ProductStatus and BomStatus. It sits
        /// next to the routing sets but is a separate set from ProductionOrderRowRoutings.
        /// </summary>
        public DbSet<ProductionOrderRowRoutingStatus> ProductionOrderRowRoutingStatus { get; set; }
        public DbSet<Reservation> Reservations { get; set; }
        public DbSet<ReservationRow> ReservationRows { get; set; }
        public DbSet<DuplicationTracking> DuplicationTrackings { get; set; }
        public DbSet<QualityCatalog> QualityCatalogs { get; set; }
        public DbSet<QualityCatalogQualityRow> QualityCatalogQualityRows { get; set; }
        public DbSet<QualityCatalogPaperTypeRow> QualityCatalogPaperTypeRows { get; set; }
        public DbSet<QualityCatalogFluteDefinitionRow> QualityCatalogFluteDefinitionRows { get; set; }
        public DbSet<UserTableFieldApplicationFunctionality> UsersTableFieldApplicationFunctionalities { get; set; }
        public DbSet<Estimate> Estimates { get; set; }
        public DbSet<EstimateDetail> EstimateDetails { get; set; }
        public DbSet<MachineSection> MachineSections { get; set; }
        public DbSet<Intervention> Interventions { get; set; }
        public DbSet<InterventionRow> InterventionRows { get; set; }
        public DbSet<Solution> Solutions { get; set; }
        public DbSet<Problem> Problems { get; set; }
        public DbSet<EstimateStructure> EstimateStructures { get; set; }
        public DbSet<EstimateStructureDetail> EstimateStructureDetails { get; set; }
        public DbSet<InterventionCheckList> InterventionCheckLists { get; set; }
        public DbSet<InterventionCheckListRow> InterventionCheckListRows { get; set; }
        public DbSet<CheckList> CheckLists { get; set; }
        public DbSet<CheckListRow> CheckListRows { get; set; }
        /// <summary>
        /// Any or Count on PurchaseContracts runs a single SQL query that returns only the answer,
        /// so checking for existence this way does not load the rows themselves.
        /// </summary>
        public DbSet<PurchaseContract> PurchaseContracts { get; set; }
        public DbSet<PurchaseContractRow> PurchaseContractRows { get; set; }
        public DbSet<Quote> Quotes { get; set; }
        public DbSet<QuoteRow> QuoteRows { get; set; }
        public DbSet<MachineMaterial> MachinesMaterials { get; set; }
        /// <summary>
        /// This is a separate set from ProductionOrderRowRoutingStatus, even though the two names
        /// differ only in "Combination".
        /// </summary>
        public DbSet<ProductionOrderRowRoutingCombinationStatus> ProductionOrderRowRoutingCombinationStatus { get; set; }
        public DbSet<MinimumMargin> MinimumMargins { get; set; }
        public DbSet<AvailableHeight> AvailableHeights { get; set; }
        public DbSet<DeadlineRow> DeadlineRows { get; set; }
        public DbSet<StereoDefinition> StereoDefinitions { get; set; }
        public DbSet<StereoDefinitionInk> StereoDefinitionInks { get; set; }
        public DbSet<BomStatus> BomStatus { get; set; }
        public DbSet<ProductCustomerReference> ProductCustomerReferences { get; set; }
        public DbSet<ProductSupplierReference> ProductSupplierReferences { get; set; }
        public DbSet<ActivityStatus> ActivityStatus { get; set; }
        public DbSet<ActivityHierarchy> ActivityHierarchies { get; set; }
        public DbSet<ActivityChoice> ActivityChoices { get; set; }
        public DbSet<Activity> Activities { get; set; }
        public DbSet<Iter> Iters { get; set; }
        public DbSet<ProjectRowActualDuration> ProjectRowActualDurations { get; set; }
        public DbSet<IterFieldDefinition> IterFieldDefinitions { get; set; }
        public DbSet<IterField> IterFields { get; set; }
        public DbSet<IterType> IterTypes { get; set; }
        public DbSet<Project> Projects { get; set; }
        public DbSet<ProjectRow> ProjectRows { get; set; }
        public DbSet<ProjectStatus> ProjectStatus { get; set; }
        public DbSet<ProjectRowHierarchy> ProjectRowHierarchies { get; set; }
        public DbSet<ProjectRowChoice> ProjectRowChoices { get; set; }
        public DbSet<Arrival> Arrivals { get; set; }
        public DbSet<ProjectResult> ProjectResults { get; set; }
        /// <summary>
        /// A query on CronJobs that is enumerated twice runs twice against the database.
        /// Materialising it once with ToList keeps both passes over the same result.
        /// </summary>
        public DbSet<CronJob> CronJobs { get; set; }
        public DbSet<Charge> Charges { get; set; }
        public DbSet<LotMachineWaste> LotMachineWastes { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<PalletMovement> PalletMovements { get; set; }
        public DbSet<TransactionTypePalletRule> TransactionTypePalletRules { get; set; }
        public DbSet<Trip> Trips { get; set; }
        public DbSet<TripRow> TripRows { get; set; }
        public DbSet<Certification> Certifications { get; set; }
        public DbSet<FluteTransportCost> FluteTransportCosts { get; set; }
        public DbSet<DistanceTransportCost> DistanceTransportCosts { get; set; }
        public DbSet<SalesCatalogRow> SalesCatalogRows { get; set; }
        public DbSet<SalesCatalogRowLot> SalesCatalogRowLots { get; set; }
        public DbSet<FluteRecipe> FluteRecipes { get; set; }
        public DbSet<FluteRecipeRow> FluteRecipeRows { get; set; }
        public DbSet<MonthlyValue> MonthlyValues { get; set; }
        public DbSet<TripRowPallet> TripRowPallets { get; set; }
        public DbSet<PdfTemplate> PdfTemplates { get; set; }
        public DbSet<SheetsCatalog> SheetsCatalogs { get; set; }
        public DbSet<SheetsCatalogRow> SheetsCatalogRows { get; set; }
        public DbSet<SheetsCatalogRowFormat> SheetsCatalogRowFormats { get; set; }
        public DbSet<WasteReason> WasteReasons { get; set; }
        /// <summary>
        /// Sum over a property of WasteQuantities runs in SQL, and on an empty result it throws for
        /// a non-nullable type because SQL returns NULL. Casting the property to its nullable type
        /// first yields null instead.
        /// </summary>
        public DbSet<WasteQuantity> WasteQuantities { get; set; }
        public DbSet<MachineCatalog> MachineCatalogs { get; set; }
        public DbSet<HourlyMachineCatalogCost> HourlyMachineCatalogCosts { get; set; }
        public DbSet<FluteMachineCatalog> FluteMachineCatalogs { get; set; }
        public DbSet<FluteMachineCatalogCost> FluteMachineCatalogCosts { get; set; }
        public DbSet<CustomerConaiCeiling> CustomerConaiCeilings { get; set; }
        public DbSet<DestinationTimetable> DestinationTimetables { get; set; }
        public DbSet<Brand> Brands { get; set; }
        public DbSet<FefcoBoxExpression> FefcoBoxExpressions { get; set; }
        public DbSet<Appearance> Appearances { get; set; }
        public DbSet<PurchaseOrderReason> PurchaseOrderReasons { get; set; }
        public DbSet<TransactionTypeChildrenRule> TransactionTypeChildrenRules { get; set; }
        public DbSet<ClosingCode> ClosingCodes { get; set; }
        public DbSet<TransportCostAdjustment> TransportCostAdjustments { get; set; }
        public DbSet<ToolMachine> ToolsMachines { get; set; }
        public DbSet<FefcoBoxFluteDefinitionAdjustment> FefcoBoxesFluteDefinitionAdjustments { get; set; }
        public DbSet<VehicleTypeFluteCapacity> VehicleTypeFluteCapacities { get; set; }
        public DbSet<Finishing> Finishings { get; set; }
        public DbSet<WrappingType> WrappingTypes { get; set; }
        public DbSet<StrappingType> StrappingTypes { get; set; }
        public DbSet<CostCenter> CostCenters { get; set; }
        public DbSet<PurchaseQuality> PurchaseQualities { get; set; }
        public DbSet<SubcontractorWork> SubcontractorWorks { get; set; }
        public DbSet<SubcontractorWorkMachine> SubcontractorWorkMachines { get; set; }
        public DbSet<PurchaseOrderReasonTransactionType> PurchaseOrderReasonsTransactionTypes { get; set; }
        public DbSet<CertificationRule> CertificationRules { get; set; }
        public DbSet<AlternativeTool> AlternativeTools { get; set; }
        public DbSet<AddressBookDetail> AddressBookDetails { get; set; }
        public DbSet<ProductSheetDetail> ProductSheetDetails { get; set; }
        public DbSet<ProductSheetDetailScoreType> ProductSheetDetailsScoreTypes { get; set; }
        public DbSet<Rebate> Rebates { get; set; }
        public DbSet<SecureField> SecureFields { get; set; }
        public DbSet<UserSecureField> UserSecureFields { get; set; }
        public DbSet<SensibleUserMenuItem> SensibleUserMenuItems { get; set; }
        public DbSet<NoteUsageLinkingRule> NoteUsageLinkingRules { get; set; }
        public DbSet<TransportArea> TransportAreas { get; set; }
        public DbSet<ProductGroupProductCategory> ProductGroupsProductCategories { get; set; }
        public DbSet<TrayAssemblyCost> TrayAssemblyCosts { get; set; }
        public DbSet<Driver> Drivers { get; set; }
        public DbSet<CarrierDriver> CarriersDrivers { get; set; }
        public DbSet<HourlyMachineFinalCost> HourlyMachineFinalCosts { get; set; }
        public DbSet<Rate> Rates { get; set; }
        public DbSet<MultiBom> MultiBoms { get; set; }
        public DbSet<MultiBomComponent> MultiBomComponents { get; set; }
        public DbSet<Final> Finals { get; set; }
        public DbSet<FinalDetail> FinalDetails { get; set; }
        public DbSet<BagsMachineHeight> BagsMachineHeights { get; set; }
        public DbSet<PurchaseRequest> PurchaseRequests { get; set; }
        public DbSet<MachineReading> MachineReadings { get; set; }
        public DbSet<DynaSync> DynaSyncs { get; set; }
        public DbSet<FluteTransportCostDistance> FluteTransportCostDistances { get; set; }
        public DbSet<RoutingDetailMaterial> RoutingDetailMaterials { get; set; }
        /// <summary>
        /// Contains with a list of keys on MachineProcessings becomes an IN clause in SQL. The
        /// list's length sets the size of the query, and very long lists make translation slow.
        /// </summary>
        public DbSet<MachineProcessing> MachineProcessings { get; set; }
        public DbSet<CorrugatedSheetWaste> CorrugatedSheetWastes { get; set; }
        public DbSet<PurchaseOrderRowReminder> PurchaseOrderRowReminders { get; set; }
        public DbSet<Declaration> Declarations { get; set; }
        public DbSet<PalletSchema> PalletSchemas { get; set; }
        public DbSet<ProductCategoryDiscount> ProductCategoryDiscounts { get; set; }
        public DbSet<MachineAvailableFlute> MachinesAvailableFlutes { get; set; }
        public DbSet<PurchaseQuote> PurchaseQuotes { get; set; }
        public DbSet<PurchaseQuoteRow> PurchaseQuoteRows { get; set; }
        public DbSet<FluteCalendar> FluteCalendars { get; set; }
        public DbSet<PalletTypePalletizationRule> PalletTypePalletizationRules { get; set; }
        public DbSet<FluteDefinitionPalletizationRule> FluteDefinitionPalletizationRules { get; set; }
        public DbSet<FinalProductionCost> FinalProductionCosts { get; set; }
        public DbSet<PalletLocation> PalletLocations { get; set; }
        public DbSet<BackInStockPallet> BackInStockPallets { get; set; }
        public DbSet<CreditNoteRequest> CreditNoteRequests { get; set; }
        public DbSet<CreditNoteReason> CreditNoteReasons { get; set; }
        public DbSet<Inventory> Inventories { get; set; }
        /// <summary>
        /// AddRange and RemoveRange on InventoryReads, or on any set, update tracking state for all
        /// items in one pass, which is faster than Add or Remove in a loop. Each row still becomes
        /// its own statement at SaveChanges.
        /// </summary>
        public DbSet<InventoryRead> InventoryReads { get; set; }
        public DbSet<BomAlternativeSheet> BomAlternativeSheets { get; set; }
        public DbSet<QualityCatalogQualityRowQuantity> QualityCatalogQualityRowQuantities { get; set; }
        public DbSet<AreaTransportCost> AreaTransportCosts { get; set; }
        public DbSet<AreaTransportCostQuantity> AreaTransportCostQuantities { get; set; }
        public DbSet<CronJobUser> CronJobUsers { get; set; }
        public DbSet<AniloxType> AniloxTypes { get; set; }
        public DbSet<AniloxTypeMachine> AniloxTypesMachines { get; set; }
        public DbSet<DistanceTransportCostRow> DistanceTransportCostRows { get; set; }
        public DbSet<ToolFamily> ToolFamilies { get; set; }
        public DbSet<Distance> Distances { get; set; }
        public DbSet<CustomerPriceAdjustment> CustomerPriceAdjustments { get; set; }
        public DbSet<SupplierExtraCost> SupplierExtraCosts { get; set; }
        public DbSet<TrayAssemblyDistanceTransportCost> TrayAssemblyDistanceTransportCosts { get; set; }
        /// <summary>
        /// SaveChanges calls DetectChanges, which compares current values with the ones loaded.
        /// Property edits on tracked ProductTransactionSyncs objects are therefore saved without
        /// marking them by hand.
        /// </summary>
        public DbSet<ProductTransactionSync> ProductTransactionSyncs { get; set; }
        public DbSet<Prototype> Prototypes { get; set; }
        public DbSet<OrderRowEstimate> OrderRowsEstimates { get; set; }
        public DbSet<SalesOrderRowPrice> SalesOrderRowPrices { get; set; }
        public DbSet<StereoDefinitionComponent> StereoDefinitionComponents { get; set; }
        public DbSet<QualitySupplier> QualitySuppliers { get; set; }
        public DbSet<QualitySupplierSpecification> QualitySupplierSpecifications { get; set; }
        public DbSet<ProductCategoryBudget> ProductCategoryBudgets { get; set; }
        public DbSet<CostCenterBudget> CostCenterBudgets { get; set; }
        public DbSet<PurchaseLimit> PurchaseLimits { get; set; }
        public DbSet<PurchaseValidationRule> PurchaseValidationRules { get; set; }
        public DbSet<StereoDefinitionMachine> StereoDefinitionsMachines { get; set; }
        public DbSet<MachineMeasure> MachineMeasures { get; set; }
        /// <summary>
        /// Removing a set property from this class leaves its entity in the model metadata and only
        /// drops the typed shortcut; context.Set&lt;T&gt;() still reaches the same entities, with
        /// the same tracking and saving behaviour as the sets above.
        /// </summary>
        public DbSet<CashRegister> CashRegisters { get; set; }
    }
}
