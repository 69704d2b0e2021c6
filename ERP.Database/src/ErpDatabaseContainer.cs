/*
 * Extends the Entity Framework context with a run-time connection string, lists of entity names
 * for combo boxes, extra entity sets and wrappers for two stored procedures. Saving follows one
 * path. Rows of BaseEntity types that were removed are turned into updates that set IsDeleted.
 * Added notes and attachments whose owning record has no id yet are collected before the save.
 * After the save they receive the record's new id, and a second save stores that id.
 * ShouldSoftDelete is per-context state that callers switch off before real deletes.
 */
namespace ERP.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Validation;
    using System.Threading;

    public partial class ErpDatabaseContainer
    {
        /// <summary>
        /// Opens the context on a connection string chosen at run time (an entity connection
        /// string carrying the model metadata, or "name=..." of one in the config file).
        /// </summary>
        public ErpDatabaseContainer(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Does the same as the constructor, but can be passed as a method group where a
        /// Func&lt;string, ErpDatabaseContainer&gt; is expected. The caller owns the returned
        /// context and must dispose it.
        /// </summary>
        public static ErpDatabaseContainer Create(string connectionString) => new ErpDatabaseContainer(connectionString);

        /// <summary>
        /// The tables the program describes (its Tables rows), entity name to table name.
        /// </summary>
        public Dictionary<string, string> GetEntityTypesComboItems() =>
            Tables.Where(x => !x.IsDeleted && x.EntityName != null).ToList()
                .GroupBy(x => x.EntityName).OrderBy(x => x.Key)
                .ToDictionary(x => x.Key, x => x.First().Name ?? x.Key);

        /// <summary>
        /// Every entity type of the model, by name.
        /// </summary>
        public Dictionary<string, string> GetEntityTypesComboItemsDev() =>
            ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace
                .GetItems<System.Data.Entity.Core.Metadata.Edm.EntityType>(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace)
                .Select(x => x.Name).OrderBy(x => x).ToDictionary(x => x, x => x);

        /// <summary>
        /// Sets the callers read besides those of the generated part; like those, each needs its
        /// entity set in the model.
        /// </summary>
        public DbSet<BctCalculationParamValue> BctCalculationParamValues { get; set; }
        /// <summary>
        /// These properties keep public setters because DbContext fills settable DbSet properties
        /// itself when it is built; without a setter the property stays null.
        /// </summary>
        public DbSet<BctCalculationParam> BctCalculationParams { get; set; }
        public DbSet<BomAlternativeCycle> BomAlternativeCycles { get; set; }
        public DbSet<BomDetailBctValue> BomDetailBctValues { get; set; }
        public DbSet<BomProjectVersion> BomProjectVersions { get; set; }
        public DbSet<BomProject> BomProjects { get; set; }
        public DbSet<BomStatusHistory> BomStatusesHistory { get; set; }
        public DbSet<BusinessUnit> BusinessUnits { get; set; }
        public DbSet<Container> Containers { get; set; }
        public DbSet<CustomerMarkUp> CustomerMarkUps { get; set; }
        public DbSet<CustomerMinimumMargin> CustomerMinimumMargins { get; set; }
        public DbSet<CustomerPalletization> CustomerPalletizations { get; set; }
        public DbSet<CustomerSeries> CustomerSeries { get; set; }
        public DbSet<CustomerStatus> CustomerStatuses { get; set; }
        public DbSet<CustomerStatusHistory> CustomerStatusesHistory { get; set; }
        public DbSet<CustomerTolerance> CustomerTolerances { get; set; }
        public DbSet<DepositLoadingZone> DepositLoadingZones { get; set; }
        public DbSet<DynaConnection> DynaConnections { get; set; }
        public DbSet<GarbageCollection> GarbageCollections { get; set; }
        public DbSet<InvoiceRow> InvoiceRows { get; set; }
        public DbSet<LeadTimeCalendarDate> LeadTimeCalendarDates { get; set; }
        public DbSet<MailHistory> MailHistories { get; set; }
        public DbSet<OrderExpense> OrderExpenses { get; set; }
        public DbSet<PalletMovementCustomRule> PalletMovementCustomRules { get; set; }
        public DbSet<PalletTypeQuality> PalletTypeQualities { get; set; }
        public DbSet<PaperRollCombination> PaperRollCombinations { get; set; }
        public DbSet<PassiveCharge> PassiveCharges { get; set; }
        public DbSet<ProductGroupBudget> ProductGroupBudgets { get; set; }
        public DbSet<ProductLine> ProductLines { get; set; }
        public DbSet<ProductTransactionReason> ProductTransactionReasons { get; set; }
        public DbSet<ProductTransactionRowInventoryMovement> ProductTransactionRowInventoryMovements { get; set; }
        public DbSet<ProductTransactionRowLink> ProductTransactionRowLinks { get; set; }
        public DbSet<ProductTransactionRowPackingList> ProductTransactionRowPackingLists { get; set; }
        public DbSet<Stereo> Stereos { get; set; }
        public DbSet<ProductTransactionContainer> ProductTransactionsContainers { get; set; }
        public DbSet<ProductionOrderRowLot> ProductionOrderRowLots { get; set; }
        public DbSet<PrototypeType> PrototypeTypes { get; set; }
        public DbSet<PrototypeValidationLog> PrototypeValidationLogs { get; set; }
        public DbSet<PrototypeValidationRule> PrototypeValidationRules { get; set; }
        public DbSet<PrototypeValidation> PrototypeValidations { get; set; }
        public DbSet<PurchaseRequestClosingCode> PurchaseRequestClosingCodes { get; set; }
        public DbSet<PurchaseValidation> PurchaseValidations { get; set; }
        public DbSet<QualityCatalogMinimumQuantity> QualityCatalogMinimumQuantities { get; set; }
        public DbSet<RecyclingCode> RecyclingCodes { get; set; }
        public DbSet<ReturnReason> ReturnReasons { get; set; }
        public DbSet<Series> Series { get; set; }
        public DbSet<StereoDefinitionCatalog> StereoDefinitionCatalogs { get; set; }
        public DbSet<StereoDefinitionComponentCatalog> StereoDefinitionComponentCatalogs { get; set; }
        public DbSet<StereoDefinitionPreAssemblyCatalog> StereoDefinitionPreAssemblyCatalogs { get; set; }
        public DbSet<SubcontractorWorkCatalogAdjustment> SubcontractorWorkCatalogAdjustments { get; set; }
        public DbSet<SubcontractorWorkCatalog> SubcontractorWorkCatalogs { get; set; }
        public DbSet<ToolRoutingMaterial> ToolRoutingMaterials { get; set; }
        public DbSet<TripExtraCostAdjustment> TripExtraCostAdjustments { get; set; }
        public DbSet<ProductCostCenter> ProductCostCenters { get; set; }
        public DbSet<CarrierLocation> CarrierLocations { get; set; }
        public DbSet<PurchaseOrderStatus> PurchaseOrderStatuses { get; set; }
        public DbSet<LinkedProduction> LinkedProductions { get; set; }
        public DbSet<RebateRow> RebateRows { get; set; }
        public DbSet<QuoteStatus> QuoteStatuses { get; set; }
        public DbSet<CashRegisterMovement> CashRegisterMovements { get; set; }
        public DbSet<BomMinimumQuantity> BomMinimumQuantities { get; set; }
        public DbSet<SalesCatalogRowUpdate> SalesCatalogRowUpdates { get; set; }
        public DbSet<MultiBomAssembly> MultiBomAssemblies { get; set; }
        public DbSet<IncidentProductTransactionRow> IncidentsProductTransactionRows { get; set; }
        public DbSet<CashRegisterClosure> CashRegisterClosures { get; set; }
        public DbSet<CarrierMovement> CarrierMovements { get; set; }
        public DbSet<ToolComponent> ToolComponents { get; set; }
        public DbSet<RebateTransactionType> RebateTransactionTypes { get; set; }
        public DbSet<RebateProductGroup> RebateProductGroups { get; set; }
        public DbSet<MultiBomAssemblyRow> MultiBomAssemblyRows { get; set; }
        public DbSet<Invoice> Invoices { get; set; }
        public DbSet<IncidentReason> IncidentReasons { get; set; }
        public DbSet<IncidentHiddenCost> IncidentHiddenCosts { get; set; }
        public DbSet<ColorRecipe> ColorRecipes { get; set; }
        public DbSet<AlternativeStereoDefinition> AlternativeStereoDefinitions { get; set; }
        public DbSet<RebateProductCategory> RebateProductCategories { get; set; }
        public DbSet<GarbageCollectionRow> GarbageCollectionRows { get; set; }
        public DbSet<PreProductionCost> PreProductionCosts { get; set; }
        public DbSet<Incident> Incidents { get; set; }
        public DbSet<CashRegisterUser> CashRegisterUsers { get; set; }
        public DbSet<AttachmentTypeLinkingRule> AttachmentTypeLinkingRules { get; set; }
        public DbSet<TripActivity> TripActivities { get; set; }
        public DbSet<ToolDetail> ToolDetails { get; set; }
        public DbSet<PalletizerCodification> PalletizerCodifications { get; set; }
        public DbSet<ProductDepositAlarmStock> ProductDepositAlarmStocks { get; set; }
        public DbSet<InvoicePayment> InvoicePayments { get; set; }

        /// <summary>
        /// While true (the default), removing a row marks it deleted instead of deleting it; the
        /// screens that must really delete rows (locks, widgets...) turn it off first.
        /// </summary>
        public bool ShouldSoftDelete { get; set; } = true;

        /// <summary>
        /// The steps run in this order for a reason. Soft deletion runs first so the converted rows
        /// go out as updates. The unbound lists are taken before base.SaveChanges because
        /// afterwards Added entries become Unchanged and the state filter would no longer find
        /// them. The return value is the sum of both saves. Example: a new order plus one note on
        /// it. The first save inserts two rows and gives the order, say, Id 42. The note gets
        /// TableRecordId 42, and the second save updates one row, so the result is 3.
        /// </summary>
        public override int SaveChanges()
        {
            _softDeleteRemovedRows();
            var unboundNotes = _unboundNotes();
            var unboundAttachments = _unboundAttachments();
            int count = base.SaveChanges();
            // Uses the non-short-circuit | so attachments are bound even when notes were bound.
            // With both lists empty there is no second save.
            return _bindNotes(unboundNotes) | _bindAttachments(unboundAttachments) ? count + base.SaveChanges() : count;
        }

        /// <summary>
        /// Follows the same order as SaveChanges, and the same token is passed to both awaited
        /// saves.
        /// </summary>
        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            _softDeleteRemovedRows();
            var unboundNotes = _unboundNotes();
            var unboundAttachments = _unboundAttachments();
            int count = await base.SaveChangesAsync(cancellationToken);
            return _bindNotes(unboundNotes) | _bindAttachments(unboundAttachments) ? count + await base.SaveChangesAsync(cancellationToken) : count;
        }

        /// <summary>
        /// New notes of a record not saved yet (no record id, the record as their entity object):
        /// once the save gives the record its id, they are bound to it.
        /// </summary>
        private List<Note> _unboundNotes() =>
            ChangeTracker.Entries<Note>().Where(x => x.State == EntityState.Added && x.Entity.TableRecordId <= 0 && x.Entity.EntityObject != null)
                .Select(x => x.Entity).ToList();

        /// <summary>
        /// Reads EntityObject.Id, which is only filled once the first save has stored the owning
        /// record. Returns whether anything changed so the caller knows if a second save is needed.
        /// </summary>
        private static bool _bindNotes(List<Note> notes)
        {
            notes.ForEach(x => x.TableRecordId = x.EntityObject.Id);
            return notes.Count > 0;
        }

        /// <summary>
        /// New attachments of a record not saved yet are bound to it the same way.
        /// </summary>
        private List<Attachment> _unboundAttachments() =>
            ChangeTracker.Entries<Attachment>().Where(x => x.State == EntityState.Added && x.Entity.TableRecordId <= 0 && x.Entity.EntityObject != null)
                .Select(x => x.Entity).ToList();

        /// <summary>
        /// Mirrors _bindNotes for attachments. An empty list changes nothing and returns false.
        /// </summary>
        private static bool _bindAttachments(List<Attachment> attachments)
        {
            attachments.ForEach(x => x.TableRecordId = x.EntityObject.Id);
            return attachments.Count > 0;
        }

        /// <summary>
        /// Saves like SaveChanges; when the rows fail validation, the exception thrown names every
        /// failing entity and property with its message.
        /// </summary>
        public int SaveChangesWithException()
        {
            try
            {
                // This call goes through the overridden SaveChanges, so soft deletion and binding
                // of notes and attachments still apply.
                return SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Builds one line per failing property. Example: an entity of type Order with a
                // missing Code gives "Order.Code: " followed by the validator's message. Entities
                // with several errors give several lines.
                var messages = ex.EntityValidationErrors.SelectMany(entry => entry.ValidationErrors.Select(error =>
                    $"{entry.Entry.Entity.GetType().Name}.{error.PropertyName}: {error.ErrorMessage}"));
                // Passes on the original EntityValidationErrors and the caught exception as inner
                // exception, so callers can still walk the structured errors as well as reading
                // the joined message.
                throw new DbEntityValidationException(string.Join(Environment.NewLine, messages), ex.EntityValidationErrors, ex);
            }
        }

        /// <summary>
        /// Only entries typed as BaseEntity are converted; removed rows of other types are still
        /// deleted for real. Setting the state to Modified marks every property as modified, so the
        /// update writes all current values and not just IsDeleted. The entity stays tracked after
        /// the save.
        /// </summary>
        private void _softDeleteRemovedRows()
        {
            // With the flag off, every removal in this save is a physical delete.
            if (!ShouldSoftDelete)
                return;
            // ToList takes a snapshot first, because changing entry states while the change
            // tracker is being enumerated would alter the sequence being read.
            foreach (var entry in ChangeTracker.Entries<BaseEntity>().Where(x => x.State == EntityState.Deleted).ToList())
            {
                entry.State = EntityState.Modified;
                entry.Entity.IsDeleted = true;
            }
        }

        /// <summary>
        /// Function import of the GetSettings stored procedure: every setting, with the user's own
        /// value where userId names one.
        /// </summary>
        public virtual ObjectResult<GetSettingsResult> GetSettings(Nullable<int> userId)
        {
            // An ObjectParameter without a value needs its type. Passing typeof(int) sends a typed
            // NULL, so the procedure returns settings without any user-specific values.
            var userIdParameter = userId.HasValue ?
                new ObjectParameter("userId", userId) :
                new ObjectParameter("userId", typeof(int));

            // The name must match the function import in the model. The ObjectResult is read from
            // the database as it is enumerated, and it can be enumerated only once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetSettingsResult>("GetSettings", userIdParameter);
        }

        /// <summary>
        /// Stored procedure TripRowProcessRequiredPickingCheck: the warnings of the pickings a
        /// customer requires for the given products (their ids joined by commas).
        /// </summary>
        public virtual Task<List<string>> TripRowProcessRequiredPickingCheckAsync(int? customerId, List<int> productIds)
        {
            // A SqlParameter whose Value is null counts as not supplied, so a missing customer is
            // sent as DBNull.Value. The ids are sent as text: [3, 7, 12] becomes "3,7,12", and an
            // empty list sends an empty string. A null list throws in string.Join before any query
            // runs. The first column of each row is read as a string.
            return Database.SqlQuery<string>("EXEC dbo.TripRowProcessRequiredPickingCheck @CustomerId, @ProductIds",
                    new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                    new SqlParameter("@ProductIds", string.Join(",", productIds)))
                .ToListAsync();
        }
    }
}
