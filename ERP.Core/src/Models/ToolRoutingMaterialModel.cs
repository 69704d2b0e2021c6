/*
 * Loads, saves, soft-deletes and validates tool routing materials, each call opening its own
 * short-lived ErpDatabaseContainer unless a context is passed in. Read methods return detached
 * entities, and Save inserts an untracked Entity or writes a tracked one. Delete sets IsDeleted
 * instead of removing the row. Validate attaches ToolRoutingMaterialValidator on first use; it
 * requires a product, type and measure unit id, plus a non-zero quantity.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class ToolRoutingMaterialModel : BaseModel<ToolRoutingMaterial, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity, reused for the life of this model instance once
        /// loaded.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries Tables by EntityName. First throws when no
                // matching row exists.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off, so the cached row does not reach back into this
                        // context once it is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "ToolRoutingMaterial").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every access, and the as-cast passes null when
                // Table is not a Table instance.
                return new TableModel(Table as Table);
            }
        }

        public ToolRoutingMaterialModel() { }

        public ToolRoutingMaterialModel(int ToolRoutingMaterialId, ErpDatabaseContainer dbContext) : base(ToolRoutingMaterialId, dbContext) { }

        public ToolRoutingMaterialModel(int ToolRoutingMaterialId, ErpDatabaseContainer dbContext, System.Collections.Generic.List<string> defaultIncludes) : base(ToolRoutingMaterialId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null argument becomes a new empty entity, so the base constructor never receives null.
        /// </summary>
        public ToolRoutingMaterialModel(ToolRoutingMaterial entity = null) : base(entity ?? new ToolRoutingMaterial()) { }

        public override ToolRoutingMaterial GetEntity(int id, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                System.Linq.IQueryable<ToolRoutingMaterial> query = dbContext.ToolRoutingMaterials;

                // Each include string is a navigation path loaded with the row. Null loads nothing
                // extra.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking yields a detached entity that stays usable after disposal. The
                // result is null when the id is absent.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override System.Collections.Generic.IEnumerable<ToolRoutingMaterial> GetEntities(System.Linq.Expressions.Expression<Func<ToolRoutingMaterial, bool>> predicate, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                System.Linq.IQueryable<ToolRoutingMaterial> query = dbContext.ToolRoutingMaterials;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context. A deferred
                // query returned from here would fail when later enumerated.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ToolRoutingMaterial Save(ErpDatabaseContainer dbContext)
        {
            // An untracked entity is added and inserted. An entity already tracked by this context
            // is saved with its pending changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ToolRoutingMaterials.Add(Entity);
            }

            int addedRows = dbContext.SaveChanges();

            // Returns Entity only when exactly one row was written. Zero changes, or extra pending
            // changes in a shared context, return null.
            if (addedRows == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Ensures that only a context created here is disposed, never one supplied by the
            // caller.
            bool localContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localContext = true;
            }

            // First throws when no row has this id, so a missing id raises an exception instead of
            // returning false.
            ToolRoutingMaterial itemToRemove = dbContext.ToolRoutingMaterials.Where(x => x.Id == id).First();

            // Soft delete: the row stays in the table with IsDeleted set, so queries that want
            // live rows must filter on it.
            itemToRemove.IsDeleted = true;

            int addedRows = dbContext.SaveChanges();

            if (localContext)
            {
                dbContext.Dispose();
            }

            // Reports success only when SaveChanges wrote exactly one row.
            if (addedRows == 1)
                return true;
            else
                return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and kept, and one assigned earlier is
            // left in place.
            if (Validator == null)
            {
                Validator = new ToolRoutingMaterialValidator();
            }

            return base.Validate();
        }

        public override ToolRoutingMaterial Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override ToolRoutingMaterial Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ToolRoutingMaterial Duplicate(ToolRoutingMaterial entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }

    public class ToolRoutingMaterialValidator : AbstractValidator<BaseModel<ToolRoutingMaterial, IGenericTable<ITableField>>>
    {
        public ToolRoutingMaterialValidator()
        {
            // A value of 0 fails this rule and any other value passes. TypeId and MeasureUnitId
            // follow the same rule.
            RuleFor(bomModel => bomModel.Entity.ProductId).NotNull().NotEqual(0).WithName(Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label);
            RuleFor(bomModel => bomModel.Entity.TypeId).NotNull().NotEqual(0).WithName(Resources.Entities_BomDetail_Properties_ScoreType_Label);
            // Decimal comparison ignores scale, so 0, 0.0 and 0.000 all fail. Negative quantities
            // pass this rule.
            RuleFor(bomModel => bomModel.Entity.Quantity).NotNull().NotEqual(0.000M).WithName(Resources.Entities_ThresholdType_Values_Quantity_Label);
            RuleFor(bomModel => bomModel.Entity.MeasureUnitId).NotNull().NotEqual(0).WithName(Resources.EntityTypes_MeasureUnit_Label);
        }
    }
}
