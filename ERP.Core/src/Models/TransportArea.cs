/*
 * Wraps a transport area entity with persistence and validation. Reads open their own short-lived
 * database context and return untracked results, while Save and Delete work through a context that
 * the caller may pass in. The table metadata row for the entity is looked up by entity name on
 * first access and cached on the instance. Validate attaches the validator defined below on first
 * use and then defers to the base Validate.
 */
#region Directives

using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using TomsToolbox.Essentials;

#endregion

namespace ERP.Core.Models
{
    public class TransportAreaModel : BaseModel<TransportArea, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Null until the Table getter first runs, then reused for the life of this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, so the cached row never tries to load navigation properties
                        // through a closed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the entity name "TransportArea".
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(TransportArea)).First();
                    }
                }

                return _table;
            }
        }

        public static string OurName => AppSettings.GetValue("AdministrativeInformations.TransportAreaName");

        public static string OurIban => AppSettings.GetValue("AdministrativeInformations.TransportAreaIban");

        /// <summary>
        /// A new TableModel is built on every read; the `as` cast passes null if Table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #endregion

        #region Constructors

        public TransportAreaModel()
        {
        }

        public TransportAreaModel(int transportAreaId, ErpDatabaseContainer dbContext) : base(transportAreaId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced by a fresh TransportArea, so Entity is never null after this
        /// constructor.
        /// </summary>
        public TransportAreaModel(TransportArea entity = null) : base(entity ?? new TransportArea())
        {
        }

        #endregion

        #region Methods

        // Could be ignored when there is no need to fetch easily embed or more complex entities.
        public override TransportArea GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            IQueryable<TransportArea> entities = dbContext.TransportAreas;
            // Each include path is chained onto the query in turn; a null list adds no includes.
            defaultIncludes?.ForEach(x => entities = entities.Include(x));
            // The result is detached from any context, or null when no row has this id.
            return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        // Could be ignored when there is no need to fetch easily embed or more complex entities.
        public override IEnumerable<TransportArea> GetEntities(System.Linq.Expressions.Expression<System.Func<TransportArea, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            IQueryable<TransportArea> entities = dbContext.TransportAreas;
            defaultIncludes?.ForEach(x => entities = entities.Include(x));
            // ToList runs the query before the context is disposed; returning the query itself
            // would fail when enumerated later.
            return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }

        public override TransportArea Save(ErpDatabaseContainer dbContext)
        {
            // Only detached entities are added, so an entity this context already tracks is saved
            // with its tracked changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.TransportAreas.Add(Entity);
            }

            var affectedRows = dbContext.SaveChanges();

            // Exactly one affected row counts as success; if the context held other pending
            // changes and, say, 2 rows were written, null is returned even though the save went
            // through.
            return affectedRows switch
            {
                1 => Entity,
                _ => null
            };
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed; one passed in by the caller stays open.
            bool disposeDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            var entity = dbContext.TransportAreas.Where(x => x.Id == id).First();

            dbContext.TransportAreas.Remove(entity);

            var affectedRows = dbContext.SaveChanges();

            if (disposeDbContext)
            {
                dbContext.Dispose();
            }

            return affectedRows switch
            {
                1 => true,
                _ => false
            };
        }

        public override bool Validate()
        {
            // The validator is created only on the first call and kept afterwards.
            Validator ??= new TransportAreaValidator();

            return base.Validate();
        }

        #endregion Methods
    }

    #region Validators

    public class TransportAreaValidator : AbstractValidator<BaseModel<TransportArea, IGenericTable<ITableField>>>
    {
        public TransportAreaValidator()
        {
            // Labels come from the resources, so validation messages use the localized field
            // names.
            RuleFor(transportAreaModel => transportAreaModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(transportAreaModel => transportAreaModel.Entity.Description).NotEmpty()

                .MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // LeadTime is only required to be present; no range is checked.
            RuleFor(baseModel => baseModel.Entity.LeadTime).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.LeadTime.Label"));
        }
    }

    #endregion Validators
}
