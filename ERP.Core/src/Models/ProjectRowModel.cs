/*
 * Wraps a ProjectRow entity as a bindable model that answers status questions, lists the rows it
 * depends on, and drives a play, pause and stop time-tracking cycle. Status checks compare the
 * type id of the row's ActivityStatus, loaded on demand from App.DatabaseContext, against ids read
 * from AppSettings. Setting ActivityId copies that activity's fields into the entity through the
 * model's own PropertyChanged handler, and a change of the entity's ActivityStatusId reloads its
 * ActivityStatus through the entity's handler. The static Play, Pause and Stop switch a row to the
 * default status of a type, close open ProjectRowActualDuration records and save through the
 * shared context. GetEntity and GetEntities instead read detached rows through a separate context
 * on the selected connection string.
 */
using ERP.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using AuthenticationEntity = ERP.Database.BaseEntity;

namespace ERP.Core.Models
{
    public class ProjectRowModel : BaseModel<ProjectRow, IGenericTable<ITableField>>
    {
        #region ActivityStatus types
        /// <summary>
        /// A status whose TypeId has no value counts as opened: IsOpened compares an int? TypeId
        /// with this null, which is true only when TypeId is null.
        /// </summary>
        public static int? OpenedStatus
        {
            get
            {
                return null;
            }
        }
        public static int UnderwayStatus
        {
            get
            {
                // Read from AppSettings on every access of the property; this class stores no copy
                // of the id.
                return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ActivityStatusTypes:Underway");
            }
        }
        public static int SuspendedStatus
        {
            get
            {
                return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ActivityStatusTypes:Suspended");
            }
        }
        public static int ClosedStatus
        {
            get
            {
                return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ActivityStatusTypes:Closed");
            }
        }
        #endregion

        #region helper methods
        public bool IsUnderway
        {
            get
            {
                // ActivityStatusId 0 means no status is assigned, so the row is not underway.
                // Otherwise the status is fetched once when missing, and First throws if no status
                // has that id.
                if (Entity.ActivityStatusId != 0)
                {
                    if (Entity.ActivityStatus == null)
                    {
                        Entity.ActivityStatus = App.DatabaseContext.ActivityStatus.Where(x => x.Id == Entity.ActivityStatusId).First();
                    }

                    return Entity.ActivityStatus.TypeId == UnderwayStatus;
                }
                return false;
            }
        }
        public bool IsSuspended
        {
            get
            {
                // Same lookup as IsUnderway, compared with the suspended type id.
                if (Entity.ActivityStatusId != 0)
                {
                    if (Entity.ActivityStatus == null)
                    {
                        Entity.ActivityStatus = App.DatabaseContext.ActivityStatus.Where(x => x.Id == Entity.ActivityStatusId).First();
                    }

                    return Entity.ActivityStatus.TypeId == SuspendedStatus;
                }
                return false;
            }
        }
        public bool IsOpened
        {
            get
            {
                if (Entity.ActivityStatusId != 0)
                {
                    if (Entity.ActivityStatus == null)
                    {
                        Entity.ActivityStatus = App.DatabaseContext.ActivityStatus.Where(x => x.Id == Entity.ActivityStatusId).First();
                    }

                    // Equal to OpenedStatus only when TypeId is null, so a status without a type
                    // is the opened state.
                    return Entity.ActivityStatus.TypeId == OpenedStatus;
                }
                return false;
            }
        }
        public bool CanOpen
        {
            get
            {
                // An opened row can start only when every father row is closed. All is true for an
                // empty list, so an opened row with no hierarchy entries can always open.
                if (IsOpened)
                {
                    return PreviousProjectRowModels.All(x => x.IsClosed == true);
                }

                return false;
            }
        }

