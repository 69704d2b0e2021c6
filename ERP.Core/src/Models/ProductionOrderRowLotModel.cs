/*
 * Wraps a ProductionOrderRowLot entity in a model that supplies its table metadata, lists its
 * non-deleted child lots as models, and reads, saves, soft-deletes and validates lots. Reads open
 * their own context and return untracked entities. Save and Delete work on a context supplied by
 * the caller; Delete creates one only when given none. A lot is never physically removed; deletion
 * sets IsDeleted, which the child listing filters on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FluentValidation;
using System.Data.Entity;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class ProductionOrderRowLotModel : BaseModel<ProductionOrderRowLot, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// The table metadata is created on first read and cached for the life of this model
        /// instance.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new Table
                    {
                        Name = "ProductionOrderRowLots",
                        EntityName = "ProductionOrderRowLot",
                    };
                }
                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Each read builds a new list of new models from the children whose IsDeleted is false, so
        /// changes to the list itself are not kept between reads.
        /// </summary>
        public List<ProductionOrderRowLotModel> ProductionOrderRowLotModels => Entity.ChildrenProductionOrderRowLots.Where(x => x.IsDeleted == false).Select(x => new ProductionOrderRowLotModel(x)).ToList();

        public ProductionOrderRowLotModel()
        {

        }
        public ProductionOrderRowLotModel(int productionOrderRowLotId, ErpDatabaseContainer dbContext) :
            base(productionOrderRowLotId, dbContext)
        {

        }

        public ProductionOrderRowLotModel(int productionOrderRowLotId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) :
            base(productionOrderRowLotId, dbContext, defaultIncludes)
        {

        }
        /// <summary>
        /// A null entity is replaced by a new, empty lot, so the base always receives an entity.
        /// </summary>
        public ProductionOrderRowLotModel(ProductionOrderRowLot entity = null) : base(entity ?? new ProductionOrderRowLot())
        {

        }

        public override ProductionOrderRowLot GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowLot> queryable = dbContext.ProductionOrderRowLots;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // Returns the lot with the given id, or null when none exists; related data must
                // come through defaultIncludes because the context is gone afterward.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductionOrderRowLot> GetEntities(Expression<Func<ProductionOrderRowLot, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowLot> queryable = dbContext.ProductionOrderRowLots;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductionOrderRowLot Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added when new and attached as modified when it already has an
            // id, so an existing row is updated rather than inserted twice.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                if (Entity.Id == 0)
                {
                    dbContext.ProductionOrderRowLots.Add(Entity);
                }
                else
                {
                    dbContext.ProductionOrderRowLots.Attach(Entity);
                    dbContext.Entry(Entity).State = EntityState.Modified;
                }
            }

            // SaveChanges counts every row the context writes, so the entity is returned only when
            // exactly one row changed. A context holding other pending changes gives a count above
            // 1 and yields null even though the lot was stored.
            int result = dbContext.SaveChanges();

            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's own id through the same context.
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool controlDbContextNull = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                controlDbContextNull = true;
            }

            // First throws when no lot has this id.
            var element = dbContext.ProductionOrderRowLots.Where(x => x.Id == id).First();
            // Marks the lot as deleted instead of removing it; the row stays in the table.
            element.IsDeleted = true;

            var result = dbContext.SaveChanges();

            // Only a context created here is disposed; a caller's context stays open for the
            // caller.
            if (controlDbContextNull)
            {
                dbContext.Dispose();
            }

            return result == 1;
        }

        /// <summary>
        /// Only the error validator is set up here, and only when none was assigned before.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new ProductionOrderRowLotValidator();
            }

            return base.Validate();
        }
    }
}
