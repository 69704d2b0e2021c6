/*
 * Wraps a Problem entity for editing, reading, saving and validating. Constructors fill in
 * defaults on new entities. Property setters write straight into Entity and raise change notices,
 * including for the derived flags and the date parts that read the same fields. Save and Delete
 * work on a context the caller supplies and owns, while FatherProblemId, GetEntity and GetEntities
 * each open their own short-lived context on the selected connection string. Validate builds the
 * nested validator on first use and then defers to the base class.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Linq.Expressions;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    using FluentValidation;

    public class ProblemModel : BaseModel<Problem, IGenericTable<ITableField>>
    {
        #region Constructors

        public ProblemModel()
        {
        }

        public ProblemModel(int problemId, ErpDatabaseContainer dbContext)
            : base(problemId, dbContext)
        {
        }

        /// <summary>
        /// A null argument yields a fresh Problem, so Entity is never null here; existing entities
        /// keep their stored values and get no defaults.
        /// </summary>
        public ProblemModel(Problem entity = null)
            : base(entity ?? new Problem())
        {
            if (Entity.IsNew)
            {
                // New problems belong to the current session's user, which also satisfies the
                // validator's non-zero UserId rule.
                Entity.UserId      = SessionHandler.CurrentSession.UserId;
                var now            = DateTime.Now;
                // Seconds and sub-seconds are dropped, so a current time of 14:37:52.481 gives
                // 14:37:00. Assigning through Date rather than Entity.Date also raises the notices
                // for both date parts.
                Date               = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);


                // Default priority and state come from settings as item ids, so the PriorityId and
                // StateId rules pass for an untouched new problem as long as the settings hold
                // non-zero values.
                Entity.PriorityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.Priorities:Medium");
                Entity.StateId    = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProblemStates:Planned");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Machine description and Title are trimmed without null checks, so Machine must be loaded
        /// and Title set before this is read; the section may be absent.
        /// </summary>
        public string FullName
        {
            get
            {
                var components = new[]
                                     {
                                         Entity.Machine.Description.Trim(),
                                         Entity.MachineSection?.Name?.Trim(),
                                         Entity.Title.Trim(),
                                         Entity.Date.ToString()?.Trim()
                                     };

                // Null, empty and whitespace-only parts (which are empty after trimming) are
                // skipped, so a problem with no section joins as machine - title - date without a
                // doubled separator.
                var relevantComponents = components.Where(component => component != null && component != "");

                return string.Join(" - ", relevantComponents);
            }
        }

        /// <summary>
        /// Computed on each read, which is why the SolutionId setter raises a notice for this
        /// property as well.
        /// </summary>
        public bool IsProblemSolved => Entity.SolutionId.IsNullOrZero() == false;

        public bool IsInterventionScheduled => Entity.InterventionId.IsNullOrZero() == false;

        /// <summary>
        /// Setting a non-zero parent copies the parent's descriptive fields over the current ones.
        /// </summary>
        public int? FatherProblemId
        {
            get { return Entity.FatherProblemId; }
            set
            {
                Entity.FatherProblemId = value;

                // Checked after storing, so null or zero clears the link but leaves any fields
                // copied earlier in place.
                if (FatherProblemId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no problem has this id; the lookup runs on a separate
                        // context, not the one Save later uses.
                        var fatherProblem = dbContext.Problems.First(x => x.Id == (FatherProblemId ?? 0));

                        // Copied values overwrite whatever was entered; only FatherProblemId gets
                        // a change notice, so views bound to these fields are not told of the
                        // copy.
                        Entity.Title                  = fatherProblem.Title;
                        Entity.Description            = fatherProblem.Description;
                        Entity.MachineId              = fatherProblem.MachineId;
                        Entity.MachineSectionId       = fatherProblem.MachineSectionId;
                        Entity.PriorityIdComboBoxItem = fatherProblem.PriorityIdComboBoxItem;
                        Entity.PriorityId             = fatherProblem.PriorityId;

                    }
                }

                NotifyPropertyChanged("FatherProblemId");
            }
        }

        public DateTime Date
        {
            get { return Entity.Date; }
            set
            {
                // Equal values raise nothing, so writing back the same instant through a part
                // setter stays silent.
                if (Entity.Date != value)
                {
                    Entity.Date = value;
                    NotifyPropertyChanged("Date");
                    // Both part properties read Entity.Date, so they change whenever it does.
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
                // Takes the calendar day from value and keeps the current time of day, so a stored
                // 09:15:30 stays 09:15:30 on the new day. Milliseconds are not carried over.
                Date = new DateTime(value.Year,
                                    value.Month,
                                    value.Day,
                                    Date.Hour,
                                    Date.Minute,
                                    Date.Second);
            }
        }

        public DateTime DateTimePart
        {
            get { return Entity.Date; }
            set
            {
                // Keeps the calendar day and takes hour, minute and second from value; value's
                // date and milliseconds are ignored.
                Date = new DateTime(Date.Year,
                                    Date.Month,
                                    Date.Day,
                                    value.Hour,
                                    value.Minute,
                                    value.Second);
            }
        }

        public int? SolutionId
        {
            get
            {
                return Entity.SolutionId;
            }
            set
            {
                Entity.SolutionId = value;
                NotifyPropertyChanged("SolutionId");
                NotifyPropertyChanged("IsProblemSolved");
            }
        }

        public int? InterventionId
        {
            get
            {
                return Entity.InterventionId;
            }
            set
            {
                Entity.InterventionId = value;
                NotifyPropertyChanged("InterventionId");
                NotifyPropertyChanged("IsInterventionScheduled");
            }
        }

        #endregion

        #region Public Methods and Operators

        public override Problem Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.Problems.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();
            // SaveChanges returns the count of written entries, so only a write of exactly one
            // yields Entity. A save that also writes a related row, or writes nothing, returns
            // null although no exception was thrown.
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
        /// dbContext must be supplied despite the null default, since it is used directly.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Loads the row into the given context before removing it; First throws when the id is
            // missing.
            var problem = dbContext.Problems.First(x => x.Id == id);
            dbContext.Problems.Remove(problem);

            var saveResult = dbContext.SaveChanges();

            // Only a count of -1 maps to false; any other count, including zero, returns true, and
            // failures inside SaveChanges surface as exceptions.
            if (saveResult == -1)
            {
                return false;
            }

            return true;
        }

        public override Problem GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Reads use a private context, so results never share tracking with the context passed
            // to Save or Delete.
            using (
                var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
                )
            {
                IQueryable<Problem> problemsQuery = dbContext.Problems;

                if (defaultIncludes != null)
                {
                    foreach (var inlcude in defaultIncludes)
                    {
                        // Each string is an Include path, applied one after another; an unknown
                        // path fails when the query runs.
                        problemsQuery = problemsQuery.Include(inlcude);
                    }
                }

                // AsNoTracking returns a detached copy, or null when no row matches; navigation
                // properties outside the includes are not eagerly loaded.
                return problemsQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Problem> GetEntities(
            Expression<Func<Problem, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Problem> problemsQuery = dbContext.Problems;

                if (defaultIncludes != null)
                {
                    foreach (var inlcude in defaultIncludes)
                    {
                        problemsQuery = problemsQuery.Include(inlcude);
                    }
                }

                // ToList runs the query before the using block disposes the context; a deferred
                // query returned instead could not be enumerated afterwards.
                return problemsQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Built only once per model and kept for later calls.
            if (Validator == null)
            {
                Validator = new ProblemValidator();
            }
            return base.Validate();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Typed on the base model so the base Validate can use it; each rule's display name comes
        /// from localized resources.
        /// </summary>
        public class ProblemValidator : AbstractValidator<BaseModel<Problem, IGenericTable<ITableField>>>
        {
            #region Constructors

            public ProblemValidator()
            {
                // Title must be non-empty and at most 70 characters.
                RuleFor(solutionModel => solutionModel.Entity.Title)
                    .NotEmpty()
                    .MaximumLength(70)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Title.Label"));

                RuleFor(solutionModel => solutionModel.Entity.Description)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                // For a DateTime, NotEmpty rejects the default value, so a date that was never set
                // fails here.
                RuleFor(productTransactionModel => productTransactionModel.Entity.Date)
                    .NotNull()
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"));

                // The remaining ids must be set and non-zero, with zero counting as no selection.
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.UserId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.PriorityId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.DeliveryModes.Properties.Priority.Label"));        

                RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));
            }

            #endregion
        }

        #endregion
    }
}
