/*
 * Wraps a PaperTypeProductRange entity in BaseModel and supplies its data access. Reads open a
 * short-lived ErpDatabaseContainer on ConnectionStringsManager.SelectedConnectionString and return
 * untracked results. Save works on a context the caller passes in. Delete does the same, but
 * creates and disposes its own context when none is given. ProductId and ProductDescription look
 * up the referenced product for display and raise change notifications, and Validate attaches its
 * validator on first use.
 */
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PaperTypeProductRangeModel : BaseModel<PaperTypeProductRange, IGenericTable<ITableField>>
    {
        private string _productDescription;

        /// <summary>
        /// Builds a new TableModel on every read, around base.Table cast with as, which yields null
        /// when it is not a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(base.Table as Table);

        /// <summary>
        /// Setting a non-zero id loads the product at once on a fresh context and raises the
        /// description change. FirstOrDefault yields null for an unknown id, and the description is
        /// then set to null.
        /// </summary>
        public int ProductId
        {
            get { return base.Entity.ProductId; }
            set
            {
                base.Entity.ProductId = value;

                if (!MathExtensions.IsNullOrZero(ProductId))
                {
                    Product product;
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        product = erpDatabaseContainer.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                    }

                    ProductDescription = product?.Description1;
                }

                // When a lookup ran, this is raised after the description notification, so
                // listeners see the description change first.
                base.NotifyPropertyChanged("ProductId");
            }
        }

        public string ProductDescription
        {
            // Reads never use _productDescription. They query the product again each time, one
            // database round trip per read. When IsNullOrZero holds for the id, they return an
            // empty string without querying, and an unknown id gives null.
            get
            {
                Product product;
                if (MathExtensions.IsNullOrZero(ProductId))
                {
                    return string.Empty;
                }

                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    product = erpDatabaseContainer.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                }

                return product?.Description1;
            }

            set
            {
                // Only stores the value and notifies; a bound view then re-reads the getter above.
                _productDescription = value;
                base.NotifyPropertyChanged("ProductDescription");
            }
        }

        /// <summary>
        /// A call to new PaperTypeProductRangeModel() binds here rather than to the constructor
        /// with an optional entity, because C# prefers the overload without default arguments.
        /// </summary>
        public PaperTypeProductRangeModel() { }

        public PaperTypeProductRangeModel(int paperTypeProductRangeId, ErpDatabaseContainer dbContext)
            : base(paperTypeProductRangeId, dbContext) { }

        public PaperTypeProductRangeModel(int paperTypeProductRangeId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(paperTypeProductRangeId, dbContext, includes) { }

        /// <summary>
        /// A null entity is replaced by a new PaperTypeProductRange, so the base always receives an
        /// instance.
        /// </summary>
        public PaperTypeProductRangeModel(PaperTypeProductRange entity = null)
            : base(entity ?? new PaperTypeProductRange()) { }

        public override PaperTypeProductRange GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTypeProductRange> entities = dbContext.PaperTypeProductRanges;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // AsNoTracking returns the entity untracked by this context, which is disposed on
                // return; no match yields null.
                var entity2 = (from x in entities where x.Id == id select x).AsNoTracking().FirstOrDefault();
                return entity2;
            }
        }

        public override IEnumerable<PaperTypeProductRange> GetEntities(System.Linq.Expressions.Expression<Func<PaperTypeProductRange, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTypeProductRange> entities = dbContext.PaperTypeProductRanges;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context; deferred
                // enumeration would otherwise hit a disposed context.
                var entities2 = (from x in entities.Where(predicate) select x).AsNoTracking().ToList().AsEnumerable();
                return entities2;
            }
        }

        public override PaperTypeProductRange Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is marked Added, so SaveChanges inserts it. An entity already
            // tracked by dbContext is saved through its tracked changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PaperTypeProductRanges.Add(Entity);
            }

            var rows = dbContext.SaveChanges();
            // Any row count other than 1 returns null, for example 0 rows for a tracked entity
            // with no changes.
            return rows == 1 ? base.Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The context is disposed only when it was created here, so a caller's context stays
            // open.
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has the id, so a missing entity fails with an exception
            // rather than returning false.
            var entity = (from x in dbContext.PaperTypeProductRanges where x.Id == id select x).First();
            dbContext.PaperTypeProductRanges.Remove(entity);

            var rows = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            return rows == 1 ? true : false;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // Set once on the first call and reused afterwards.
                Validator = new PaperTypeProductRangeValidator() as AbstractValidator<BaseModel<PaperTypeProductRange, IGenericTable<ITableField>>>;
            }

            return base.Validate();
        }
    }
}
