/*
 * Loads, saves, deletes and validates a single SalesCatalogRowUpdate entity, in the same way as
 * the other entity models. Reads open their own context on the selected connection string, apply
 * the given include paths and return untracked results. Save and Delete use a context the caller
 * passes, and Delete opens and disposes its own when it is given none. The Table row is looked up
 * once and cached; TableModel wraps that cached row each time it is read. Validate supplies a
 * validator whose rules require the three descriptions, the increment percentage, the date and the
 * user, and limit the lengths and precision of some of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
 
using System.Linq.Expressions;
using System.Data.Entity;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SalesCatalogRowUpdateModel : BaseModel<SalesCatalogRowUpdate, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null until Table is first read, then reused by Table and TableModel for this instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the row outlives the context that loaded it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        
                        // Throws when no row has EntityName "SalesCatalogRowUpdate".
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(SalesCatalogRowUpdate)).First();
                    }
                }

                return _table;
            }
        }
         
        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every access; the as cast yields null if the cached
                // row is not a Table.
                return new TableModel(Table as Table);
            }
        }
         
        public SalesCatalogRowUpdateModel() : base() { }

        public SalesCatalogRowUpdateModel(int SalesCatalogRowUpdateId, ErpDatabaseContainer dbContext) : base(SalesCatalogRowUpdateId, dbContext) { }
        
        /// <summary>
        /// Null is replaced by a fresh empty entity before it reaches the base constructor.
        /// </summary>
        public SalesCatalogRowUpdateModel(SalesCatalogRowUpdate entity = null) : base(entity ?? new SalesCatalogRowUpdate()) { }

        public override SalesCatalogRowUpdate GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.SalesCatalogRowUpdates as IQueryable<SalesCatalogRowUpdate>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                }
                // Include paths are applied in the order given; the result is detached, or null
                // when the id is absent.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<SalesCatalogRowUpdate> GetEntities(Expression<Func<SalesCatalogRowUpdate, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.SalesCatalogRowUpdates as IQueryable<SalesCatalogRowUpdate>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                }
                // The list is materialized before the context is disposed.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override SalesCatalogRowUpdate Save(ErpDatabaseContainer dbContext)
        {
            // Adding only a detached entity keeps a tracked one from being inserted twice.
            if (dbContext.Entry(base.Entity).State == EntityState.Detached)
            {
                dbContext.SalesCatalogRowUpdates.Add(base.Entity);
            }

            var changes = dbContext.SaveChanges();
            // Any count other than exactly one affected row returns null.
            if (changes == 1)
                return base.Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            // First throws for an unknown id instead of returning false.
            var entity = dbContext.SalesCatalogRowUpdates.Where(x => x.Id == id).First();

            dbContext.SalesCatalogRowUpdates.Remove(entity);

            var result = dbContext.SaveChanges();

            // Only a context created here is disposed; a caller's context stays usable.
            if (disposeDbContext)
                dbContext.Dispose();

            if (result == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // Lazily assigns the validator once, then reuses it.
            if (this.Validator == null)
                this.Validator = new SalesCatalogRowUpdateValidator();

            return base.Validate();
        }
    }

    public class SalesCatalogRowUpdateValidator : AbstractValidator<BaseModel<SalesCatalogRowUpdate, IGenericTable<ITableField>>>
    {
        public SalesCatalogRowUpdateValidator()
        {
            // NotEmpty rejects null, empty and whitespace strings; Description1 and Description2
            // allow at most 50 characters and Description3 allows 100. Display names are read from
            // resources when the validator is constructed.
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.Description1).NotEmpty().WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label")).MaximumLength(50);
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.Description2).NotEmpty().WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")).MaximumLength(50);
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.Description3).NotEmpty().WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")).MaximumLength(100);
            // NotEmpty rejects the default value, so a zero percentage fails. ScalePrecision(4, 7)
            // allows up to 7 digits with at most 4 decimals; for example, 123.4567 passes and
            // 1234.5678 fails.
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.IncrementPercentage).NotEmpty().WithName(App.Resources.GetByKey("Entities.SalesCatalogRowUpdate.Properties.IncrementPercentage.Label")).ScalePrecision(4, 7);
            // NotEmpty rejects the property type's default value, so an unset date fails.
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.Date).NotEmpty().WithName(App.Resources.GetByKey("Entities.SalesCatalogRowUpdate.Properties.Date.Label"));
            // The user rule uses the label key of the Lock entity's User property as its display
            // name.
            RuleFor(SalesCatalogRowUpdateModel => SalesCatalogRowUpdateModel.Entity.UserId).NotEmpty().WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));
        }
    }
}
