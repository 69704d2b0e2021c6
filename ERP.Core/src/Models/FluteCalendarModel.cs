/*
 * Loads, saves and deletes flute calendar entities and validates them. Read methods open a
 * short-lived database context and return untracked results. The caller's context is used for
 * saving, and for deleting when one is passed in; otherwise delete opens and disposes its own. The
 * table metadata is fetched once per instance and then cached. Validation installs
 * FluteCalendarValidator before deferring to the base check.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    public class FluteCalendarModel : BaseModel<FluteCalendar, IGenericTable<ITableField>>
    {
        /// <summary>
        /// This is a cache for Table. It stays null until the first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs only on the first access; later reads reuse the cached row.
                // First() throws if no table row has the entity name "FluteCalendar".
                if (this._table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._table = dbContext.Tables.Where(x => x.EntityName == "FluteCalendar").First();
                    }
                }

                return this._table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every read. The `as` cast yields null if Table is
                // not a Table instance.
                return new TableModel(this.Table as Table);
            }
        }

        public int WeekDay
        {
            get
            {
                return this.Entity.WeekDay;
            }

            // Out-of-range values are clamped rather than rejected, so the stored day is always 1
            // to 7. For example, 9 is stored as 7 and 0 is stored as 1.
            set
            {
                if (value > 7)
                {
                    value = 7;
                }

                if (value < 1)
                {
                    value = 1;
                }

                this.Entity.WeekDay = value;
                this.NotifyPropertyChanged("WeekDay");
            }
        }

        public FluteCalendarModel()
            : base()
        {
        }

        public FluteCalendarModel(int FluteCalendarId, ErpDatabaseContainer dbContext)
            : base(FluteCalendarId, dbContext)
        {
        }

        public FluteCalendarModel(FluteCalendar entity = null)
            : base(entity ?? new FluteCalendar())
        {
        }

        /// <summary>
        /// Each include path is applied in turn before filtering on Id. The query is untracked and
        /// its context is disposed on return, so the entity comes back detached. It returns null
        /// when no row matches.
        /// </summary>
        public override FluteCalendar GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteCalendar> fluteCalendars = dbContext.FluteCalendars;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        fluteCalendars = fluteCalendars.Include(include);
                    }
                }

                return fluteCalendars.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FluteCalendar> GetEntities(Expression<Func<FluteCalendar, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteCalendar> fluteCalendars = dbContext.FluteCalendars;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        fluteCalendars = fluteCalendars.Include(include);
                    }
                }

                // ToList() runs the query while the context is still open. A deferred query would
                // only be enumerated after the using block has disposed the context.
                return fluteCalendars.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// The caller owns the context and its lifetime. The entity is returned only when
        /// SaveChanges reports exactly one affected entry; any other count returns null.
        /// </summary>
        public override FluteCalendar Save(ErpDatabaseContainer dbContext)
        {
            // Force creation of new register if it is an entity created with Clone()
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.FluteCalendars.Add(this.Entity);
            }

            if (dbContext.SaveChanges() == 1)
            {
                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// This delegates to the id overload using the current entity's Id, inside the caller's
        /// context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is supplied, one is created here and disposed after saving. First()
        /// throws if the id does not exist. The method returns true only when exactly one entry is
        /// removed.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            FluteCalendar fluteCalendar = dbContext.FluteCalendars.Where(x => x.Id == id).First();

            dbContext.FluteCalendars.Remove(fluteCalendar);

            int result = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        public override FluteCalendar Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override FluteCalendar Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override FluteCalendar Duplicate(FluteCalendar entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created lazily and kept, so repeated calls reuse the same instance.
            if (this.Validator == null)
            {
                this.Validator = new FluteCalendarValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Display names for the failures come from resource keys.
    /// </summary>
    public class FluteCalendarValidator : AbstractValidator<Domain.BaseModel<FluteCalendar, IGenericTable<ITableField>>>
    {
        public FluteCalendarValidator()
        {
            // FluteDefinitionId must be present and non-zero.
            this.RuleFor(FluteCalendarModel => FluteCalendarModel.Entity.FluteDefinitionId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // MachineId and SupplierId only reject zero. No NotNull rule is attached to them.
            this.RuleFor(FluteCalendarModel => FluteCalendarModel.Entity.MachineId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteCalendar.Properties.Abi.Label"));
            this.RuleFor(FluteCalendarModel => FluteCalendarModel.Entity.SupplierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteCalendar.Properties.Cab.Label"));
        }
    }
}