        public bool IsClosed
        {
            get
            {
                if (Entity.ActivityStatusId != 0)
                {
                    if (Entity.ActivityStatus == null)
                    {
                        Entity.ActivityStatus = App.DatabaseContext.ActivityStatus.Where(x => x.Id == Entity.ActivityStatusId).First();
                    }

                    // Stop moves a row to the default status of this type, which is what CanOpen
                    // on dependent rows waits for.
                    return Entity.ActivityStatus.TypeId == ClosedStatus;
                }
                return false;
            }
        }
        /// <summary>
        /// A new TableModel is built on each read from the base Table cast to ERP.Database.Table.
        /// </summary>
        public TableModel TableModel { get => new TableModel(this.Table as ERP.Database.Table); }
        /// <summary>
        /// Queries the database on each read; true once any actual-duration record exists for this
        /// row, such as the one Play adds.
        /// </summary>
        public bool HasHistory { get => App.DatabaseContext.ProjectRowActualDurations.Any(x => x.ProjectRowId == Entity.Id); }
        /// <summary>
        /// Keyed by the father entity instance, so the same loaded father yields the same model
        /// across reads of PreviousProjectRowModels.
        /// </summary>
        private Dictionary<ProjectRow, ProjectRowModel> _previousProjectRowModelsCache = new Dictionary<ProjectRow, ProjectRowModel>();
        public List<ProjectRowModel> PreviousProjectRowModels
        {
            get
            {
                List<ProjectRowModel> _models = new List<ProjectRowModel>();
                // Each hierarchy entry leads to one father row, which is loaded on demand. Each
                // father row gets one model instance, reused across reads.
                foreach (ProjectRowHierarchy projectRowHierarchy in Entity.ProjectRowHierarchies)
                {
                    if (projectRowHierarchy.FatherProjectRow == null)
                    {
                        // First throws if the hierarchy points to a father id that has no row.
                        projectRowHierarchy.FatherProjectRow = App.DatabaseContext.ProjectRows
                            .Where(x => x.Id == projectRowHierarchy.FatherProjectRowId).First();
                    }
                    ProjectRowModel fatherModel;
                    if (!_previousProjectRowModelsCache.TryGetValue(projectRowHierarchy.FatherProjectRow, out fatherModel))
                    {
                        fatherModel = new ProjectRowModel(projectRowHierarchy.FatherProjectRow);
                        _previousProjectRowModelsCache.Add(projectRowHierarchy.FatherProjectRow, fatherModel);
                    }
                    _models.Add(fatherModel);
                }
                return _models;
            }
        }
        #endregion

        #region Editable list view models
        private ActivityStatusEditableListViewModel _activityStatusEditableListViewModel;
        /// <summary>
        /// The list view model is created once with false passed in. Each read then refreshes
        /// IsEnabled so that only entries whose type matches the row's current status type are
        /// enabled, or, when no status is set, only entries without a type.
        /// </summary>
        public ActivityStatusEditableListViewModel ActivityStatusEditableListViewModel
        {
            get
            {
                if (_activityStatusEditableListViewModel == null)
                {
                    _activityStatusEditableListViewModel = new ActivityStatusEditableListViewModel(false);
                }
                if (Entity.ActivityStatusId != 0)
                {
                    if (Entity.ActivityStatus == null)
                    {
                        Entity.ActivityStatus = App.DatabaseContext.ActivityStatus
                            .Where(x => x.Id == Entity.ActivityStatusId).First();
                    }

                    // ToList copies ModelsList so ForEach can run over it.
                    _activityStatusEditableListViewModel.ModelsList.ToList().ForEach(x => x.IsEnabled = x.Entity.TypeId == Entity.ActivityStatus.TypeId);
                }
                else
                {
                    _activityStatusEditableListViewModel.ModelsList.ToList().ForEach(x => x.IsEnabled = x.Entity.TypeId == null);
                }

                return _activityStatusEditableListViewModel;
            }
        }
        #endregion

