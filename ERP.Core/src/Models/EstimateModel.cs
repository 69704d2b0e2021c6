/*
 * Wraps an Estimate entity and exposes its BOM, customer and quote row. Each of these properties
 * uses what is already loaded when it can, and otherwise queries a short-lived context on the
 * selected connection without tracking. Because nothing is cached, every access that falls through
 * to the database runs a new query.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public partial class EstimateModel : BaseModel<Estimate, IGenericTable<ITableField>>
    {
        public EstimateModel() : base() { }
        /// <summary>
        /// A null entity is replaced by a new Estimate, so Entity is never null after this
        /// constructor.
        /// </summary>
        public EstimateModel(Estimate entity) : base(entity ?? new Estimate()) { }
        public EstimateModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public EstimateModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The paths lists and the edit screen load with an estimate.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            nameof(Estimate.Bom),
            $"{nameof(Estimate.Bom)}.{nameof(Database.Bom.BomDetail)}",
            nameof(Estimate.Customer),
            nameof(Estimate.Destination),
            nameof(Estimate.ProductionQuality),
            nameof(Estimate.EstimateDetails),
        };

        /// <summary>
        /// The estimate's BOM: its navigation when loaded, else read by its id.
        /// </summary>
        public Bom Bom
        {
            get
            {
                // With no BomId and no loaded navigation this returns null without querying.
                if (Entity.Bom != null || Entity.BomId == null)
                {
                    return Entity.Bom;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // BomDetail is included so a BOM read here carries the same details as one
                    // loaded through DefaultIncludes. The result is detached and its context is
                    // disposed on return.
                    return dbContext.Boms.Include("BomDetail").Where(x => x.Id == Entity.BomId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The estimate's customer: its navigation when loaded, else read by its id.
        /// </summary>
        public Customer Customer
        {
            get
            {
                // Unlike Bom, there is no check on the id here, so every access without a loaded
                // Customer queries.
                if (Entity.Customer != null)
                {
                    return Entity.Customer;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The quote row the estimate was made for, if any.
        /// </summary>
        public QuoteRow QuoteRow
        {
            get
            {
                // A new estimate has no stored id yet, so no quote row can point to it.
                if (Entity.IsNew)
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Deleted quote rows are ignored. With no ordering, which row comes back when
                    // several match is left to the database.
                    return dbContext.QuoteRows.Where(x => x.EstimateId == Entity.Id && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
    }
}
