/*
 * Exposes the database-first context through which the search item types are queried. Each DbSet
 * maps one item class to a DYNASEARCH_ entity set, and its rows arrive already flattened with
 * codes and descriptions. The model is not built from code, as OnModelCreating shows, so it has to
 * come from the configured connection. Queries materialize the item classes directly, with their
 * inherited IsSelected and change notification.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace ERP.Database.DynaSearchs
{

    public class Entities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework read the connection string named Entities from
        /// the application configuration and fail if that entry is absent, instead of treating the
        /// text as a database name.
        /// </summary>
        public Entities()
            : base("name=Entities")
        {
        }

        /// <summary>
        /// Entity Framework calls this only when it builds the model from code. Throwing here means
        /// that path is never used, so the configured connection must supply the model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// Every set is virtual, so a derived context or a mocking library can replace it.
        /// </summary>
        public virtual DbSet<ProductDynaSearchItem> DYNASEARCH_Products { get; set; }
        public virtual DbSet<DeliveryDynaSearchItem> DYNASEARCH_Deliveries { get; set; }
        public virtual DbSet<ProductionOrderRowDynaSearchItem> DYNASEARCH_ProductionOrderRows { get; set; }
        public virtual DbSet<ProductTransactionRowDynaSearchItem> DYNASEARCH_ProductTransactionRows { get; set; }
        public virtual DbSet<PurchaseOrderRowDynaSearchItem> DYNASEARCH_PurchaseOrderRows { get; set; }
        public virtual DbSet<SalesOrderRowDynaSearchItem> DYNASEARCH_SalesOrderRows { get; set; }
        public virtual DbSet<ProductGroupDynaSearchItem> DYNASEARCH_ProductGroups { get; set; }
        public virtual DbSet<ProductGroupProductCategoryDynaSearchItem> DYNASEARCH_ProductGroupProductCategories { get; set; }
        public virtual DbSet<ProductCategoryDynaSearchItem> DYNASEARCH_ProductCategories { get; set; }
        public virtual DbSet<CostCenterDynaSearchItem> DYNASEARCH_CostCenters { get; set; }
        public virtual DbSet<CustomerDynaSearchItem> DYNASEARCH_Customers { get; set; }
        /// <summary>
        /// The property is named DYNASEARCH_CustomersDestinations, a different pattern from the
        /// item class name, so queries must use this exact name.
        /// </summary>
        public virtual DbSet<CustomerDestinationDynaSearchItem> DYNASEARCH_CustomersDestinations { get; set; }
        public virtual DbSet<QualityDynaSearchItem> DYNASEARCH_Qualities { get; set; }
        public virtual DbSet<PurchaseQualityDynaSearchItem> DYNASEARCH_PurchaseQualities { get; set; }
        public virtual DbSet<SupplierDynaSearchItem> DYNASEARCH_Suppliers { get; set; }
        public virtual DbSet<FefcoBoxDynaSearchItem> DYNASEARCH_FefcoBoxes { get; set; }
        public virtual DbSet<PalletTypeDynaSearchItem> DYNASEARCH_PalletTypes { get; set; }
        public virtual DbSet<GarbageCollectionDynaSearchItem> DYNASEARCH_GarbageCollections { get; set; }
        public virtual DbSet<ContainerDynaSearchItem> DYNASEARCH_Containers { get; set; }
        public virtual DbSet<UserDynaSearchItem> DYNASEARCH_Users { get; set; }
        public virtual DbSet<DepositDynaSearchItem> DYNASEARCH_Deposits { get; set; }
        public virtual DbSet<ProductLinesDynaSearchItem> DYNASEARCH_ProductLines { get; set; }
        public virtual DbSet<InvoiceDynaSearchItem> DYNASEARCH_Invoices { get; set; }
        public virtual DbSet<BomDynaSearchItem> DYNASEARCH_Boms { get; set; }
        public virtual DbSet<MultiBomDynaSearchItem> DYNASEARCH_MultiBoms { get; set; }
        public virtual DbSet<ReturnReasonDynaSearchItem> DYNASEARCH_ReturnReasons { get; set; }
        public virtual DbSet<InvoiceRowDynaSearchItem> DYNASEARCH_InvoiceRows { get; set; }
        /// <summary>
        /// This element type does not follow the DynaSearchItem suffix used by the other sets, but
        /// it is exposed the same way.
        /// </summary>
        public virtual DbSet<ProductCostCenterItem> DYNASEARCH_ProductCostCenters { get; set; }
        public virtual DbSet<ToolDynaSearchItem> DYNASEARCH_Tools { get; set; }
        public virtual DbSet<DeadlineDynaSearchItem> DYNASEARCH_Deadlines { get; set; }
        public virtual DbSet<QuoteRowDynaSearchItem> DYNASEARCH_QuoteRows { get; set; }
        public virtual DbSet<QuoteDynaSearchItem> DYNASEARCH_Quotes { get; set; }
        public virtual DbSet<ProductTransactionDynaSearchItem> DYNASEARCH_ProductTransactions { get; set; }
        public virtual DbSet<PurchaseRequestDynaSearchItem> DYNASEARCH_PurchaseRequests { get; set; }
        public virtual DbSet<StereoDefinitionDynaSearchItem> DYNASEARCH_StereoDefinitions { get; set; }
        public virtual DbSet<EstimateDynaSearchItem> DYNASEARCH_Estimates { get; set; }
        public virtual DbSet<QualitySupplierDynaSearchItem> DYNASEARCH_QualitySuppliers { get; set; }
    }
}
