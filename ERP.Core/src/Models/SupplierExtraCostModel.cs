/*
 * Wraps a SupplierExtraCost entity and exposes its metadata table, customer, destination and
 * product through lookups, each on its own short-lived database context for the selected
 * connection string. The table row is fetched once and cached; the related entities are fetched
 * again on each read while their id is set. Lookups skip deleted customers, destinations and
 * products, and cost rows are loaded without change tracking. Validate installs a
 * SupplierExtraCostValidator the first time it is called.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public class SupplierExtraCostModel : BaseModel<SupplierExtraCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity type, filled by the first Table read.
        /// </summary>
        private IGenericTable<ITableField> _table = null;

        private Customer _customer;

        private Destination _destination;

        private Product _product;

        public SupplierExtraCostModel()
        {
        }

        public SupplierExtraCostModel(int supplierExtraCostId, ErpDatabaseContainer dbContext) : base(supplierExtraCostId, dbContext)
        {
        }

        public SupplierExtraCostModel(SupplierExtraCost entity = null) : base(entity ?? new SupplierExtraCost())
        {
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (this._table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, reading navigation properties on the cached table
                        // after this context is disposed does not attempt a database load.
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the entity name SupplierExtraCost, so
                        // that row must exist.
                        this._table = db.Tables.Where(x => x.EntityName == "SupplierExtraCost").First();
                    }
                }

                return this._table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // Builds a new TableModel on each read; the cast yields null if Table is not a
                // Table instance.
                return new TableModel(this.Table as Table);
            }
        }

        public Customer Customer
        {
            get
            {
                // With a null or zero customer id no query runs and the last stored value is
                // returned, which is null before any lookup has run.
                if (!this.Entity.CustomerId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // FirstOrDefault gives null for a missing or deleted customer.
                        this._customer = db.Customers.Where(x => x.IsDeleted == false && x.Id == this.Entity.CustomerId).FirstOrDefault();
                    }
                }

                return this._customer;
            }
        }

        public Destination Destination
        {
            get
            {
                if (!this.Entity.DestinationId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._destination = db.Destinations.Where(x => x.IsDeleted == false && x.Id == this.Entity.DestinationId).FirstOrDefault();
                    }
                }

                return this._destination;
            }
        }

        public Product Product
        {
            get
            {
                // ProductId is cast to int? so the same nullable IsNullOrZero check used for the
                // other ids applies.
                if (!((int?)this.Entity.ProductId).IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._product = db.Products.Where(x => x.IsDeleted == false && x.Id == this.Entity.ProductId).FirstOrDefault();
                    }
                }

                return this._product;
            }
        }

        public override IEnumerable<SupplierExtraCost> GetEntities(System.Linq.Expressions.Expression<System.Func<SupplierExtraCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The command timeout is raised to 120 seconds for this list query; GetEntity
                // keeps the default.
                db.Database.CommandTimeout = 120;

                IQueryable<SupplierExtraCost> r;

                r = db.SupplierExtraCosts;

                if (defaultIncludes != null)
                {
                    foreach (var incl in defaultIncludes)
                    {
                        r = r.Include(incl);
                    }
                }

                // The predicate is applied after the includes, and the list is built before the
                // context closes.
                return r.AsNoTracking().Where(predicate).ToList();
            }
        }

        public override SupplierExtraCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SupplierExtraCost> r;

                r = db.SupplierExtraCosts;

                if (defaultIncludes != null)
                {
                    foreach (var incl in defaultIncludes)
                    {
                        r = r.Include(incl);
                    }
                }

                return r.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new SupplierExtraCostValidator();
            }

            return base.Validate();
        }
    }
}
