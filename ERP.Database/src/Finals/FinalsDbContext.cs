/*
 * Entity Framework context over a set of cost entities, connected through a named or passed-in
 * connection. OnModelCreating throws, so the model must come from metadata that the connection
 * string carries rather than from Code First. GetEntityTypes reads that loaded conceptual model to
 * list the names of its entity types.
 */
using ERP.Database.Views;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Database.Finals
{
    public class FinalsDbContext
        : DbContext
    {
        #region Properties

        public virtual DbSet<PalletCost> FINAL_PalletCosts { get; set; }
        public virtual DbSet<PaperCost> FINAL_PaperCost { get; set; }
        public virtual DbSet<ProductionCost> FINAL_ProductionCosts { get; set; }
        public virtual DbSet<ProductionOrderRowProducedQuantity> FINAL_ProductionOrderRowProducedQuantity { get; set; }
        public virtual DbSet<RoutingsCost> FINAL_RoutingsCost { get; set; }
        public virtual DbSet<PaperTypeMonthlyValue> PaperTypesMonthlyValues { get; set; }
        public virtual DbSet<SalesCost> FINAL_SalesCosts { get; set; }




        #endregion

        #region Constructors

        public FinalsDbContext()
            : base("name=FinalsDbContext")
        { }

        /// <summary>
        /// Only this overload turns lazy loading off; a context made with the parameterless
        /// constructor keeps the Entity Framework default.
        /// </summary>
        public FinalsDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        { Configuration.LazyLoadingEnabled = false; }

        #endregion

        #region Methods

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new System.Data.Entity.Infrastructure.UnintentionalCodeFirstException();
        }

        public List<string> GetEntityTypes()
        {
            var oc = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext;
            // Association sets are dropped and each full type name is split on dots, keeping the
            // second segment. So 'Model.PalletCost' yields 'PalletCost': the type name, not the
            // property name FINAL_PalletCosts.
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
