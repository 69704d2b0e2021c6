/*
 * Base view model for a searchable, paged list of one entity type: it runs queries through the
 * Paginator's query builder, wraps each loaded entity into a model and exposes the result as
 * ModelsList for binding. UI commands route into Filter, ChangePage, Sort, Open, Add and
 * CloseDialog. These all follow the same order: set where and order expressions and a page on
 * Paginator.QueryBuilder, then enumerate the paged query into a new collection. Assigning
 * Paginator appends the per-user restrictions from GuestDefaultWhereExpressions, so the Guest path
 * fields must be set before that. A quick filter that does not narrow to exactly one row opens a
 * SearchListWindow, and closing it copies SelectedTemporaryModel into SelectedModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Reflection;
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    public abstract class BaseSearchListViewModel<EntityModel, Entity> : BaseViewModel,
        ISearchListViewModel<EntityModel, Entity>, IDynaSearch
            where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
            where Entity : BaseEntity
    {
        public Action<int> AfterAdd { get; set; }

        /// <summary>
        /// Creates a new DynaSearchActions control on every read, so two reads give two distinct
        /// controls; subclasses override this to supply their own actions.
        /// </summary>
        public virtual UserControl Actions => new DynaSearchActions();

        /// <summary>
        /// The dialog opened by a quick filter or by SelectItem. It is replaced on each opening,
        /// and the Closed handler is detached from the previous window first so an old window
        /// cannot call back into CloseDialog.
        /// </summary>
        public SearchListWindow SearchListWindow { get; set; }

        /// <summary>
        /// The entity's set on the shared context, which the lists build their queries on.
        /// </summary>
        public static System.Data.Entity.DbSet<Entity> DbSet => BaseModel<Entity, IGenericTable<ITableField>>.DbSet;

        /// <summary>
        /// Turns one loaded entity into its model; the build methods call it once per row of the
        /// current page, or once per row of the whole query when paging is off.
        /// </summary>
        public abstract EntityModel ModelBuilder(Entity entity);

        private DelegateCommand _filterCommand;

        /// <summary>
        /// The command parameter is turned into text and parsed as a bool, so null becomes false (a
        /// normal filter) and true or "True" selects quick-filter behaviour; any other text makes
        /// bool.Parse throw.
        /// </summary>
        public DelegateCommand FilterCommand
        {
            get
            {
                return _filterCommand ??
                       (_filterCommand = new DelegateCommand(param =>
                               Filter(bool.Parse((param ?? false).ToString())),
                           param => CanFilter())
                       );
            }
        }

        private DelegateCommand _changePageCommand;

        /// <summary>
        /// A parameter that is not a Page arrives as null, and ChangePage then reloads the list
        /// without moving the current page.
        /// </summary>
        public DelegateCommand ChangePageCommand
        {
            get
            {
                return _changePageCommand ??
                       (_changePageCommand = new DelegateCommand(param =>
                               ChangePage(param as Page), param => CanChangePage(param as Page)));
            }
        }

        private DelegateCommand _sortCommand;

        /// <summary>
        /// A parameter that is not a SortableField&lt;Entity&gt; reaches Sort as null; the sorter
        /// decides what that means.
        /// </summary>
        public DelegateCommand SortCommand
        {
            get
            {
                return _sortCommand ??
                       (_sortCommand = new DelegateCommand(param => Sort(param as SortableField<Entity>),
                           param => CanSort(param as SortableField<Entity>)));
            }
        }

        private DelegateCommand _closeDialogCommand;

        /// <summary>
        /// Bound to the search window's confirm action; CloseDialog commits the row highlighted in
        /// the window.
        /// </summary>
        public DelegateCommand CloseDialogCommand
        {
            get
            {
                return _closeDialogCommand ??
                       (_closeDialogCommand = new DelegateCommand(param =>
                               CloseDialog(param),
                           param => CanCloseDialog(param)));
            }
        }

        private DelegateCommand _openWindowCommand;

        /// <summary>
        /// Despite its name, this command goes through OpenWindow, which opens the row for editing
        /// when allowed and falls back to view-only; the SelectedModel setter re-evaluates whether
        /// it can run.
        /// </summary>
        public DelegateCommand ViewCommand
        {
            get
            {
                return _openWindowCommand ??
                       (_openWindowCommand = new DelegateCommand(param => OpenWindow(param as EntityModel),
                           param => CanOpenWindow(param as EntityModel)));
            }
        }

        private DelegateCommand _addCommand;

        /// <summary>
        /// Can run only when the menu permission does not forbid adding and isAddEnabled is true;
        /// it is re-evaluated on every selection change.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                return _addCommand ??
                       (_addCommand = new DelegateCommand(param => Add(),
                           param => CanAdd()));
            }
        }

        private DelegateCommand _clearSelectionCommand;

        /// <summary>
        /// Clearing goes through the SelectedModel setter, so the change callback, the notification
        /// and the command re-evaluation all still run.
        /// </summary>
        public DelegateCommand ClearSelectionCommand
        {
            get
            {
                return _clearSelectionCommand ??
                       (_clearSelectionCommand = new DelegateCommand(param => ClearSelection()));
            }
        }

        /// <summary>
        /// Defaults to false, so adding stays disabled until a subclass turns it on.
        /// </summary>
        public virtual bool isAddEnabled { get; set; } = false;

        /// <summary>
        /// The title and body delegates are invoked without a null check whenever the flag below
        /// returns true, so both need values in that case.
        /// </summary>
        public virtual Func<string> GetCustomPopupTitle { get; set; }
        public virtual Func<string> GetCustomPopupBody { get; set; }
        /// <summary>
        /// Checked after a dialog closes and after a quick filter finds one row; the default never
        /// shows the popup.
        /// </summary>
        public virtual Func<bool> GetShouldShowCustomPopup { get; set; } = () => false;


        #region Filter variables

        private IPaginator<Entity> _paginator;

        /// <summary>
        /// Assigning a non-null paginator reads GuestDefaultWhereExpressions (building and caching
        /// it on the first read) and appends it to the query builder's defaults, then refreshes the
        /// builder's cache. Assigning null only clears the field.
        /// </summary>
        public IPaginator<Entity> Paginator
        {
            get { return _paginator; }
            set
            {
                _paginator = value;

                if (value != null)
                {
                    Paginator.QueryBuilder.DefaultWhereExpressions.AddRange(GuestDefaultWhereExpressions);
                    Paginator.QueryBuilder.UpdateCache();
                }
            }
        }

        /// <summary>
        /// A plain property with no change notification; the build methods raise "ModelsList"
        /// themselves after they replace the whole collection.
        /// </summary>
        public ObservableCollection<EntityModel> ModelsList { get; set; }

        private NotifyTaskCompletion<ObservableCollection<EntityModel>> _modelsListAsync;
        /// <summary>
        /// Wraps the task from the last BuildListAsync call; each call replaces the wrapper and
        /// raises the change so bindings switch to the new one.
        /// </summary>
        public NotifyTaskCompletion<ObservableCollection<EntityModel>> ModelsListAsync
        {

            get
            {
                return _modelsListAsync;
            }
            set
            {
                _modelsListAsync = value;
                NotifyPropertyChanged(nameof(ModelsListAsync));
            }
        }

        /// <summary>
        /// When false, the build methods enumerate the builder's whole query instead of asking the
        /// paginator for one page.
        /// </summary>
        public bool ShouldPaginate { get; set; } = true;
        public bool ShouldFilter { get; set; } = true;

        /// <summary>
        /// Invoked with the new value before the property change is raised.
        /// </summary>
        public Action<EntityModel> OnSelectedModelChanged { get; set; }

        private EntityModel _selectedModel;
        public EntityModel SelectedModel
        {
            get => _selectedModel;
            // Order: store, run the callback, notify, then re-evaluate View and Add. This runs
            // even when the same value is assigned again.
            set
            {
                _selectedModel = value;
                if (OnSelectedModelChanged != null)
                {
                    OnSelectedModelChanged.Invoke(_selectedModel);
                }
                NotifyPropertyChanged("SelectedModel");
                ViewCommand.RaiseCanExecuteChanged();
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        private EntityModel _selectedTemporaryModel;

        /// <summary>
        /// The row highlighted inside the search window; it only becomes SelectedModel when
        /// CloseDialog runs.
        /// </summary>
        public EntityModel SelectedTemporaryModel
        {
            get => _selectedTemporaryModel;
            set
            {
                _selectedTemporaryModel = value;
                NotifyPropertyChanged("SelectedTemporaryModel");
            }
        }

        public IQueryBuilder<Entity> QueryBuilder { get; set; }

        /// <summary>
        /// Filled only by _buildListAsync with the raw entities, in the same order as the models.
        /// It stays null until the first async build, and the synchronous builders leave it as it
        /// was.
        /// </summary>
        private List<BaseEntity> _entitiesList;
        public IEnumerable<BaseEntity> EntitiesList
        {
            get
            {
                return _entitiesList;
            }
        }

        #endregion

        #region Filter ViewModel

        /// <summary>
        /// Filter and Dispose call this without a null check, so a subclass has to set it,
        /// typically in InitializeViewModel.
        /// </summary>
        public virtual BaseFilterViewModel<EntityModel, Entity> FilterViewModel { get; set; }

        #endregion

        /// <summary>
        /// The permission record for MenuItems, looked up at the end of each constructor. When it
        /// is null, nothing is restricted, because each check compares against false through "?.".
        /// </summary>
        private SensibleUserMenuItem _sensibleUserMenuItem;

        public virtual List<string> MenuItems { get; set; }

        /// <summary>
        /// Defaults to a no-op so callers can invoke it without a null check.
        /// </summary>
        public Action<EntityModel> BeforeAdd { get; set; } = model => { };

        /// <summary>
        /// InitializeViewModel is a virtual call made from the base constructor, so an override
        /// runs before the derived constructor's body and can rely only on field initializers. The
        /// permission lookup runs after it, so it sees any DbContext or MenuItems the override
        /// sets.
        /// </summary>
        public BaseSearchListViewModel(DynaWindow owner = null, bool shouldLoadAdvancedFilters = true, List<string> menuItems = null) : base(true)
        {
            ApplicationFunctionalityString = "SearchList";
            Window = owner;
            MenuItems = menuItems;

            InitializeViewModel(shouldLoadAdvancedFilters);
            _sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(MenuItems, DbContext);
        }

        /// <summary>
        /// An id of zero skips preselection. Any other id calls SetSelectedModel, which needs the
        /// Paginator set by InitializeViewModel; because SetSelectedModel is async void, the
        /// constructor returns without waiting for it to finish.
        /// </summary>
        public BaseSearchListViewModel(int id, DynaWindow owner = null, bool shouldLoadAdvancedFilters = true, List<string> menuItems = null) : base(true)
        {
            ApplicationFunctionalityString = "SearchList";
            Window = owner;
            MenuItems = menuItems;

            InitializeViewModel(shouldLoadAdvancedFilters);

            if (!MathExtensions.IsNullOrZero(id))
            {
                SetSelectedModel(id);
            }

            _sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(MenuItems, DbContext);
        }

        /// <summary>
        /// The given context is stored before InitializeViewModel runs, so the override and the
        /// permission lookup both use it rather than the default one.
        /// </summary>
        public BaseSearchListViewModel(int id, ErpDatabaseContainer dbContext, DynaWindow owner = null, bool shouldLoadAdvancedFilters = true, List<string> menuItems = null) : base(true)
        {
            ApplicationFunctionalityString = "SearchList";
            Window = owner;
            DbContext = dbContext;
            MenuItems = menuItems;

            InitializeViewModel(shouldLoadAdvancedFilters);

            if (!MathExtensions.IsNullOrZero(id))
            {
                SetSelectedModel(id);
            }

            _sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(MenuItems, DbContext);
        }

        /// <summary>
        /// Hook for subclasses to create the Paginator, FilterViewModel and similar objects; the
        /// base does nothing.
        /// </summary>
        public virtual void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        /// <summary>
        /// Resets the builder, queries by this id alone and loads the first page. A row is selected
        /// only when exactly one comes back, so a missing id, a deleted row or one hidden by a
        /// guest restriction leaves the current selection as it was. Example: id 42 yielding zero
        /// rows leaves SelectedModel unchanged.
        /// </summary>
        public async void SetSelectedModel(int entityId)
        {
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<Entity, bool>>> whereExpressions = new List<Expression<Func<Entity, bool>>>();
            whereExpressions.Add(entity => entity.Id == entityId);
            Paginator.QueryBuilder.BuildQuery(whereExpressions, null, null, null);

            await _buildModelsListAsync(ModelBuilder, Page.FirstPage);

            if (ModelsList != null)
            {
                if (ModelsList.Count == 1)
                {
                    SelectedModel = ModelsList.First();
                    NotifyPropertyChanged("SelectedModel");
                }
            }
        }

        /// <summary>
        /// Runs once the async list reports successful completion; the base only re-evaluates the
        /// sort command, so overrides should call it.
        /// </summary>
        public virtual void OnModelsListAsyncResult()
        {
            SortCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// ModelsList is emptied before the build, without a notification. If the build throws, the
        /// list then stays empty instead of keeping the previous rows, because _buildList assigns
        /// ModelsList only on success.
        /// </summary>
        public void BuildList(Func<Entity, EntityModel> onResult, Page page = null,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null
        )
        {
            ModelsList = new ObservableCollection<EntityModel>();
            _buildList(onResult, page, whereExpressions, orderAscExpressions, orderDescExpressions);
        }

        public void BuildListAsync(Func<Entity, EntityModel> onResult, Page page = null,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null
        )
        {
            // _buildListAsync contains no await, so the query runs on the calling thread and the
            // task is already finished when it is wrapped.
            ModelsListAsync = new NotifyTaskCompletion<ObservableCollection<EntityModel>>(
                _buildListAsync(onResult, page, whereExpressions, orderAscExpressions, orderDescExpressions)
            );
            // The handler reads the ModelsListAsync property rather than sender, so it checks
            // whichever wrapper is current when the event fires.
            ModelsListAsync.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ModelsListAsync.IsSuccessfullyCompleted))
                {
                    if (ModelsListAsync.IsSuccessfullyCompleted)
                    {
                        OnModelsListAsyncResult();
                    }
                }
            };
        }

        /// <summary>
        /// Passing null for the page and the where list keeps the paginator's current page and the
        /// builder's current expressions.
        /// </summary>
        public void BuildListAsync(Func<Entity, EntityModel> onResult)
        {
            BuildListAsync(onResult, null, null);
        }
        /// <summary>
        /// Per-user row restrictions, built on the first read and cached for the life of this
        /// instance, so a later change of session user is not reflected. With no user logged in,
        /// one always-false condition hides every row. A user matching none of the handled types,
        /// or with no paths set, adds no restriction.
        /// </summary>
        public virtual List<Expression<Func<Entity, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                if (_guestDefaultWhereExpressions == null)
                {
                    _guestDefaultWhereExpressions = new List<Expression<Func<Entity, bool>>>();

                    var user = SessionHandler.GetUserType();
                    if (user == null)
                    {
                        // si des filtres de sécurité doivent être mis en place spécifiquement pour un utilisateur non connecté
                        _guestDefaultWhereExpressions.Add(x => false);
                    }
                    else
                    {
                        // Example: both sales-agent paths set and an agent whose Id is 7 give one
                        // lambda that passes a row when either path's value equals 7.
                        if (user is SalesAgent salesAgent)
                        {
                            // Building only when at least one path is set guarantees lstExpression
                            // has an element when First() runs below.
                            if (!string.IsNullOrEmpty(GuestSalesAgent1Path) || !string.IsNullOrEmpty(GuestSalesAgent2Path))
                            {
                                // One shared parameter is used for every equality so that they can
                                // be combined into a single lambda over the same row.
                                var param = ExpressionMethods.Parameter(typeof(Entity));

                                var lstExpression = new List<BinaryExpression>();
                                if (!string.IsNullOrEmpty(GuestSalesAgent1Path))
                                {
                                    lstExpression.Add(ExpressionMethods.Equals(param, GuestSalesAgent1Path, salesAgent.Id));
                                }

                                if (!string.IsNullOrEmpty(GuestSalesAgent2Path))
                                {
                                    lstExpression.Add(ExpressionMethods.Equals(param, GuestSalesAgent2Path, salesAgent.Id));
                                }


                                var equal = lstExpression.Count > 1 ? ExpressionMethods.Or(lstExpression) : lstExpression.First(); // `or`s between each of the expressions
                                var lambdaExpression = ExpressionMethods.Lambda(equal, param);

                                _guestDefaultWhereExpressions.Add(lambdaExpression as Expression<Func<Entity, bool>>); // adds the expression to the query builder
                            }
                        }

                        // Same pattern as for sales agents, with up to three paths combined with
                        // OR.
                        if (user is Commercial commercial)
                        {
                            if (!string.IsNullOrEmpty(GuestCommercial1Path) ||
                                !string.IsNullOrEmpty(GuestCommercial2Path) ||
                                !string.IsNullOrEmpty(GuestCommercial3Path))
                            {
                                var param = ExpressionMethods.Parameter(typeof(Entity));

                                var lstExpression = new List<BinaryExpression>();
                                if (!string.IsNullOrEmpty(GuestCommercial1Path))
                                {
                                    lstExpression.Add(ExpressionMethods.Equals(param, GuestCommercial1Path, commercial.Id));
                                }

                                if (!string.IsNullOrEmpty(GuestCommercial2Path))
                                {
                                    lstExpression.Add(ExpressionMethods.Equals(param, GuestCommercial2Path, commercial.Id));
                                }

                                if (!string.IsNullOrEmpty(GuestCommercial3Path))
                                {
                                    lstExpression.Add(ExpressionMethods.Equals(param, GuestCommercial3Path, commercial.Id));
                                }

                                var equal = lstExpression.Count > 1 ? ExpressionMethods.Or(lstExpression) : lstExpression.First(); // `or`s between each of the expressions
                                var lambdaExpression = ExpressionMethods.Lambda(equal, param);

                                _guestDefaultWhereExpressions.Add(lambdaExpression as Expression<Func<Entity, bool>>); // adds the expression to the query builder
                            }
                        }

                        // A customer has a single path, so its one equality becomes the lambda
                        // directly, with no OR.
                        if (user is Customer customer)
                        {
                            if (!string.IsNullOrEmpty(GuestCustomerPath))
                            {
                                var param = ExpressionMethods.Parameter(typeof(Entity));

                                var equal = ExpressionMethods.Equals(param, GuestCustomerPath, customer.Id);
                                var lambdaExpression = ExpressionMethods.Lambda(equal, param);

                                _guestDefaultWhereExpressions.Add(lambdaExpression as Expression<Func<Entity, bool>>); // adds the expression to the query builder
                            }
                        }
                    }
                }
                return _guestDefaultWhereExpressions;
            }
        }
        /// <summary>
        /// Property paths on Entity compared with the user's Id; an empty path means no restriction
        /// on it. They must be set before GuestDefaultWhereExpressions is first read, which happens
        /// when Paginator is assigned.
        /// </summary>
        public string GuestSalesAgent1Path = string.Empty;
        public string GuestSalesAgent2Path = string.Empty;
        public string GuestCommercial1Path = string.Empty;
        public string GuestCommercial2Path = string.Empty;
        public string GuestCommercial3Path = string.Empty;
        public string GuestCustomerPath = string.Empty;

        private List<Expression<Func<Entity, bool>>> _guestDefaultWhereExpressions;

        /// <summary>
        /// Synchronous builder. A null argument keeps the builder's current setting, and a where
        /// list replaces the current one instead of adding to it. The page is set before paging so
        /// Paginate returns that page. Errors are written to the console and leave ModelsList
        /// untouched.
        /// </summary>
        private void _buildList(Func<Entity, EntityModel> onResult, Page page = null,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null
        )
        {
            try
            {
                if (whereExpressions != null)

                {
                    Paginator.QueryBuilder.WhereExpressions = whereExpressions;
                    Paginator.QueryBuilder.UpdateCache();
                }
                if (orderAscExpressions != null)
                {
                    Paginator.QueryBuilder.OrderAscExpressions = orderAscExpressions;
                }

                if (orderDescExpressions != null)
                {
                    Paginator.QueryBuilder.OrderDescExpressions = orderDescExpressions;
                }

                if (page != null)
                {
                    Paginator.CurrentPage = page;
                }

                // With paging on, only the current page is enumerated; otherwise the builder's
                // whole query is loaded.
                var table = ShouldPaginate ? Paginator.Paginate() : Paginator.QueryBuilder.Query;

                // Rows are collected in a local collection and assigned once, so bindings see a
                // single replacement rather than one change per row.
                var builtModels = new ObservableCollection<EntityModel>();
                foreach (var entity in table)
                {
                    builtModels.Add(onResult(entity));
                }

                ModelsList = builtModels;
                NotifyPropertyChanged("ModelsList");
                NotifyPropertyChanged("Paginator");
            }
            catch (Exception e)
            {
                Console.Write(e);
            }
        }

        /// <summary>
        /// Same steps as _buildList, plus a record of the raw entities. It raises only "Paginator",
        /// because the models reach the view through the returned collection inside
        /// ModelsListAsync. On an exception it returns whatever rows were built before the failure
        /// and does not assign ModelsList.
        /// </summary>
        private async Task<ObservableCollection<EntityModel>> _buildListAsync(Func<Entity, EntityModel> onResult, Page page = null,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null)
        {
            var builtModels = new ObservableCollection<EntityModel>();

            try
            {
                if (whereExpressions != null)
                {
                    Paginator.QueryBuilder.WhereExpressions = whereExpressions;
                    Paginator.QueryBuilder.UpdateCache();
                }

                if (orderAscExpressions != null)
                {
                    Paginator.QueryBuilder.OrderAscExpressions = orderAscExpressions;
                }

                if (orderDescExpressions != null)
                {
                    Paginator.QueryBuilder.OrderDescExpressions = orderDescExpressions;
                }

                if (page != null)
                {
                    Paginator.CurrentPage = page;
                }

                var table = ShouldPaginate ? Paginator.Paginate() : Paginator.QueryBuilder.Query;

                _entitiesList = new List<BaseEntity>();
                foreach (var entity in table)
                {
                    builtModels.Add(onResult(entity));
                    _entitiesList.Add(entity);
                }

                ModelsList = builtModels;
                NotifyPropertyChanged("Paginator");

                return builtModels;
            }
            catch (Exception e)
            {
                return builtModels;
            }
        }

        /// <summary>
        /// Builder used by Filter, Sort, ChangePage and SetSelectedModel. It contains no await, so
        /// it runs to completion on the calling thread before its task is returned. The 180-second
        /// command timeout is set on the shared context and stays in force for later queries.
        /// Exceptions are swallowed, leaving ModelsList as it was.
        /// </summary>
        private async Task _buildModelsListAsync(Func<Entity, EntityModel> onResult, Page page = null,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null)
        {
            var builtModels = new ObservableCollection<EntityModel>();
            try
            {
                DbContext.Database.CommandTimeout = 180; // 180 secondes de timeout

                if (whereExpressions != null)
                {
                    Paginator.QueryBuilder.WhereExpressions = whereExpressions;
                    Paginator.QueryBuilder.UpdateCache();
                }

                if (orderAscExpressions != null)
                {
                    Paginator.QueryBuilder.OrderAscExpressions = orderAscExpressions;
                }

                if (orderDescExpressions != null)
                {
                    Paginator.QueryBuilder.OrderDescExpressions = orderDescExpressions;
                }

                if (page != null)
                {
                    Paginator.CurrentPage = page;
                }

                // Ajoute le filtre IsDeleted pour s'assurer que les éléments supprimés ne soient pas chargés
                Paginator.QueryBuilder.WhereExpressions.Add(x => !x.IsDeleted);

                // The not-deleted condition is added to whichever where list the builder holds
                // after the steps above, so it applies whether or not a new list was passed in.
                var table = ShouldPaginate ? Paginator.Paginate() : Paginator.QueryBuilder.Query;
                foreach (var entity in table)
                {
                    builtModels.Add(onResult(entity));
                }

                ModelsList = builtModels;
                NotifyPropertyChanged("ModelsList");
                NotifyPropertyChanged("Paginator");
            }
            catch (Exception e)
            {
            }
        }

        public bool CanSort(SortableField<Entity> sortableField)
        {
            return true;
        }

        /// <summary>
        /// Marks the field as the active sort and then reloads with the current page and filters;
        /// the task is not awaited, but the build finishes synchronously anyway.
        /// </summary>
        public virtual void Sort(SortableField<Entity> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            _buildModelsListAsync(ModelBuilder);
        }

        public bool CanChangePage(Page page)
        {
            return true;
        }

        /// <summary>
        /// A null page keeps the paginator's current page, so this also serves as a plain reload.
        /// </summary>
        public virtual async void ChangePage(Page page)
        {
            await _buildModelsListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Same as the one-argument BuildListAsync: current page and expressions are kept.
        /// </summary>
        public void BuildList(Func<Entity, EntityModel> onResult)
        {
            BuildList(onResult, null, null);
        }

        /// <summary>
        /// Overridden with an empty body, so a culture change triggers no reaction in this list.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// These overloads take compiled delegates rather than expression trees and throw on every
        /// call; use the expression-based BuildList or BuildListAsync with a model builder.
        /// </summary>
        public void BuildListAsync(Page page, List<Func<Entity, object>> orderAscExpressions = null, List<Func<Entity, object>> orderDescExpressions = null)
        {
            throw new NotSupportedException();
        }

        public void BuildList(Page page, List<Func<Entity, object>> orderAscExpressions = null, List<Func<Entity, object>> orderDescExpressions = null)
        {
            throw new NotSupportedException();
        }

        public void BuildListAsync(List<Func<Entity, object>> orderAscExpressions, List<Func<Entity, object>> orderDescExpressions)
        {
            throw new NotSupportedException();
        }

        public void BuildList(List<Func<Entity, object>> orderAscExpressions, List<Func<Entity, object>> orderDescExpressions)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A call that passes only a where list binds to this overload and throws; pass the model
        /// builder first to reach a working one.
        /// </summary>
        public void BuildListAsync(List<Expression<Func<Entity, bool>>> whereExpressions = null)
        {
            throw new NotSupportedException();
        }

        public void BuildList(List<Expression<Func<Entity, bool>>> whereExpressions = null)
        {
            throw new NotSupportedException();
        }

        public virtual void ClearSelection()
        {
            SelectedModel = null;
        }

        public bool CanFilter()
        {
            return true;
        }

        /// <summary>
        /// Quick filtering with a row already selected clears that row and the mixed filter text
        /// before the where expressions are read, so the text is not part of that query. The
        /// builder is reset, rebuilt from the filter view model and loaded at page one.
        /// </summary>
        public virtual async void Filter(bool isQuick = false)
        {
            if (Paginator == null)
            {
                return;
            }

            if (SelectedModel != null && isQuick)
            {
                SelectedModel = null;
                FilterViewModel.MixedFilterString = string.Empty;
            }

            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<Entity, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();

            await _buildModelsListAsync(ModelBuilder, Page.FirstPage, whereExpressions);

            // ModelsList is set by the build or earlier. If it has never been set, no row is selected.
            if (ModelsList?.Count == 1)
            {
                SelectedModel = ModelsList.First();
                NotifyPropertyChanged("SelectedModel");

                // Exactly one match is selected directly; the popup follows only on a quick
                // filter.
                if (isQuick && GetShouldShowCustomPopup())
                {
                    _showCustomPopup();
                }
            }
            else
            {
                // Zero or several matches on a quick filter open the search window over the rows
                // just loaded. Example: text matching 3 rows shows those 3 rows in the window.
                if (isQuick)
                {
                    // Not awaited, so Filter returns before the window appears. Dispatcher.Invoke
                    // moves creation to the UI thread, where WPF windows have to be created.
                    Task.Run(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (SearchListWindow != null)
                            {
                                SearchListWindow.Closed -= SearchListWindow_Closed;
                            }

                            // Subclasses override GetSearchListWindow to provide this window;
                            // closing it routes through SearchListWindow_Closed into CloseDialog.
                            SearchListWindow = GetSearchListWindow();
                            SearchListWindow.Closed += SearchListWindow_Closed;
                            WindowsManager.OpenWindowDialog(SearchListWindow, Window);
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Opens the search window and waits until it closes, then returns the selected entity's
        /// Id, or 0 when nothing is selected. Example: the user highlights the row with Id 15 and
        /// confirms; CloseDialog copies it into SelectedModel, the close handler reads 15 and
        /// releases the semaphore.
        /// </summary>
        public async Task<int> SelectItem()
        {
            // Starts at zero with a maximum of one, so the wait below suspends until the close
            // handler releases it once.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);

            int id = 0;
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (SearchListWindow != null)
                {
                    SearchListWindow.Closed -= SearchListWindow_Closed;
                }

                SearchListWindow = GetSearchListWindow();
                // Reloads the current page before the window is shown, so it lists fresh rows.
                ChangePage(Paginator.CurrentPage);
                // Only this handler is attached, not SearchListWindow_Closed, so closing the
                // window without the confirm command does not run CloseDialog and the Id comes
                // from the selection that existed before.
                SearchListWindow.Closed += delegate (object o, EventArgs e)
                {
                    id = SelectedModel?.Entity?.Id ?? 0;
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(SearchListWindow, Window);
            });

            await signal.WaitAsync();

            return id;
        }

        /// <summary>
        /// The base is disposed on every call, while the guard below runs this class's cleanup
        /// once. The command fields are nulled, so a later read of a command getter builds a new
        /// command.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                if (disposing)
                {
                    FilterViewModel.Dispose();
                    _filterCommand = null;
                    _addCommand = null;
                    _changePageCommand = null;
                    _clearSelectionCommand = null;
                    _closeDialogCommand = null;
                    _sortCommand = null;
                    _openWindowCommand = null;

                    if (_selectedModel != null)
                    {
                        SelectedModel.Dispose();
                        _selectedModel = null;
                    }
                }
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Set after the first cleanup so that repeated Dispose calls skip it.
        /// </summary>
        private bool _disposedValue = false;

        /// <summary>
        /// Commits the highlighted row, which is null when none is highlighted and then clears the
        /// selection. The Closed handler is detached before Close so that closing does not re-enter
        /// CloseDialog through SearchListWindow_Closed.
        /// </summary>
        public virtual void CloseDialog(object param)
        {
            SelectedModel = SelectedTemporaryModel;

            SearchListWindow.IsClosing = true;
            SearchListWindow.Closed -= SearchListWindow_Closed;
            SearchListWindow.Close();

            if (GetShouldShowCustomPopup())
            {
                _showCustomPopup();
            }
        }

        /// <summary>
        /// Does nothing without a selection. The single-button dialog treats cancel as affirmative,
        /// and its result is not used.
        /// </summary>
        private async void _showCustomPopup()
        {
            if (SelectedModel == null)
            {
                return;
            }

            MetroDialogSettings mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Affirmative
            };

            var x = await DialogManager.ShowMessageAsync(
                Window, GetCustomPopupTitle(), GetCustomPopupBody(),
                MessageDialogStyle.Affirmative, mySettings);

        }

        /// <summary>
        /// Closing the window by any route other than the confirm command commits
        /// SelectedTemporaryModel the same way.
        /// </summary>
        private void SearchListWindow_Closed(object sender, EventArgs e)
        {
            CloseDialog(null);
        }

        public bool CanCloseDialog(object param)
        {
            return true;
        }

        /// <summary>
        /// Parameterless overload that runs a normal, non-quick filter.
        /// </summary>
        public virtual void Filter()
        {
            Filter(false);
        }

        /// <summary>
        /// Starts Filter on a thread-pool thread without waiting for it, so the returned task
        /// completes at once and the filter touches Paginator and FilterViewModel off the UI
        /// thread.
        /// </summary>
        public virtual async Task FilterAsync()
        {
            Task.Run(() =>
            {
                Filter();
            });
        }

        /// <summary>
        /// True when either editing or viewing is allowed for the given row or for the current
        /// selection.
        /// </summary>
        public virtual bool CanOpenWindow(EntityModel model)
        {
            return CanEdit(model) || CanView(model);
        }

        /// <summary>
        /// Editing takes precedence, and viewing is the fallback when only that is permitted.
        /// </summary>
        public virtual void OpenWindow(EntityModel model)
        {
            if (CanEdit(model))
            {
                Edit(model);
            }
            else if (CanView(model))
            {
                View(model);
            }
        }

        /// <summary>
        /// A permission record that explicitly denies editing blocks it; otherwise it is allowed
        /// whenever there is a row passed in or a selected one.
        /// </summary>
        public virtual bool CanEdit(EntityModel model)
        {
            if (_sensibleUserMenuItem?.CanEdit == false)
            {
                return false;
            }
            return model != null || SelectedModel != null;
        }

        /// <summary>
        /// Falls back to the selected row when the command passes no parameter.
        /// </summary>
        public virtual void Edit(EntityModel model)
        {
            model = model ?? SelectedModel;
            if (model != null)
            {
                Open(model, true);
            }
        }

        /// <summary>
        /// Same rule as CanEdit, checked against the view permission.
        /// </summary>
        public virtual bool CanView(EntityModel model)
        {
            if (_sensibleUserMenuItem?.CanView == false)
            {
                return false;
            }
            return model != null || SelectedModel != null;
        }

        public virtual void View(EntityModel model)
        {
            model = model ?? SelectedModel;
            if (model != null)
            {
                Open(model, false);
            }
        }

        /// <summary>
        /// Hook that opens the row's detail window; canEdit tells it whether to allow changes. The
        /// base does nothing.
        /// </summary>
        public virtual void Open(EntityModel model, bool canEdit)
        {
        }

        /// <summary>
        /// The permission record can only deny adding; isAddEnabled must also be true.
        /// </summary>
        public virtual bool CanAdd()
        {
            if (_sensibleUserMenuItem?.CanAdd == false)
            {
                return false;
            }
            return isAddEnabled;
        }

        /// <summary>
        /// Hook for creating a new row; the base does nothing.
        /// </summary>
        public virtual void Add()
        {
        }

        /// <summary>
        /// The base returns null; subclasses return the window used by quick filters and by
        /// SelectItem.
        /// </summary>
        public virtual SearchListWindow GetSearchListWindow()
        {
            return null;
        }
    }
}
