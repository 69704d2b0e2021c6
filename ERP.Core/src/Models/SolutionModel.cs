/*
 * Wraps a Solution entity in the same pattern as the problem model. Constructors fill in defaults
 * on new entities, setters write into Entity and raise change notices, and Save and Delete run on
 * a context the caller supplies. Reads open their own context on the selected connection string.
 * Validate creates the nested validator on first use; it checks fewer fields than the problem
 * validator: title, description, date and user.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Linq.Expressions;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    using FluentValidation;

    public class SolutionModel : BaseModel<Solution, IGenericTable<ITableField>>
    {
        #region Constructors

        public SolutionModel()
        {
        }

        public SolutionModel(int solutionId, ErpDatabaseContainer dbContext)
            : base(solutionId, dbContext)
        {
        }

        /// <summary>
        /// A null argument yields a new Solution; only new entities get the current time and the
        /// session user.
        /// </summary>
        public SolutionModel(Solution entity = null)
            : base(entity ?? new Solution())
        {
            if (Entity.IsNew)
            {
                // Unlike the problem model, the time keeps its seconds and sub-seconds, and it
                // goes through Date so both part properties are notified.
                Date               = DateTime.Now;
                Entity.UserId      = SessionHandler.CurrentSession.UserId;
            }
        }

        #endregion

        #region Properties

        public DateTime Date
        {
            get { return Entity.Date; }
            set
            {
                // Writes and notifies only on change; the two part properties read the same field,
                // so they are notified too.
                if (Entity.Date != value)
                {
                    Entity.Date = value;
                    NotifyPropertyChanged("Date");
                    NotifyPropertyChanged("DateDatePart");
                    NotifyPropertyChanged("DateTimePart");
                }
            }
        }

        public DateTime DateDatePart
        {
            get { return Entity.Date; }
            set
            {
                // Replaces the calendar day while keeping hour, minute and second, so a stored
                // 16:05:42 stays 16:05:42. Milliseconds, such as those set by the constructor, are
                // dropped.
                Date = new DateTime(value.Year, value.Month, value.Day, Date.Hour, Date.Minute, Date.Second);
            }
        }

        public DateTime DateTimePart
        {
            get { return Entity.Date; }
            set
            {
                // Keeps the calendar day and takes the time of day from value, dropping
                // milliseconds.
                Date = new DateTime(Date.Year, Date.Month, Date.Day, value.Hour, value.Minute, value.Second);
            }
        }

        #endregion

        #region Public Methods and Operators

        public override Solution Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.Solutions.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();
            // Only exactly one written entry returns Entity; any other count returns null even
            // though nothing was thrown.
            if (saveResult == 1)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// dbContext must be supplied despite its null default; First throws when no solution has
        /// the id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var solution = dbContext.Solutions.First(x => x.Id == id);
            dbContext.Solutions.Remove(solution);

            var saveResult = dbContext.SaveChanges();

            // Only -1 maps to false, so a count of zero still reports success.
            if (saveResult == -1)
            {
                return false;
            }

            return true;
        }

        public override Solution GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Solution> solutionsQuery = dbContext.Solutions;

                if (defaultIncludes != null)
                {
                    foreach (var inlcude in defaultIncludes)
                    {
                        solutionsQuery = solutionsQuery.Include(inlcude);
                    }
                }

                // Returns a detached copy from a private context, or null when the id is missing;
                // only the given Include paths are eagerly loaded.
                return solutionsQuery
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<Solution> GetEntities(
            Expression<Func<Solution, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Solution> solutionsQuery = dbContext.Solutions;

                if (defaultIncludes != null)
                {
                    foreach (var inlcude in defaultIncludes)
                    {
                        solutionsQuery = solutionsQuery.Include(inlcude);
                    }
                }

                // Materialized with ToList before the context is disposed at the end of the using
                // block, so callers can enumerate the result freely.
                return solutionsQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Created once and reused on later calls.
            if (Validator == null)
            {
                Validator = new SolutionValidator();
            }
            return base.Validate();
        }

        #endregion

        #region Nested Types

        public class SolutionValidator : AbstractValidator<BaseModel<Solution, IGenericTable<ITableField>>>
        {
            #region Constructors

            public SolutionValidator()
            {
                // Title must be non-empty and at most 70 characters; Description must be
                // non-empty.
                RuleFor(solutionModel => solutionModel.Entity.Title)
                    .NotEmpty()
                    .MaximumLength(70)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Title.Label"));

                RuleFor(solutionModel => solutionModel.Entity.Description)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                // NotEmpty rejects the default DateTime, so a date that was never set fails.
                RuleFor(productTransactionModel => productTransactionModel.Entity.Date)
                    .NotNull()
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"));

                // UserId must be non-zero; new solutions take it from the session in the
                // constructor.
                RuleFor(productTransactionModel => productTransactionModel.Entity.UserId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));
            }

            #endregion
        }

        #endregion
    }
}
