/*
 * Manages ConaiCodification records through Entity Framework, where every read, and any delete
 * called without a context, opens its own short-lived database context that is disposed before
 * returning. Reads are no-tracking and fully loaded inside that context, so the results are
 * detached objects. The table metadata row is looked up once and cached. Validation checks the
 * code and description lengths before a caller saves through a context it supplies.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class ConaiCodificationModel : BaseModel<ConaiCodification, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Cached after the first lookup, so the database is queried once per model
                // instance; First throws if no Tables row has this entity name.
                if (_table == null)
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    // With lazy loading off, the cached table object will not try to load related
                    // data after its context is disposed.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    _table = dbContext.Tables.Where(x => x.EntityName == nameof(ConaiCodification)).First();
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on each access; the as-cast passes null if Table is not a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public ConaiCodificationModel()
        {
        }

        /// <summary>
        /// Asks the base to load the record with its ConaiCodificationPrices collection included.
        /// </summary>
        public ConaiCodificationModel(int conaiCodificationId, ErpDatabaseContainer dbContext) : base(
            conaiCodificationId, dbContext,
            new List<string>() { nameof(ConaiCodification.ConaiCodificationPrices) })
        {
        }

        public ConaiCodificationModel(ConaiCodification entity = null) : base(entity ?? new ConaiCodification())
        {
        }

        public override string ToString()
        {
            // For example, code "AB1" and description "Paper" give "AB1 - Paper".
            return Entity.Code + " - " + Entity.Description;
        }

        public override ConaiCodification GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            IQueryable<ConaiCodification> conaiCodifications = dbContext.ConaiCodifications;

            // Each include path is applied in turn, so related collections arrive loaded with the
            // entity.
            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    conaiCodifications = conaiCodifications.Include(include);
                }
            }

            // Returns null when no record has this id; AsNoTracking leaves the result detached
            // from the disposed context.
            return conaiCodifications.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<ConaiCodification> GetEntities(Expression<Func<ConaiCodification, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            IQueryable<ConaiCodification> conaiCodifications = dbContext.ConaiCodifications;

            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    conaiCodifications = conaiCodifications.Include(include);
                }
            }

            // ToList runs the query before the using statement disposes the context; returning the
            // bare query would fail when enumerated later.
            return conaiCodifications.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator == null)
                Validator = new ConaiCodificationValidator();

            return base.Validate();
        }

        public override ConaiCodification Save(ErpDatabaseContainer dbContext)
        {
            // Only detached entities are added for insert; an entity already tracked by this
            // context is saved through change tracking.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ConaiCodifications.Add(Entity);
            }

            var rowsAffected = dbContext.SaveChanges();

            // Null is returned when no row changed; a save that also writes price rows still
            // counts as successful.
            return rowsAffected >= 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so the record is looked up again in the given context rather than
            // removing the in-memory entity.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;

            // A context is created here only when none is supplied, and only that one is disposed
            // afterwards; a caller's context stays open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no record has this id.
            var conaiCodification = dbContext.ConaiCodifications.Where(x => x.Id == id).First();

            dbContext.ConaiCodifications.Remove(conaiCodification);

            var rowsAffected = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed.
            return rowsAffected == 1 ? true : false;
        }
    }

    internal class ConaiCodificationValidator : AbstractValidator<BaseModel<ConaiCodification, IGenericTable<ITableField>>>
    {
        public ConaiCodificationValidator()
        {
            // Code must be non-empty and at most 5 characters, Description at most 40; WithName
            // uses the localized labels in failure messages.
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(5).WithName(Resources.Entities_Default_Properties_Code_Label);
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName(Resources.Entities_Default_Properties_Description_Label);

        }
    }
}