        #region Boards
        private ObservableCollection<Department> _departments;
        /// <summary>
        /// Rebuilt on every read. The row's employee is looked up in the authentication database,
        /// department links are kept only when their database builds the currently selected
        /// connection string, and each kept id is resolved in the ERP context, skipping ids with no
        /// department. With no matching employee the collection is empty.
        /// </summary>
        public ObservableCollection<Department> Departments
        {
            get
            {
                _departments = new ObservableCollection<Department>();
                AuthenticationDatabaseContainer authenticationDatabaseContainer = DatabaseContextManager.GetAuthentication();
                var employee = authenticationDatabaseContainer.Employees.Where(x => x.Id == Entity.EmployeeId).FirstOrDefault();
                if (employee != null)
                {
                    var currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

                    IEnumerable<int> employeeDepartments = employee.EmployeeDepartments
                        .Where(y => DatabaseContextManager.BuildConnectionString(y.Database) == currentDb)
                        .Select(x => x.TableRecordId);
                    foreach (int departmentId in employeeDepartments)
                    {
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

        #endregion

        private int? _activityId;
        /// <summary>
        /// Not stored on the entity. Setting it raises PropertyChanged, which
        /// OnModelPropertyChanged handles to fill the entity from the chosen activity.
        /// </summary>
        public int? ActivityId
        {
            get
            {
                return _activityId;
            }
            set
            {
                _activityId = value;
                NotifyPropertyChanged(nameof(ActivityId));
            }
        }

        /// <summary>
        /// new ProjectRowModel() binds to this overload, not to the one with an optional entity, so
        /// neither property-changed handler is attached and setting ActivityId copies nothing.
        /// </summary>
        public ProjectRowModel()
        {
        }

        /// <summary>
        /// A null entity is replaced with a new ProjectRow. Hooking the model's own PropertyChanged
        /// lets ActivityId fill the entity; hooking the entity keeps Departments and ActivityStatus
        /// in step with EmployeeId and ActivityStatusId.
        /// </summary>
        public ProjectRowModel(ProjectRow entity = null) : base(entity ?? new ProjectRow())
        {
            PropertyChanged += OnModelPropertyChanged;
            Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        public void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ActivityId))
            {
                // A non-null, non-zero id copies iter, code, title, estimated duration,
                // department, employee, description and status from that activity and blanks the
                // solution description. First throws if no activity has that id.
                if (ActivityId != null && ActivityId != 0)
                {
                    Activity _activity = App.DatabaseContext.Activities.Where(x => x.Id == ActivityId).First();
                    Entity.IterId = _activity.IterId;
                    Entity.Code = _activity.Code;
                    Entity.Title = _activity.Title;
                    Entity.EstimatedDuration = _activity.EstimatedDuration;
                    Entity.DepartmentId = _activity.DepartmentId;
                    Entity.EmployeeId = _activity.EmployeeId;
                    Entity.Description = _activity.Description;
                    Entity.SolutionDescription = "";
                    // The entity's handler reacts to this property by reloading ActivityStatus for
                    // the new id.
                    Entity.ActivityStatusId = _activity.StatusId;
                }
                else
                {
                    // Null or 0 resets the same fields to empty values; ActivityStatusId 0 makes
                    // every status check return false.
                    Entity.IterId = 0;
                    Entity.Code = ""; ;
                    Entity.Title = "";
                    Entity.EstimatedDuration = 0;
                    Entity.DepartmentId = 0;
                    Entity.EmployeeId = null;
                    Entity.Description = "";
                    Entity.SolutionDescription = "";
                    Entity.ActivityStatusId = 0;
                }
            }
        }

        public void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Entity.EmployeeId))
            {
                // Departments depends on EmployeeId, so bound views are told to read it again.
                NotifyPropertyChanged(nameof(Departments));
            }

