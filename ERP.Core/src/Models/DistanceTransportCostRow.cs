/*
 * Reads, saves and deletes DistanceTransportCostRow records through Entity Framework. GetEntity
 * and GetEntities each open and dispose a context of their own and return untracked, fully loaded
 * results. Save works in a context supplied by the caller, while Delete accepts a context or
 * creates a temporary one. Validate lazily assigns a validator that declares no rules and then
 * defers to the base model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class DistanceTransportCostRowModel : BaseModel<DistanceTransportCostRow, IGenericTable<ITableField>>
    {
        public DistanceTransportCostRowModel() : base()
        {

        }

        public DistanceTransportCostRowModel(int DistanceTransportCostRowId, ErpDatabaseContainer dbContext) : base(DistanceTransportCostRowId, dbContext) { }

        /// <summary>
        /// The entity is passed to the base as given, with no null substitution.
        /// </summary>
        public DistanceTransportCostRowModel(DistanceTransportCostRow entity) : base(entity) { }

        public override DistanceTransportCostRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                var queryCapable = dbContext.DistanceTransportCostRows.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryCapable = queryCapable.Include(include);
                    }
                }

                var singleEntity = queryCapable
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
                return singleEntity;
            }
        }

        public override IEnumerable<DistanceTransportCostRow> GetEntities(Expression<Func<DistanceTransportCostRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                var queryCapable = dbContext.DistanceTransportCostRows.AsQueryable();

                // Each string is an Include navigation path applied to the query, and null skips
                // eager loading.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryCapable = queryCapable.Include(include);
                    }
                }

                var items = queryCapable
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable()
                    ;
                return items;
            }
        }
        public override DistanceTransportCostRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.DistanceTransportCostRows.Add(this.Entity);
            }

            var numberOfChanges = dbContext.SaveChanges();

            if (numberOfChanges == 1)
            {
                return this.Entity;
            }
            return null;
        }

        /// <summary>
        /// Deletes by the wrapped entity's Id, so the entity must hold the key of a stored row.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is given, one is created here and disposed after saving. A supplied
        /// context is left open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var isUniqueDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString);
                isUniqueDbContext = true;
            }

            // First throws InvalidOperationException when no row has this id, so a missing id
            // surfaces as an exception rather than as a false result.
            var TransportZone = dbContext.DistanceTransportCostRows.Where(x => x.Id == id).First();
            dbContext.DistanceTransportCostRows.Remove(TransportZone);
            var numberOfChanges = dbContext.SaveChanges();

            if (isUniqueDbContext)
            {
                dbContext.Dispose();
            }

            // As in Save, true requires exactly one change. If the supplied context already held
            // another pending edit, SaveChanges returns 2 and false is returned even though the
            // row was removed.
            if (numberOfChanges == 1)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            // The validator is created only on the first call and reused afterwards, and a
            // validator assigned beforehand is kept.
            if (this.Validator == null)
            {
                this.Validator = new DistanceTransportCostRowValidator();
            }
            return base.Validate();
        }
    }

    public class DistanceTransportCostRowValidator : AbstractValidator<BaseModel<DistanceTransportCostRow, IGenericTable<ITableField>>>
    {
        public DistanceTransportCostRowValidator()
        {
        }
    }
}
