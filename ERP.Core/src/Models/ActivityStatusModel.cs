/*
 * Wraps one ActivityStatus entity, reading, saving, deleting and validating it through
 * ErpDatabaseContainer contexts built from the selected connection string. Reads open their own
 * short-lived context and return untracked entities. Save works in a context the caller passes,
 * and Delete uses the caller's context or creates one of its own. Table metadata and the activity
 * status type combo items are each loaded on first access and then cached in fields. Validate
 * installs the nested validator on its first call and then hands off to the base class.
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
    public class ActivityStatusModel : BaseModel<ActivityStatus, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Cached table metadata, filled on the first read of Table and reused afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Maps each combo box item Id to its localized text, and stays null until
        /// ActivityStatusTypeComboItems is first read.
        /// </summary>
        private Dictionary<int, string> _activityStatusTypeComboItems;
        private bool _isEnabled;

        #endregion
        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once, so later reads return the cached object even if the database row
                // changes.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached object carries only what this query
                        // loads, so its navigation properties do not try to load through the
                        // context disposed at the end of the using block.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws when no table row has the entity name "ActivityStatus".
                        _table = dbContext.Tables.Where(x => x.EntityName == "ActivityStatus").First();
                    }
                }

                return _table;
            }
        }

        public Dictionary<int, string> ActivityStatusTypeComboItems
        {
            get
            {
                if (_activityStatusTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items whose parent ComboBox has the description
                        // "ActivityStatusTypes"; the "ComboBox" include loads that parent with
                        // each item.
                        var comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ActivityStatusTypes", new List<string> { "ComboBox" });
                        // Keys are item Ids and values are texts resolved through App.Resources
                        // from each NameResourceKey, so the texts reflect the resources as they
                        // were at first access.
                        _activityStatusTypeComboItems = comboBoxItems.Select(x => new { Value = x.Id, Text = App.Resources.GetByKey(x.NameResourceKey) })
                                                                     .ToDictionary(x => x.Value, x => x.Text);
                    }
                }

                return _activityStatusTypeComboItems;
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            // Raises the change notification on every assignment, including one that keeps the
            // same value.
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged(nameof(IsEnabled));
            }
        }
        #endregion

        /// <summary>
        /// A call to new ActivityStatusModel() binds here rather than to the optional-parameter
        /// constructor, because C# prefers the overload that needs no default arguments.
        /// </summary>
        public ActivityStatusModel() { }

        public ActivityStatusModel(int activityStatusId, ErpDatabaseContainer dbContext)
            : base(activityStatusId, dbContext) { }

        public ActivityStatusModel(int activityStatusId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(activityStatusId, dbContext, includes) { }

        /// <summary>
        /// A null entity is replaced by a new ActivityStatus, so the base constructor always
        /// receives an entity.
        /// </summary>
        public ActivityStatusModel(ActivityStatus entity = null)
            : base(entity != null ? entity : new ActivityStatus()) { }

        public override ActivityStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ActivityStatus> datamodel = dbContext.ActivityStatus;

                // Each include path is applied in order, and a null list loads the entity without
                // related data.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // AsNoTracking returns an entity the disposed context does not follow, and
                // FirstOrDefault gives null when no row has the id.
                return datamodel.Where(x => x.Id == id)
                                .AsNoTracking()
                                .FirstOrDefault();
            }
        }

        public override IEnumerable<ActivityStatus> GetEntities(Expression<Func<ActivityStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ActivityStatus> datamodel = dbContext.ActivityStatus;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context, because a
                // deferred query would otherwise run later against a disposed context.
                return datamodel.Where(predicate)
                                .AsNoTracking()
                                .ToList()
                                .AsEnumerable();
            }
        }

        public override ActivityStatus Save(ErpDatabaseContainer dbContext)
        {
            // Any detached Entity is added, so it is inserted as a new row whatever its Id. An
            // entity already tracked by dbContext is saved with the changes that context has
            // recorded.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ActivityStatus.Add(Entity);
            }

            int rowsModified = dbContext.SaveChanges();
            // Entity is returned only when exactly one row was written. Zero rows give null, and
            // so do two or more, as when other changes tracked in dbContext are saved in the same
            // call.
            if (rowsModified == 1)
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
        /// When no context is passed, one is created here and disposed after SaveChanges; a
        /// caller's context is left open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            // First throws if no ActivityStatus has this id.
            var activityStatus = dbContext.ActivityStatus.Where(x => x.Id == id).First();
            dbContext.ActivityStatus.Remove(activityStatus);

            int rowsModified = dbContext.SaveChanges();
            if (disposeDbContext)
            {
                dbContext.Dispose();
            }
            // The result is true only when SaveChanges reports exactly one affected row.
            if (rowsModified == 1)
            {
                return true;
            }

            return false;
        }

        public override ActivityStatus Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override ActivityStatus Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ActivityStatus Duplicate(ActivityStatus entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The validator is created on the first call and kept, so later calls reuse it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new ActivityStatusValidator();
            }

            return base.Validate();
        }

        #region Nested Classes
        /// <summary>
        /// Validates the model rather than the bare entity and reaches its fields through Entity;
        /// the display labels are read from App.Resources once, when the validator is built.
        /// </summary>
        public class ActivityStatusValidator : AbstractValidator<BaseModel<ActivityStatus, IGenericTable<ITableField>>>
        {
            public ActivityStatusValidator()
            {
                // Code must be non-empty and at most 5 characters long, while Description below
                // allows up to 40.
                RuleFor(activityModel => activityModel.Entity.Code).NotEmpty()
                                                                   .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
                                                                   .MaximumLength(5);

                RuleFor(activityModel => activityModel.Entity.Description).NotEmpty()
                                                                          .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                                                                          .MaximumLength(40);

                // IsDefault must not be null.
                RuleFor(activityModel => activityModel.Entity.IsDefault).NotNull()
                                                                        .WithName(App.Resources.GetByKey("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label"));
            }
        }

        #endregion
    }
}