            if (e.PropertyName == nameof(Entity.ActivityStatusId))
            {
                // FirstOrDefault leaves ActivityStatus null when no status matches, as for id 0;
                // the status getters reload it only for a non-zero id.
                Entity.ActivityStatus = App.DatabaseContext.ActivityStatus.Where(x => x.Id == Entity.ActivityStatusId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Starts work on the row and returns false without changes when a default suspended or
        /// default underway status is missing. Underway rows of the same employee are suspended and
        /// their open durations closed, a new duration is started when the signed-in entity is an
        /// Employee, and the row becomes underway. A single SaveChanges at the end writes all of
        /// it.
        /// </summary>
        public static bool Play(ProjectRowModel model)
        {
            ActivityStatus pauseStatus = App.DatabaseContext.ActivityStatus.Where(x => x.TypeId == SuspendedStatus && x.IsDefault == true).FirstOrDefault();
            ActivityStatus playStatus = App.DatabaseContext.ActivityStatus.Where(x => x.TypeId == UnderwayStatus && x.IsDefault == true).FirstOrDefault();
            if (pauseStatus == null || playStatus == null)
            {
                return false;
            }

            // To set to suspended status all projectrows that have selected employee and are in underway status
            List<ProjectRow> projectRowsToSetSuspended = App.DatabaseContext.ProjectRows
                .Where(x => x.EmployeeId == model.Entity.EmployeeId && x.ActivityStatus.TypeId == UnderwayStatus).ToList();
            foreach (ProjectRow projectRow in projectRowsToSetSuspended)
            {
                projectRow.ActivityStatusId = pauseStatus.Id;
                projectRow.ActivityStatus = pauseStatus;

                ProjectRowActualDuration durationToUpdate = App.DatabaseContext.ProjectRowActualDurations
                    .Where(x => x.ProjectRowId == projectRow.Id && x.StartTime != null && x.EndTime == null).FirstOrDefault();
                if (durationToUpdate != null)
                {
                    durationToUpdate.EndTime = DateTime.Now;
                    // Whole minutes, rounded by Convert.ToInt32: a start at 09:00:00 and an end at
                    // 10:30:40 give 90.67 minutes, stored as 91.
                    durationToUpdate.Duration = Convert.ToInt32((durationToUpdate.EndTime - durationToUpdate.StartTime).Value.TotalMinutes);
                }
            }

            AuthenticationEntity authEntity = (new AuthenticationEntityModel(
                SessionHandler.GetAuthenticationEntity())).PersonalInformationsEntity;
            // The new duration belongs to the signed-in employee, not to the row's EmployeeId. Any
            // other signed-in entity type starts no timer, yet the row still becomes underway.
            if (authEntity is Employee)
            {
                ProjectRowActualDuration duration = new ProjectRowActualDuration()
                {
                    ProjectRowId = model.Entity.Id,
                    EmployeeId = authEntity.Id,
                    StartTime = DateTime.Now
                };
                App.DatabaseContext.ProjectRowActualDurations.Add(duration);
            }

            model.Entity.ActivityStatusId = playStatus.Id;
            model.Entity.ActivityStatus = playStatus;
            App.DatabaseContext.SaveChanges();

            return true;
        }

        /// <summary>
        /// Suspends only this row and returns false without changes when no default suspended
        /// status exists. Only the first open duration found for the row is closed, with minutes
        /// rounded as in Play.
        /// </summary>
        public static bool Pause(ProjectRowModel model) {
            ActivityStatus statusToSet = App.DatabaseContext.ActivityStatus.Where(x => x.TypeId == SuspendedStatus && x.IsDefault == true).FirstOrDefault();
            if (statusToSet == null)
            {
                return false;
            }
            
            model.Entity.ActivityStatusId = statusToSet.Id;
            model.Entity.ActivityStatus = statusToSet;

            ProjectRowActualDuration durationToUpdate = App.DatabaseContext.ProjectRowActualDurations
                .Where(x => x.ProjectRowId == model.Entity.Id && x.StartTime != null && x.EndTime == null).FirstOrDefault();
            if (durationToUpdate != null)
            {
                durationToUpdate.EndTime = DateTime.Now;
                durationToUpdate.Duration = Convert.ToInt32((durationToUpdate.EndTime - durationToUpdate.StartTime).Value.TotalMinutes);
            }

            App.DatabaseContext.SaveChanges();

            return true;
        }

        /// <summary>
        /// Like Pause but moves the row to the default closed status; returns false without changes
        /// when none is marked default.
        /// </summary>
        public static bool Stop(ProjectRowModel model)
        {
            ActivityStatus statusToSet = App.DatabaseContext.ActivityStatus.Where(x => x.TypeId == ClosedStatus && x.IsDefault == true).FirstOrDefault();
            if (statusToSet == null)
            {
                return false;
            }

            model.Entity.ActivityStatusId = statusToSet.Id;
            model.Entity.ActivityStatus = statusToSet;

            ProjectRowActualDuration durationToUpdate = App.DatabaseContext.ProjectRowActualDurations
                .Where(x => x.ProjectRowId == model.Entity.Id && x.StartTime != null && x.EndTime == null).FirstOrDefault();
            if (durationToUpdate != null)
            {
                durationToUpdate.EndTime = DateTime.Now;
                durationToUpdate.Duration = Convert.ToInt32((durationToUpdate.EndTime - durationToUpdate.StartTime).Value.TotalMinutes);
            }

            App.DatabaseContext.SaveChanges();

            return true;
        }

        /// <summary>
        /// Uses its own context on the selected connection string, disposed on return, instead of
        /// App.DatabaseContext. Each include path is applied in turn, AsNoTracking returns a
        /// detached row, and the result is null when no row has the id.
        /// </summary>
        public override ProjectRow GetEntity(int id, IEnumerable<String> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<ProjectRow> dbSet = dbContext.ProjectRows;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        dbSet = dbSet.Include(item);
                    };
                }

                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Same context and include handling as GetEntity, for every row matching the predicate.
        /// </summary>
        public override IEnumerable<ProjectRow> GetEntities(System.Linq.Expressions.Expression<Func<ProjectRow, bool>> predicate, IEnumerable<String> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<ProjectRow> dbSet = dbContext.ProjectRows;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        dbSet = dbSet.Include(item);
                    };
                }

                // ToList runs the query before the context is disposed, so the returned sequence
                // can still be enumerated afterwards.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
