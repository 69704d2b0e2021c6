/*
 * Wraps an Activity entity for editing and validation. Activities are read from the currently
 * selected connection into detached entities, with optional include paths. The Departments list
 * holds the departments that the activity's employee is linked to in that same database. The
 * constructor that takes an entity subscribes to its changes, so a new EmployeeId raises a
 * notification that makes bound views reread Departments. Duplication is not supported, and rules
 * on the entity's required fields are checked through FluentValidation.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels;

namespace ERP.Core.Models
{
    public class ActivityModel : BaseModel<Database.Activity, IGenericTable<ITableField>>
    {
        private ActivityStatusEditableListViewModel _activityStatusEditableListViewModel { get; set; }
        private ObservableCollection<Database.Department> _departments { get; set; }

        public ActivityStatusEditableListViewModel ActivityStatusEditableListViewModel
        {
            get
            {
                // Created on first read and then reused for the life of the model.
                if (_activityStatusEditableListViewModel == null)
                {
                    _activityStatusEditableListViewModel = new ActivityStatusEditableListViewModel(false);
                }
                return _activityStatusEditableListViewModel;
            }
        }

        public ObservableCollection<Department> Departments
        {
            get
            {
                // Rebuilt on every read, so each get returns a new collection and runs new
                // queries; holders of an earlier instance do not see later changes.
                _departments = new ObservableCollection<Database.Department>();
                AuthenticationDatabaseContainer dbContext = DatabaseContextManager.GetAuthentication();
                // The employee comes from the authentication database, not the ERP one; if no
                // employee matches EmployeeId, an empty collection is returned.
                Employee employee = dbContext.Employees.Where(x => x.Id == Entity.EmployeeId).FirstOrDefault();
                if (employee != null)
                {
                    var currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

                    // Keeps only department links whose database builds to the same connection
                    // string as the selected one, so links that point at other databases are
                    // skipped; TableRecordId is treated as the department's Id.
                    foreach (var departmentId in employee.EmployeeDepartments
                                                        .Where(y => DatabaseContextManager.BuildConnectionString(y.Database) == currentDb)
                                                        .Select(x => x.TableRecordId))
                    {
                        // Looks the department up through the shared App.DatabaseContext rather
                        // than a per-call context; ids with no matching row are dropped without
                        // error.
                        var department = App.DatabaseContext.Departments.Where(x => x.Id == departmentId).FirstOrDefault();
                        if (department != null)
                        {
                            _departments.Add(department);
                        }
                    }
                }

                return _departments;
            }
        }
    
    /// <summary>
    /// This constructor does not subscribe to entity changes, so no Departments notification is
    /// raised for models built this way.
    /// </summary>
    public ActivityModel()
        {

        }

        /// <summary>
        /// A null entity is replaced by a new Activity, so the subscription below always has an
        /// instance to attach to.
        /// </summary>
        public ActivityModel(Database.Activity entity = null) : base(entity ?? new Database.Activity())
        {
            Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        public void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matched by the literal property name, so renaming EmployeeId on the entity would
            // silently stop this notification.
            if (e.PropertyName == "EmployeeId")
            {
                NotifyPropertyChanged("Departments");
            }
        }

        public override Database.Activity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens and disposes its own context; AsNoTracking returns a detached
            // entity, and null comes back when no row has that id.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Database.Activity> entity = dbContext.Activities;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Include paths are strings and are applied one after another, so every
                        // listed navigation is loaded with the result.
                        entity = entity.Include(include);
                    }
                }

                return entity?.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Database.Activity> GetEntities(Expression<Func<Database.Activity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Database.Activity> entity = dbContext.Activities;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entity = entity.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed, so the results stay usable
                // after the using block ends.
                return entity?.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #region [Duplicate] [Utilities]

        public override Database.Activity Duplicate(ErpDatabaseContainer dbContext)
        {
            // Every Duplicate overload throws, so callers must not offer copying for activities.
            throw new NotSupportedException();
        }

        public override Database.Activity Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override Database.Activity Duplicate(Database.Activity entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region [Validate] [Utilities]

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls to base.Validate.
            if (Validator == null)
            {
                Validator = new ActivityValidator();
            }
            return base.Validate();
        }

        /// <summary>
        /// NotEmpty rejects null, empty and whitespace-only strings. MaximumLength caps the length,
        /// so a Code of "ABCDEF" (six characters) fails the five-character limit. The display names
        /// come from resource keys.
        /// </summary>
        public class ActivityValidator : AbstractValidator<BaseModel<Database.Activity, IGenericTable<ITableField>>>
        {
            public ActivityValidator()
            {
                RuleFor(activityModel => activityModel.Entity.IterId).NotNull()
                        .WithName("IterId");

                RuleFor(activityModel => activityModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(5)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(activityModel => activityModel.Entity.Title)
                    .NotEmpty()
                    .MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Title.Label"));

                RuleFor(activityModel => activityModel.Entity.EstimatedDuration)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Activity.Properties.EstimatedDuration.Label"));

                RuleFor(activityModel => activityModel.Entity.DepartmentId)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.User.Properties.Department.Label"));

                RuleFor(activityModel => activityModel.Entity.Description)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                RuleFor(activityModel => activityModel.Entity.StatusId)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Activity.Properties.ActivityStatus.Label"));
            }

        }
        #endregion
    }
}
