/*
 * Runs a paged, filterable, cancellable list of database view rows of type ViewItem and the
 * commands that act on them. BuildList cancels any load or count still running, waits 200 ms, ANDs
 * the default where expressions (which include a per-user restriction built by reflection) with
 * the filter's expressions, and Build runs the query on a lazily created ViewsDbContext and fills
 * ItemsCollection. Build hands the unpaged query to ManageQuery, so the count command can later
 * count every matching row, not just the loaded page. Commands are created on first read and route
 * to virtual or abstract members (Add, Edit, Delete, Duplicate, Export) that derived lists
 * override, gated by the flags set in SetPermissions. RefreshItem reloads one row through a
 * separate no-tracking context and puts it back at its old index, and Dispose releases the
 * context, the rows, the commands and the filter view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Reflection;
using Humanizer;
using LinqKit;
using Meziantou.Framework.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.BomsViews {
    public abstract partial class BaseViewListViewModel<ViewItem> : BaseViewModel, IViewListViewModel, ISensibleMenuItem where ViewItem : BaseViewItem {
        #region
        /// <summary>
        /// Supplies the filter expressions that _buildList ANDs after the default ones; it may
        /// return null, in which case only the default expressions apply. Dispose also disposes it
        /// and the DataContext of its AdvancedFilter.
        /// </summary>
        public abstract BaseViewFilterViewModel<ViewItem> FilterViewModel { get; }
        #endregion
        #region
        private UserControl _editableListActions;
        /// <summary>
        /// Created on first read. Dispose clears the field, so a read after disposal builds a new
        /// control.
        /// </summary>
        public virtual UserControl EditableListActions {
            get {
                if (_editableListActions == null) {
                    _editableListActions = new EditableListActions();
                }

                return _editableListActions;
            }
            set {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }
        #endregion
        #region
        private UserControl _editableListSelectableActions;
        /// <summary>
        /// IsSelectableEnabled reads this control's DataContext, so selection counts as enabled
        /// only once something assigns one.
        /// </summary>
        public virtual UserControl EditableListSelectableActions {
            get {
                if (_editableListSelectableActions == null) {
                    _editableListSelectableActions = new EditableListSelectableActions();
                }

                return _editableListSelectableActions;
            }
            set {
                _editableListSelectableActions = value;
                NotifyPropertyChanged(nameof(EditableListSelectableActions));
            }
        }
        #endregion
        #region
        private List<AddType> _addTypes;
        /// <summary>
        /// The default list holds one entry labelled from a resource; derived lists override it to
        /// offer more kinds of addition. The list is cached after the first read.
        /// </summary>
        public virtual List<AddType> AddTypes {
            get {
                if (_addTypes == null) {
                    _addTypes = new List<AddType>() {
                        new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"), null, null)
                    };
                }
                return _addTypes;
            }
        }
        #endregion
        #region
        private bool _isSelectable;
        public bool IsSelectable {
            get { return _isSelectable; }
            set {
                _isSelectable = value;
                NotifyPropertyChanged(nameof(IsSelectable));
            }
        }
        #endregion
        #region
        /// <summary>
        /// Raises no change notification of its own, so bindings see a new value only when they
        /// read it again.
        /// </summary>
        public bool IsSelectableEnabled => EditableListSelectableActions.DataContext != null;
        #endregion
        #region
        /// <summary>
        /// Opens the notes of the row's record; lists whose rows carry notes override it.
        /// </summary>
        public virtual void OpenNotes(ViewItem item)
        {
        }

        /// <summary>
        /// Opens the attachments of the row's record; lists whose rows carry attachments override it.
        /// </summary>
        public virtual void OpenAttachments(ViewItem item)
        {
        }

        private DelegateCommand _openNotesCommand;
        /// <summary>
        /// The parameter is cast directly to ViewItem: a null parameter reaches OpenNotes as null,
        /// while a parameter of another type throws InvalidCastException.
        /// </summary>
        public DelegateCommand OpenNotesCommand {
            get {
                if (_openNotesCommand == null) {
                    _openNotesCommand = new DelegateCommand(
                        (object param) => OpenNotes((ViewItem)param)
                    );
                }
                return _openNotesCommand;
            }
        }
        #endregion  
        #region
        private DelegateCommand _openAttachmentsCommand;
        /// <summary>
        /// Same cast rule as OpenNotesCommand: null passes through as null, and any other type
        /// throws.
        /// </summary>
        public DelegateCommand OpenAttachmentsCommand {
            get {
                if (_openAttachmentsCommand == null) {
                    _openAttachmentsCommand = new DelegateCommand(
                        (object param) => OpenAttachments((ViewItem)param)
                    );
                }
                return _openAttachmentsCommand;
            }
        }
        #endregion        
        #region
        /// <summary>
        /// Whether the additional fields of the record with the row's id can be opened; lists whose
        /// records carry additional fields override it.
        /// </summary>
        public virtual bool CanOpenAdditionalFields(int? id)
        {
            // Returning false keeps OpenAdditionalFieldsCommand disabled unless a derived list
            // overrides this.
            return false;
        }

        /// <summary>
        /// Opens the additional fields of the record with the row's id.
        /// </summary>
        public virtual void OpenAdditionalFieldsCommandAction(int? id)
        {
        }

        private DelegateCommand _openAdditionalFieldsCommand;
        /// <summary>
        /// A boxed int unboxes to int? without trouble, and a null parameter becomes a null id.
        /// </summary>
        public DelegateCommand OpenAdditionalFieldsCommand {
            get {
                if (_openAdditionalFieldsCommand == null) {
                    _openAdditionalFieldsCommand = new DelegateCommand(
                        (object param) => OpenAdditionalFieldsCommandAction((int?)param),
                        (object param) => CanOpenAdditionalFields((int?)param)
                    );
                }
                return _openAdditionalFieldsCommand;
            }
        }
        #endregion
        #region
        public bool IsUndockable { get; set; } = true;
        #endregion
        #region
        private DelegateCommand _deleteCommand;
        /// <summary>
        /// CanDelete gets the parameter as int? and rejects null, which keeps the command disabled
        /// for a missing id; the execute path casts to int and would throw on null.
        /// </summary>
        public DelegateCommand DeleteCommand {
            get {
                if (_deleteCommand == null) {
                    _deleteCommand = new DelegateCommand(
                        (object param) => DeleteCommandAction((int)param),
                        (object param) => CanDelete((int?)param)
                    );
                }
                return _deleteCommand;
            }
        }
        #endregion    
        #region
        private DelegateCommand _duplicateCommand;
        /// <summary>
        /// Same split as DeleteCommand: CanDuplicate checks the nullable id, and execution casts it
        /// to a plain int.
        /// </summary>
        public DelegateCommand DuplicateCommand {
            get {
                if (_duplicateCommand == null) {
                    _duplicateCommand = new DelegateCommand(
                        (object param) => DuplicateCommandAction((int)param),
                        (object param) => CanDuplicate((int?)param)
                    );
                }
                return _duplicateCommand;
            }
        }
        #endregion    
        #region
        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand {
            get {
                // Built only while CanDispose is false; otherwise the getter returns whatever the
                // field already holds, which is null if the command was never built.
                if (_addCommand == null && !CanDispose) {
                    _addCommand = new DelegateCommand(
                        (object param) => Add(param),
                        (object param) => CanAdd(param)
                    );
                }
                return _addCommand;
            }
        }
        #endregion    
        #region
        private DelegateCommand _undockCommand;
        public DelegateCommand UndockCommand {
            get {
                // Same CanDispose condition as AddCommand, so this command may also be null.
                if (_undockCommand == null && !CanDispose) {
                    _undockCommand = new DelegateCommand(
                        (object param) => Undock(param)
                    );
                }
                return _undockCommand;
            }
        }
        #endregion    
        #region
        private DelegateCommand _editCommand;
        public DelegateCommand EditCommand {
            get {
                // The parameter is cast with as, so a parameter of the wrong type becomes null and
                // CanEdit returns false. The Task returned by EditAction is discarded.
                if (_editCommand == null && !CanDispose) {
                    _editCommand = new DelegateCommand(
                        (object param) => EditAction(param as ViewItem),
                        (object param) => CanEdit(param as ViewItem)
                    );
                }
                return _editCommand;
            }
        }
        #endregion  
        #region 
        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand {
            get {
                if (_exportCommand == null) {
                    // CanExport depends on IsLoading and a permission flag, neither of which
                    // raises CanExecuteChanged here, so OnValidationTickElapsed re-queries it.
                    _exportCommand = new DelegateCommand(
                        (object param) => Export(), (object param) => CanExport()
                    );
                }
                return _exportCommand;
            }
        }
        #endregion
        #region
        private DelegateCommand _getQueryElementsCountCommand;
        public DelegateCommand GetQueryElementsCountCommand {
            get {
                if (_getQueryElementsCountCommand == null) {
                    // Its CanExecute depends on IsLoading, the stored query and
                    // CanPerformGetQueryElementsCount. The setters of the first and last raise
                    // CanExecuteChanged on this command.
                    _getQueryElementsCountCommand = new DelegateCommand(
                        (object param) => GetQueryElementsCount(),
                        (object param) => CanGetQueryElementsCount()
                    );
                }
                return _getQueryElementsCountCommand;
            }
        }
        #endregion
        #region
        private ObservableCollection<ViewItem> _itemsCollection;
        public ObservableCollection<ViewItem> ItemsCollection {
            get {
                // Dispose sets the field to null, so an access after disposal yields a fresh empty
                // collection.
                if (_itemsCollection == null) {
                    _itemsCollection = new ObservableCollection<ViewItem>();
                }
                return _itemsCollection;
            }
        }
        #endregion   
        #region
        private ViewsDbContext _viewsDbContext;
        public ViewsDbContext ViewsDbContext {
            get {
                if (_viewsDbContext == null) {
                    // The context is created from the selected views connection string on first
                    // use and is reused for every later build, refresh and detach.
                    _viewsDbContext = new ViewsDbContext(
                        DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString
                    );
                }
                return _viewsDbContext;
            }
            set {
                // The previous context is disposed before the new one is stored, so no other
                // reference to the old context may be used afterwards.
                if (_viewsDbContext != null) {
                    _viewsDbContext.Dispose();
                    _viewsDbContext = null;
                }
                _viewsDbContext = value;
                NotifyPropertyChanged(nameof(ViewsDbContext));
            }
        }
        #endregion
        #region
        private List<Expression<Func<ViewItem, bool>>> _defaultWhereExpressions;
        public List<Expression<Func<ViewItem, bool>>> DefaultWhereExpressions {
            get {
                // Built once and seeded with the per-user restriction; derived lists add their own
                // expressions, and _buildList ANDs every entry. Because the list is cached, a
                // change of session user after the first read is not reflected.
                if (_defaultWhereExpressions == null) {
                    _defaultWhereExpressions = new List<Expression<Func<ViewItem, bool>>>();
                    _defaultWhereExpressions.AddRange(GuestDefaultWhereExpressions);
                }
                return _defaultWhereExpressions;
            }
        }
        #endregion
        #region
        private List<Expression<Func<ViewItem, bool>>> _guestDefaultWhereExpressions;
        /// <summary>
        /// Builds the per-user row restriction once and caches it. A null user gets x =&gt; false,
        /// which empties every query. A SalesAgent, Commercial or Customer gets one equality per
        /// matching Id property that ViewItem exposes, ORed together. Example: for a sales agent
        /// with Id 7 and a ViewItem that has both SalesAgentId and SalesAgent2Id, it adds x =&gt;
        /// x.SalesAgentId == 7 || x.SalesAgent2Id == 7. If ViewItem has none of the properties for
        /// the user's type, nothing is added and rows are not narrowed.
        /// </summary>
        public virtual List<Expression<Func<ViewItem, bool>>> GuestDefaultWhereExpressions {
            get {
                if (_guestDefaultWhereExpressions == null) {
                    _guestDefaultWhereExpressions = new List<Expression<Func<ViewItem, bool>>>();
                    // A null result is treated as a guest.
                    var currentUser = SessionHandler.GetUserType();
                    // Guest //
                    if (currentUser == null) {
                        // A predicate that is never true, so a guest's query returns no rows at
                        // all.
                        _guestDefaultWhereExpressions.Add(x => false);
                    } else {
                        if (currentUser is SalesAgent currentSalesAgentUser) {
                            // Checked by name on ViewItem at run time, so renaming one of these
                            // properties silently drops its condition from the restriction.
                            var hasSalesAgentIdProperty = _hasProperty(typeof(ViewItem), "SalesAgentId");
                            var hasSalesAgent2IdProperty = _hasProperty(typeof(ViewItem), "SalesAgent2Id");

                            if (hasSalesAgentIdProperty || hasSalesAgent2IdProperty) {
                                // x. //
                                var parameter = ExpressionMethods.Parameter(typeof(ViewItem));
                                // "SalesAgentId", 1
                                var expressions = new List<BinaryExpression>();
                                // x.SalesAgentId
                                if (hasSalesAgentIdProperty) {
                                    // x.SalesAgentId == 1
                                    var expressionBody = ExpressionMethods.Equals(parameter,
                                        "SalesAgentId", currentSalesAgentUser.Id
                                    );
                                    expressions.Add(expressionBody);
                                }
                                // x.SalesAgent2Id
                                if (hasSalesAgent2IdProperty) {
                                    // x.SalesAgent2Id == 1
                                    var expressionBody = ExpressionMethods.Equals(parameter,
                                        "SalesAgent2Id", currentSalesAgentUser.Id
                                    );
                                    expressions.Add(expressionBody);
                                }
                                // x.SalesAgentId == 1 Or x.SalesAgent2Id == 1
                                BinaryExpression whereExpressionBody;
                                // With a single condition there is nothing to OR, so it is used as
                                // the body directly; the branch runs only after at least one
                                // property was found, so First cannot fail here.
                                if (expressions.Count > 1) {
                                    whereExpressionBody = ExpressionMethods.Or(expressions);
                                } else {
                                    whereExpressionBody = expressions.First();
                                }
                                // x => x.SalesAgentId == 1 Or x.SalesAgent2Id == 1
                                LambdaExpression whereExpression = ExpressionMethods.Lambda(
                                    whereExpressionBody, parameter
                                );
                                // The lambda shares the parameter created above, so every equality
                                // in its body refers to the same row variable.
                                _guestDefaultWhereExpressions.Add(whereExpression as Expression<Func<ViewItem, bool>>);
                            }
                        }

                        // Same pattern as for sales agents, over up to three commercial Id
                        // properties.
                        if (currentUser is Commercial currentCommercialUser) {
                            var hasCommercialIdProperty = _hasProperty(typeof(ViewItem), "CommercialId");
                            var hasCommercial2IdProperty = _hasProperty(typeof(ViewItem), "Commercial2Id");
                            var hasCommercial3IdProperty = _hasProperty(typeof(ViewItem), "Commercial3Id");
                            if (hasCommercialIdProperty || hasCommercial2IdProperty || hasCommercial3IdProperty) {
                                // x. //
                                var parameter = ExpressionMethods.Parameter(typeof(ViewItem));
                                // "CommercialId", 1
                                var expressions = new List<BinaryExpression>();
                                // x.CommercialId
                                if (hasCommercialIdProperty) {
                                    // x.CommercialId == 1
                                    var expressionBody = ExpressionMethods.Equals(parameter,
                                        "CommercialId", currentCommercialUser.Id
                                    );
                                    expressions.Add(expressionBody);
                                }
                                // x.Commercial2Id
                                if (hasCommercial2IdProperty) {
                                    // x.Commercial2Id == 1
                                    var expressionBody = ExpressionMethods.Equals(parameter,
                                        "Commercial2Id", currentCommercialUser.Id
                                    );
                                    expressions.Add(expressionBody);
                                }
                                // x.Commercial3Id
                                if (hasCommercial3IdProperty) {
                                    // x.Commercial3Id == 1
                                    var expressionBody = ExpressionMethods.Equals(parameter,
                                        "Commercial3Id", currentCommercialUser.Id
                                    );
                                    expressions.Add(expressionBody);
                                }
                                // x.CommercialId == 1 Or x.Commercial2Id == 1 Or x.Commercial3Id == 1
                                BinaryExpression whereExpressionBody;
                                // Example: if only CommercialId and Commercial3Id exist, the body
                                // is x.CommercialId == id || x.Commercial3Id == id.
                                if (expressions.Count > 1) {
                                    whereExpressionBody = ExpressionMethods.Or(expressions);
                                } else {
                                    whereExpressionBody = expressions.First();
                                }
                                // x => x.CommercialId == 1 Or x.Commercial2Id == 1 Or x.Commercial3Id == 1
                                LambdaExpression whereExpression = ExpressionMethods.Lambda(
                                    whereExpressionBody, parameter
                                );
                                _guestDefaultWhereExpressions.Add(whereExpression as Expression<Func<ViewItem, bool>>);
                            }
                        }

                        // A customer has only one property to match, so no OR step is needed.
                        if (currentUser is Customer currentCustomerUser) {
                            var hasCustomerIdProperty = _hasProperty(typeof(ViewItem), "CustomerId");
                            if (hasCustomerIdProperty) {
                                // x. //
                                var parameter = ExpressionMethods.Parameter(typeof(ViewItem));
                                // x.CustomerId == 1
                                var expressionBody = ExpressionMethods.Equals(parameter,
                                    "CustomerId", currentCustomerUser.Id
                                );
                                // x => x.CustomerId == 1
                                LambdaExpression whereExpression = ExpressionMethods.Lambda(
                                    expressionBody, parameter
                                );
                                _guestDefaultWhereExpressions.Add(whereExpression as Expression<Func<ViewItem, bool>>);
                            }
                        }
                    }
                }
                return _guestDefaultWhereExpressions;

                // Local methods
                bool _hasProperty(Type type, string propertyName) {
                    // Type.GetProperty with no binding flags finds public properties by exact,
                    // case-sensitive name, and it throws AmbiguousMatchException if more than one
                    // property has that name.
                    return type.GetProperty(propertyName) != null;
                }
            }
        }
        #endregion
        #region
        private List<OrderExpression> _defaultOrderExpressions;
        /// <summary>
        /// Empty by default. Build joins the DynamicString of each entry with ", " into one
        /// System.Linq.Dynamic.Core OrderBy string; when the list is empty, rows are sorted by
        /// descending Id.
        /// </summary>
        public List<OrderExpression> DefaultOrderExpressions {
            get {
                if (_defaultOrderExpressions == null) {
                    _defaultOrderExpressions = new List<OrderExpression>();
                }
                return _defaultOrderExpressions;
            }
        }
        #endregion
        #region
        private List<string> _defaultIncludes;
        /// <summary>
        /// Navigation paths that Build passes one by one to the Entity Framework Include(string).
        /// </summary>
        public virtual List<string> DefaultIncludes {
            get {
                if (_defaultIncludes == null) {
                    _defaultIncludes = new List<string>();
                }
                return _defaultIncludes;
            }
        }
        #endregion
        #region
        private BaseViewExportViewModel<ViewItem> _baseViewExportViewModel;
        /// <summary>
        /// Never created here, so it stays null until a derived list assigns it. SetPageLimit
        /// forwards the page limit to it, and Export hands it to the export window.
        /// </summary>
        public BaseViewExportViewModel<ViewItem> BaseViewExportViewModel {
            get {
                return _baseViewExportViewModel;
            }
            set {
                _baseViewExportViewModel = value;
                NotifyPropertyChanged(nameof(BaseViewExportViewModel));
            }
        }
        #endregion
        #region
        /// <summary>
        /// Holds CancellationToken.None while no load or count is running. Both loaders store the
        /// current token here and reset it to None on success, so the next call knows whether a
        /// running operation must be cancelled.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource {
            get {
                // Created on demand; both loaders dispose the source and clear the field, so this
                // getter yields a new source for each new operation.
                if (_cancellationTokenSource == null) {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }
        #endregion
        #region
        private string _customTitleNameResourceKey;
        public string CustomTitleNameResourceKey {
            get { return _customTitleNameResourceKey; }
            set {
                _customTitleNameResourceKey = value;
                NotifyPropertyChanged(nameof(CustomTitleNameResourceKey));
            }
        }
        #endregion
        #region
        private bool _isLoading;
        public virtual bool IsLoading {
            get { return _isLoading; }
            set {
                // Also raises CanExecuteChanged on the count command, so counting is blocked while
                // a load or count is running.
                _isLoading = value;
                GetQueryElementsCountCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        #endregion
        #region
        /// <summary>
        /// When true, Build awaits a 1 ms delay with the cancellation token between added rows,
        /// which lets a newer load stop the filling partway through. When false, rows are added
        /// without a pause once the query has returned.
        /// </summary>
        public bool HasDelay { get; set; } = true;
        #endregion
        #region
        /// <summary>
        /// Add and edit default to allowed, while the view, export, delete and duplicate flags
        /// default to false.
        /// </summary>
        public bool CanAddPermission { get; set; } = true;
        #endregion
        #region
        public bool CanEditPermission { get; set; } = true;
        #endregion
        #region
        private int _totalElements;
        /// <summary>
        /// After a build it holds the number of loaded rows (at most the page limit, for example
        /// 100 even if 5000 rows match); the count command replaces it with the full server-side
        /// count.
        /// </summary>
        public int TotalElements {
            get {
                return _totalElements;
            }
            set {
                _totalElements = value;
                NotifyPropertyChanged(nameof(TotalElements));
            }
        }
        #endregion
        #region 
        /// <summary>
        /// A value of 0 means no limit, because Build skips Take when take is zero.
        /// </summary>
        private int _pageLimit = 100;
        public int PageLimit {
            get { return _pageLimit; }
            set {
                // Every change reloads from the first row, because the rows already loaded were
                // fetched with the old limit; the returned task is discarded.
                SetPageLimit(value);

                // We NEED to reload the list if we changed the page limit
                _ = _buildList(0, PageLimit);
            }
        }

        /// <summary>
        /// Updates the limit without reloading and keeps the export view model's limit in step with
        /// it.
        /// </summary>
        public void SetPageLimit(int value) {
            _pageLimit = value;

            if (BaseViewExportViewModel != null) {
                BaseViewExportViewModel.PageLimit = _pageLimit;
            }

            NotifyPropertyChanged(nameof(PageLimit));
        }
        #endregion
        #region
        private Dictionary<int, string> _pageLimitsComboItems;
        public Dictionary<int, string> PageLimitsComboItems {
            get {
                if (_pageLimitsComboItems == null) {
                    // The keys are the limits passed as take; 0, labelled "All", leads Build to
                    // apply no Take.
                    _pageLimitsComboItems = new Dictionary<int, string>
                    {
                        { 100, "100" },
                        { 200, "200" },
                        { 500, "500" },
                        { 1000, "1000" },
                        { 0, "All" }
                    };
                }
                return _pageLimitsComboItems;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Re-queries the commands whose conditions change without raising events (permissions,
        /// IsLoading, the selected row) each time the base's validation timer ticks. AddCommand and
        /// UndockCommand are not refreshed here.
        /// </summary>
        public override Task OnValidationTickElapsed() {
            DeleteCommand.RaiseCanExecuteChanged();
            DuplicateCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion
        #region
        /// <summary>
        /// Always starts from the first row with the current page limit and replaces the list.
        /// </summary>
        public async Task BuildList() {
            await _buildList(0, PageLimit);
        }
        /// <summary>
        /// Each call supersedes the one before it. It cancels the running operation, waits, checks
        /// for cancellation, clears and refills the list, and reports the result. clearList decides
        /// whether the old rows are disposed and removed or kept.
        /// </summary>
        private async Task _buildList(int skip, int take, bool clearList = true) {
            // A token other than None means a load or count is still running. Its source is
            // cancelled before it is disposed, because calling Cancel on a disposed source throws,
            // and the field is cleared so the getter creates a fresh source.
            if (_currentCancellationToken != CancellationToken.None) {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Dispatcher.Invoke runs the assignment synchronously on the window's thread,
            // whichever thread is running this method.
            CurrentWindow.Dispatcher.Invoke(delegate {
                IsLoading = true;
            });

            // The local copy keeps this call checking its own token after a newer call has
            // replaced the field.
            CancellationToken cancellationToken = _currentCancellationToken = CancellationTokenSource.Token;

            // Delay to prevent super fast double clicks
            // to load both before one gets cancelled by a
            // new pressed click.
            // 200ms is more than enough because the time
            // it takes for the user to select something is minimum
            // around 500ms or more depending on distractions.
            await Task.Delay(200);
            // A call that a newer one cancelled during the delay stops here without touching the
            // list or IsLoading; the newer call has already set IsLoading and will clear it.
            if (cancellationToken.IsCancellationRequested) {
                return;
            }

            // Derived lists can prepare state here, before the old rows are removed.
            await OnBuildListStarted(cancellationToken);

            if (clearList) {
                // Each old row is disposed before the collection is cleared, so no code may keep
                // references to the previous rows after a reload.
                foreach (ViewItem viewItem in ItemsCollection) {
                    viewItem.Dispose();
                }
                ItemsCollection.Clear();
            }

            // Where
            Expression<Func<ViewItem, bool>> whereExpression = x => true;
            foreach (var expression in DefaultWhereExpressions) {
                // PredicateBuilder.And joins the predicates with AND, so a row must pass the user
                // restriction and every other default expression.
                whereExpression = PredicateBuilder.And(whereExpression, expression);
            }

            // The filter's expressions are added after the defaults, so a filter can only narrow
            // what the user restriction allows.
            if (FilterViewModel != null) {
                foreach (var expression in FilterViewModel.GetWhereExpressions()) {
                    whereExpression = PredicateBuilder.And(whereExpression, expression);
                }
            }

            // Any exception from the query lands in the catch below, including the cancellation
            // thrown when a newer call supersedes this one during the query.
            try {
                // Set on every build so that a long-running view query may take up to 180 seconds
                // before it times out.
                ViewsDbContext.Database.CommandTimeout = 180;
                IQueryable<ViewItem> usedQuery = await Build(cancellationToken, whereExpression, skip, take);

                CurrentWindow.Dispatcher.Invoke(delegate {
                    // The count of loaded rows, not of all matching rows;
                    // GetQueryElementsCountCommand supplies the full count.
                    TotalElements = ItemsCollection.Count;
                    IsLoading = false;
                });

                // usedQuery is the paged query that Build returned, whereas the stored last query
                // has no Skip or Take.
                await OnBuildListCompleted(usedQuery, cancellationToken);

                // Resetting to None tells the next call that there is nothing left to cancel.
                _currentCancellationToken = CancellationToken.None;
            } catch (Exception) {
                // Clearing the stored query disables the count command until a build succeeds.
                // TotalElements drops to 0 and the loading flag clears, even when the failure was
                // a cancellation by a newer call.
                _lastPerformedQuery = null;
                CurrentWindow.Dispatcher.Invoke(delegate {
                    TotalElements = 0;
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Runs the query and fills ItemsCollection. It filters, applies includes, sorts, hands the
        /// unpaged query to ManageQuery, pages, executes with the token, and then adds the rows one
        /// at a time. Returns the paged query; derived lists override it to shape the query
        /// differently.
        /// </summary>
        public virtual async Task<IQueryable<ViewItem>> Build(
            CancellationToken currentCancellationToken, 
            Expression<Func<ViewItem, bool>> whereExpression, 
            int skip, int take) {
            // ViewItem must be an entity type mapped in ViewsDbContext, or Set<ViewItem>() fails
            // when the query runs.
            IQueryable<ViewItem> query = ViewsDbContext.Set<ViewItem>().Where(whereExpression);

            // Include
            if (DefaultIncludes.Any()) {
                foreach (var includeString in DefaultIncludes) {
                    query = query.Include(includeString);
                }
            }

            // OrderBy
            if (DefaultOrderExpressions.Any()) {
                // Example: entries with DynamicString "Date desc" and "Code" give the OrderBy
                // string "Date desc, Code".
                var orderByString = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));
                query = query.OrderBy(orderByString);
            } else {
                // An order is applied on both branches, which Entity Framework requires before
                // Skip can be used.
                query = query.OrderByDescending(x => x.Id);
            }

            // Stored before Skip and Take are applied, so the later count covers every matching
            // row and not just the page.
            await ManageQuery(query);

            // Example: skip 0 and take 100 add only Take(100), while take 0 (the "All" choice)
            // adds no Take and loads every matching row.
            if (!MathExtensions.IsNullOrZero(skip)) {
                query = query.Skip(skip);
            }
            if (!MathExtensions.IsNullOrZero(take)) {
                query = query.Take(take);
            }

            // A cancelled token makes ToListAsync throw, and the exception goes up to the catch in
            // _buildList.
            var queryResults = await query.ToListAsync(currentCancellationToken);

            // Rows are added one at a time, so the ObservableCollection raises one change
            // notification per row.
            foreach (var queryResult in queryResults) {
                if (HasDelay) {
                    await Task.Delay(1, currentCancellationToken);
                }

                ItemsCollection.Add(queryResult);
            }

            // The returned query includes paging, unlike the one given to ManageQuery.
            return query;
        }

        /// <summary>
        /// An empty hook; without an await it completes synchronously.
        /// </summary>
        public virtual async Task OnBuildListStarted(CancellationToken currentCancellationToken) {
        }

        /// <summary>
        /// Called only after a successful build, with the paged query and this call's token.
        /// </summary>
        public virtual async Task OnBuildListCompleted(IQueryable<ViewItem> usedQuery, CancellationToken currentCancellationToken) {

        }
        #endregion
        #region
        /// <summary>
        /// The unpaged query from the latest build. It is cleared when a build fails, and it is
        /// bound to the ViewsDbContext it was built on.
        /// </summary>
        private IQueryable<ViewItem> _lastPerformedQuery;
        /// <summary>
        /// An override must still store the query, or call this base version, because the count
        /// command stays disabled while the stored query is null.
        /// </summary>
        public virtual async Task ManageQuery(IQueryable<ViewItem> query) {
            _lastPerformedQuery = query;
        }
        public IQueryable<ViewItem> GetLastPerformedQuery() {
            return _lastPerformedQuery;
        }
        #endregion

        #region 
        private bool _canPerformGetQueryElementsCount = true;
        /// <summary>
        /// The setter re-evaluates the count command, so derived lists can switch counting on or
        /// off at run time.
        /// </summary>
        public virtual bool CanPerformGetQueryElementsCount {
            get { return _canPerformGetQueryElementsCount; }
            set {
                _canPerformGetQueryElementsCount = value;
                GetQueryElementsCountCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(CanPerformGetQueryElementsCount));
            }
        }
        /// <summary>
        /// Counts every row of the last unpaged query. It does nothing if no build has stored one,
        /// and it cancels a running load the same way _buildList does.
        /// </summary>
        private async Task _getQueryElementsCount() {
            if (_lastPerformedQuery == null) {
                return;
            }

            if (_currentCancellationToken != CancellationToken.None) {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            CurrentWindow.Dispatcher.Invoke(delegate {
                IsLoading = true;
            });

            // The token is stored only so that a following BuildList sees a running operation and
            // cancels it; CountAsync below is called without it.
            _currentCancellationToken = CancellationTokenSource.Token;

            try {
                // Selecting the Id before CountAsync lets the database return only the count.
                // Example: with the default limit the page shows 100 rows, while this may return
                // 5000.
                int elementsCount = await _lastPerformedQuery.Select(x => x.Id).CountAsync();
                // Assigned outside the dispatcher; the notification is raised again on the
                // window's thread below.
                TotalElements = elementsCount;

                CurrentWindow.Dispatcher.Invoke(delegate {
                    NotifyPropertyChanged(nameof(TotalElements));
                    IsLoading = false;
                });

                _currentCancellationToken = CancellationToken.None;
            } catch (Exception) {
                // On failure the earlier TotalElements value is left as it was, and only the
                // loading flag is cleared.
                CurrentWindow.Dispatcher.Invoke(delegate {
                    // Non aggiornare il numero totale, magari non è
                    // necessario aggiornarlo
                    IsLoading = false;
                });
            }
        }
        #endregion

        #region
        /// <summary>
        /// Defaults to false; together with IsLoading it decides CanExport.
        /// </summary>
        public bool CanExportExcelPermission { get; set; }
        #endregion
        #region
        public bool CanExportCrystalPermission { get; set; }
        #endregion
        #region
        public bool CanViewPermission { get; set; }
        #endregion
        #region
        /// <summary>
        /// Copies all seven flags at once. The parameter order (edit, add, view, Excel, Crystal,
        /// duplicate, delete) differs from the order of the assignments, so positional callers must
        /// follow the signature. The command states pick up the new values on the next validation
        /// tick.
        /// </summary>
        public virtual void SetPermissions(
            bool canEditPermission,
            bool canAddPermission,
            bool canViewPermission,
            bool canExportExcelPermission,
            bool canExportCrystalPermission,
            bool canDuplicatePermission,
            bool canDeletePermission
        ) {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDeletePermission = canDeletePermission;
            CanDuplicatePermission = canDuplicatePermission;
        }
        #endregion
        #region
        public virtual bool CanAdd(object param) {
            // Only the permission is checked; derived lists may also inspect the command
            // parameter.
            return CanAddPermission;
        }

        /// <summary>
        /// Receives the raw AddCommand parameter unchanged.
        /// </summary>
        public abstract void Add(object param);
        #endregion
        #region
        public virtual bool CanEdit(ViewItem viewItem) {
            // Only requires a row; the permissions are applied inside EditAction.
            return viewItem != null;
        }

        /// <summary>
        /// Edit permission wins over view permission; a user with neither gets no action. The
        /// method contains no await, so it runs synchronously.
        /// </summary>
        public async Task EditAction(ViewItem viewItem) {
            if (CanEditPermission) {
                Edit(viewItem);
            } else if (CanViewPermission) {
                View(viewItem);
            }
        }
        public abstract void Edit(ViewItem viewItem);
        #endregion
        #region
        /// <summary>
        /// Reloads one row from the database. A row that is not in ItemsCollection is only detached
        /// from the context. A listed row is removed, fetched again, attached, given the old row's
        /// state through CustomRefreshItem, and inserted at its former index. If the database no
        /// longer has the row, it stays removed.
        /// </summary>
        public async Task RefreshItem(ViewItem viewItem) {
            // Detach unlinked entity
            if (!ItemsCollection.Contains(viewItem)) {
                // Entry on an untracked entity reports Detached, so only a tracked entity is
                // detached here.
                var currentState = ViewsDbContext.Entry(viewItem).State;

                if (currentState != EntityState.Detached) {
                    ViewsDbContext.Entry(viewItem).State = EntityState.Detached;
                }
            }

            // Remove old item and Refresh it with the new one from the database
            if (ItemsCollection.Contains(viewItem)) {
                // _removeItem also detaches the old instance from the context, so the refreshed
                // copy with the same key can be attached afterwards.
                int index = _removeItem(viewItem);

                // Refresh viewItem from item in db
                // Recupero dal database se ancora è presente
                var refreshedViewItem = await _getRefreshedItem(viewItem);

                // Re-add item to the right position
                if (index != -1 && refreshedViewItem != null) {
                    // The item may be tracked and attached in some use-cases
                    try {
                        // Attach throws if an entity with the same key is already tracked; the
                        // exception is ignored and the row is inserted anyway.
                        ViewsDbContext.Set<ViewItem>().Attach(refreshedViewItem);
                    } catch (Exception) {

                    }
                    // State is copied before the insert, so bindings see the old selection on the
                    // new row straight away.
                    CustomRefreshItem(viewItem, refreshedViewItem);
                    ItemsCollection.Insert(index, refreshedViewItem);
                }
            }
        }
        /// <summary>
        /// Reads through a separate short-lived context with AsNoTracking, so the main context's
        /// cached instance cannot answer the query. Order rows are matched on Id, Id2 and Id3, and
        /// other rows on Id alone.
        /// </summary>
        private async Task<ViewItem> _getRefreshedItem(ViewItem viewItem) {
            // Not Tracking       
            using (var viewsDbContext = new ViewsDbContext(
                DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString
            )) {
                switch (viewItem) {
                    case OrderRowItem it: {
                            var orderRowItem = it;
                            // FirstAsync throws InvalidOperationException when no row matches; the
                            // exception reaches the caller of RefreshItem, with the row already
                            // removed from the list.
                            var dbOrderRowItem = await viewsDbContext.OrderRowsEditableList.AsNoTracking()
                                        .FirstAsync(x =>
                                         x.Id == orderRowItem.Id
                                         && x.Id2 == orderRowItem.Id2
                                         && x.Id3 == orderRowItem.Id3
                                         );
                            return dbOrderRowItem as ViewItem;

                        }

                    case LiteOrderRowItem lit: {
                            var liteOrderRowItem = lit;
                            var dbOrderRowItem = await viewsDbContext.LiteOrderRowsEditableList.AsNoTracking()
                                        .FirstAsync(x =>
                                         x.Id == liteOrderRowItem.Id
                                         && x.Id2 == liteOrderRowItem.Id2
                                         && x.Id3 == liteOrderRowItem.Id3
                                         );
                            return dbOrderRowItem as ViewItem;

                        }

                    default:
                        // FirstOrDefaultAsync yields null for a missing row, which leaves the row
                        // out of the list.
                        return await viewsDbContext.Set<ViewItem>().AsNoTracking().FirstOrDefaultAsync(x => x.Id == viewItem.Id);
                }
            }
        }

        /// <summary>
        /// Removes the first listed row with this Id, if there is one. The result is -1 in every
        /// case; DeleteCommandAction ignores it.
        /// </summary>
        private int _removeItem(int id) {
            var currentItemInCollection =
                ItemsCollection.Where(x => x.Id == id)
                .FirstOrDefault();

            if (currentItemInCollection != null) {
                _removeItem(currentItemInCollection);
            }

            return -1;
        }
        /// <summary>
        /// Detaches the row from the main context even when it is not listed, and returns its
        /// former index, or -1 if it was not in the collection.
        /// </summary>
        private int _removeItem(ViewItem viewItem) {
            var currentState = ViewsDbContext.Entry(viewItem).State;
            if (currentState != EntityState.Detached) {
                ViewsDbContext.Entry(viewItem).State = EntityState.Detached;
            }

            if (ItemsCollection.Contains(viewItem)) {
                var viewItemIndex = ItemsCollection.IndexOf(viewItem);
                if (viewItemIndex != -1) {
                    ItemsCollection.RemoveAt(viewItemIndex);
                }
                return viewItemIndex;
            }

            return -1;
        }

        /// <summary>
        /// Carries only the selection across a refresh; overrides that copy more state should call
        /// this base version to keep the selection.
        /// </summary>
        public virtual void CustomRefreshItem(ViewItem oldItem, ViewItem newItem) {
            newItem.IsSelected = oldItem.IsSelected;
        }
        #endregion     





        #region
        /// <summary>
        /// EditAction calls this when only view permission is granted; by default it does nothing.
        /// </summary>
        public virtual void View(ViewItem viewItem) {

        }
        #endregion
        #region
        /// <summary>
        /// The target of UndockCommand; by default it does nothing.
        /// </summary>
        public virtual void Undock(object param) {

        }
        #endregion
        #region DELETE
        public bool CanDeletePermission { get; set; }
        /// <summary>
        /// A null id, meaning no row, disables deletion whatever the permission says.
        /// </summary>
        public virtual bool CanDelete(int? id) {
            return id != null && CanDeletePermission;
        }

        /// <summary>
        /// async void, so callers cannot await it. After the user confirms, the row is removed
        /// locally by Id only when Delete reports success, and the list is not reloaded.
        /// </summary>
        public virtual async void DeleteCommandAction(int id) {
            bool promptDialogResult = await DialogsManager.PromptDeletionDialog(CurrentWindow);
            if (promptDialogResult) {
                if (Delete(id)) {
                    _removeItem(id);
                }
            }
        }

        /// <summary>
        /// Returning false by default means that nothing is removed from the list unless a derived
        /// list overrides this.
        /// </summary>
        public virtual bool Delete(int id) {
            return false;
        }
        #endregion
        #region DUPLICATE
        public bool CanDuplicatePermission { get; set; }
        public bool IsDuplicationEnabled { get; set; } = false;
        public virtual bool CanDuplicate(int? id) {
            // All three conditions must hold; IsDuplicationEnabled is false by default, so
            // duplication stays off until a derived list enables it.
            return CanDuplicatePermission && IsDuplicationEnabled && id != null;
        }

        /// <summary>
        /// After confirmation, Duplicate runs; the list is not reloaded here.
        /// </summary>
        public virtual async void DuplicateCommandAction(int id) {
            bool promptDialogResult = await DialogsManager.PromptDuplicateDialog(CurrentWindow);
            if (promptDialogResult) {
                Duplicate(id);
            }
        }

        public virtual void Duplicate(int id) {

        }
        #endregion
        #region EXPORT
        /// <summary>
        /// The command's execute delegate discards this task.
        /// </summary>
        private async Task GetQueryElementsCount() {
            await _getQueryElementsCount();
        }
        public virtual bool CanExport() {
            // Export is blocked while a load is running and without Excel permission.
            return !IsLoading && CanExportExcelPermission;
        }
        public virtual void Export() {
            // The export window receives BaseViewExportViewModel as it stands, which is null
            // unless a derived list has assigned it.
            BaseViewExportWindow baseCalendarExportWindow = new BaseViewExportWindow(BaseViewExportViewModel);
            WindowsManager.OpenWindowDialog(baseCalendarExportWindow, Window, "EXPORT EXCEL");
        }
        #endregion
        #region
        private bool CanGetQueryElementsCount() {
            // Requires an idle list, a query stored by a build that did not fail, and the enabling
            // flag.
            return !IsLoading && _lastPerformedQuery != null && CanPerformGetQueryElementsCount;
        }
        #endregion
        #region
        protected BaseViewListViewModel() : base(true) { }
        #endregion
        #region
        /// <summary>
        /// The base is disposed first; the local disposedValue flag makes later calls do nothing.
        /// Managed state released here: the views context, every row, the commands, the default
        /// lists, the action controls and the filter view model.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);

            // Free unmanaged resources (unmanaged objects) and override finalizer
            // Set large fields to null
            if (!disposedValue) {
                if (disposing) {
                    // Dispose managed state (managed objects)                  
                    if (_viewsDbContext != null) {
                        _viewsDbContext.Dispose();
                        _viewsDbContext = null;
                    }

                    // Goes through the ItemsCollection getter, which creates an empty collection
                    // if the field is null, so the Clear call below always has a collection.
                    foreach (ViewItem viewItem in ItemsCollection) {
                        viewItem.Dispose();
                    }
                    _itemsCollection.Clear();
                    _itemsCollection = null;

                    _deleteCommand = null;
                    _editCommand = null;
                    _duplicateCommand = null;
                    _addCommand = null;
                    _undockCommand = null;
                    _exportCommand = null;

                    if (_defaultOrderExpressions != null) {
                        _defaultOrderExpressions.Clear();
                        _defaultOrderExpressions = null;
                    }

                    if (_defaultWhereExpressions != null) {
                        _defaultWhereExpressions.Clear();
                        _defaultWhereExpressions = null;
                    }

                    _editableListActions = null;
                    _editableListSelectableActions = null;

                    // Dispose FilterViewModel
                    if (FilterViewModel != null) {
                        // Dispose AdvancedFilter
                        if (FilterViewModel.AdvancedFilter != null) {
                            (FilterViewModel.AdvancedFilter.DataContext as IDisposable).Dispose();
                        }
                        FilterViewModel.Dispose();
                    }
                }
                disposedValue = true;
            }
        }
        /// <summary>
        /// Guards against a second disposal of the managed state in this class.
        /// </summary>
        private bool disposedValue;
        #endregion
    }
}
