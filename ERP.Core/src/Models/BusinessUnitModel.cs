using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using FluentValidation;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public class BusinessUnitModel : BaseModel<BusinessUnit, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// returns a database table model
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // The table metadata is read once per model through its own short-lived
                    // context.
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the cached
                        // table is used.
                        context.Configuration.LazyLoadingEnabled = false;

                        // First throws when no table row has the entity name "BusinessUnit"; the
                        // result is cached for the life of this model.
                        _table = context.Tables.Where(x => x.EntityName == "BusinessUnit").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// returns a database table model
        /// </summary>
        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every read; the cast yields null if Table is not a
                // Table instance.
                return new TableModel(Table as Table);
            }
        }

        public BusinessUnitModel() : base() { }
        public BusinessUnitModel(int BusinessUnitId, ErpDatabaseContainer dbContext) : base(BusinessUnitId, dbContext) { }
        public BusinessUnitModel(int BusinessUnitId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(BusinessUnitId, dbContext, defaultIncludes) { }
        /// <summary>
        /// A null entity is replaced by a new BusinessUnit, so Entity is never null after this
        /// constructor.
        /// </summary>
        public BusinessUnitModel(BusinessUnit entity = null) : base(entity ?? new BusinessUnit()) { }


        /// <summary>
        /// Finds BusinessUnit data row by Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="defaultIncludes"></param>
        /// <returns></returns>
        public override BusinessUnit GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.BusinessUnits as IQueryable<BusinessUnit>;

                // Include paths are applied in order; a null list loads only the BusinessUnit
                // columns.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // Returns null when no row has this id; the entity is untracked, so changes to it
                // are not saved by this context.
                return (
                    entities
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault()
                );
            }
        }

        /// <summary>
        /// Gets all BusinessUnit data rows that satisfy the predicate
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="defaultIncludes"></param>
        /// <returns></returns>
        public override IEnumerable<BusinessUnit> GetEntities(Expression<Func<BusinessUnit, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.BusinessUnits as IQueryable<BusinessUnit>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; deferring it would fail
                // once the context closes.
                return (
                    entities
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable<BusinessUnit>()
                );
            }
        }

        public override BusinessUnit Save(ErpDatabaseContainer dbContext) {
            // A detached entity with an id is attached as modified and one without an id is added,
            // so an existing row is updated rather than inserted twice.
            if(dbContext.Entry(Entity).State == EntityState.Detached) {
                if(Entity.Id > 0)
                    dbContext.Entry(Entity).State = EntityState.Modified;
                else
                    dbContext.BusinessUnits.Add(Entity);
            }

            // SaveChanges counts every changed row in the context, so other pending changes make
            // the count differ from 1 and null is returned.
            var found = dbContext.SaveChanges();

            // Returns a row if one was saved
            if(found == 1)
                return Entity;
            
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext){
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes a BusinessUnit row
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns>True if the record was deleted</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null){
            bool ownContext = false;
            if(dbContext == null) {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                ownContext = true;
            }
            
            // First throws when the id does not exist.
            var entity = dbContext.BusinessUnits.Where(x => x.Id == id).First();

            // The row is marked deleted rather than removed from the table.
            entity.IsDeleted = true;
            int found = dbContext.SaveChanges();
            
            // A caller-supplied context is left open; only a context created here is disposed. It
            // is not disposed if SaveChanges throws.
            if(ownContext)
                dbContext.Dispose();

            // Returns true if one row was saved
            if(found == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Validates the model and its data properties
        /// </summary>
        public override bool Validate()
        {
            // The validator is created once on first use and reused afterwards.
            if(Validator == null)
                Validator = new BusinessUnitValidator();

            return base.Validate();
        }
    }
}
