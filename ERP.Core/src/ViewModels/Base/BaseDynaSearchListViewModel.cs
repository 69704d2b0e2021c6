using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Base of the search lists over the search views (<c>ERP.Database.DynaSearchs</c>): the rows
    /// matching the default limits and the filter are loaded from the search-views context, one is
    /// picked (<see cref="SelectedModel"/>), and the row can be opened, or a new one added, as the
    /// user's menu rights allow.
    /// </summary>
    public abstract class BaseDynaSearchListViewModel<DynaSearchItem> : DynaSearchViewModel
        where DynaSearchItem : BaseDynaSearchItem
    {
        private SensibleUserMenuItem _sensibleUserMenuItem;
        private bool _menuRightsRead;
        private DynaSearchsDbContext _searchDbContext;
        private ObservableCollection<DynaSearchItem> _itemsCollection;
        private List<Expression<Func<DynaSearchItem, bool>>> _defaultWhereExpressions;
        private List<OrderExpression> _defaultOrderExpressions;
        private List<string> _defaultIncludes;
        private DynaSearchItem _selectedModel;
        private DynaSearchItem _selectedTemporaryModel;
        private CancellationTokenSource _cancellationTokenSource;

        #region Commands

        private DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand => _filterCommand ??
            (_filterCommand = new DelegateCommand(param => Filter(bool.Parse((param ?? false).ToString()))));

        private DelegateCommand _viewCommand;
        public DelegateCommand ViewCommand => _viewCommand ??
            (_viewCommand = new DelegateCommand(param => OpenWindow(param as DynaSearchItem), param => CanOpenWindow(param as DynaSearchItem)));

        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand => _addCommand ??
            (_addCommand = new DelegateCommand(param => Add(param), param => CanAdd(param)));

        private DelegateCommand _clearSelectionCommand;
        public DelegateCommand ClearSelectionCommand => _clearSelectionCommand ??
            (_clearSelectionCommand = new DelegateCommand(param => ClearSelection()));

        private DelegateCommand _closeDialogCommand;
        public DelegateCommand CloseDialogCommand => _closeDialogCommand ??
            (_closeDialogCommand = new DelegateCommand(param => CloseDialog(param)));

        #endregion

        #region Properties

        public abstract BaseDynaSearchFilterViewModel<DynaSearchItem> FilterViewModel { get; }

        /// <summary>
        /// The screens whose menu rights govern this list (add, edit, view).
        /// </summary>
        public virtual List<string> MenuItems { get; set; }

        public virtual UserControl Actions => new DynaSearchActions();

        public DynaSearchListWindow SearchListWindow { get; set; }

        /// <summary>
        /// Called with the new row's id once a row was added from the list.
        /// </summary>
        public Action<int> AfterAdd { get; set; }

        public Action<DynaSearchItem> OnSelectedModelChanged { get; set; }

        public bool CanAddPermission { get; set; } = true;

        /// <summary>
        /// The search-views context, opened on first use on the selected search connection.
        /// </summary>
        public DynaSearchsDbContext SearchDbContext
        {
            get
            {
                if (_searchDbContext == null)
                    _searchDbContext = new DynaSearchsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedDynaSearchsConnectionString);
                return _searchDbContext;
            }
            set
            {
                _searchDbContext?.Dispose();
                _searchDbContext = value;
            }
        }

        public ObservableCollection<DynaSearchItem> ItemsCollection => _itemsCollection ?? (_itemsCollection = new ObservableCollection<DynaSearchItem>());

        /// <summary>
        /// Limits every load of the list: ANDed with the filter's predicates.
        /// </summary>
        public List<Expression<Func<DynaSearchItem, bool>>> DefaultWhereExpressions => _defaultWhereExpressions ?? (_defaultWhereExpressions = new List<Expression<Func<DynaSearchItem, bool>>>());

        public List<OrderExpression> DefaultOrderExpressions => _defaultOrderExpressions ?? (_defaultOrderExpressions = new List<OrderExpression>());

        public virtual List<string> DefaultIncludes => _defaultIncludes ?? (_defaultIncludes = new List<string>());

        /// <summary>
        /// At most this many rows are loaded; 0 loads every matching row.
        /// </summary>
        public int PageLimit { get; set; } = 100;

        public DynaSearchItem SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                OnSelectedModelChanged?.Invoke(_selectedModel);
                NotifyPropertyChanged(nameof(SelectedModel));
                ViewCommand.RaiseCanExecuteChanged();
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The row highlighted in the search window; it becomes the selection when the window
        /// closes.
        /// </summary>
        public DynaSearchItem SelectedTemporaryModel
        {
            get => _selectedTemporaryModel;
            set
            {
                _selectedTemporaryModel = value;
                NotifyPropertyChanged(nameof(SelectedTemporaryModel));
            }
        }

        #endregion

        #region Constructors

        protected BaseDynaSearchListViewModel(DynaWindow dynaWindow = null, bool autoLoad = false)
        {
            ApplicationFunctionalityString = "SearchList";
            Window = dynaWindow;
            InitializeViewModel();
            if (autoLoad)
                _ = BuildList();
        }

        /// <summary>
        /// Preselects the row of the given id (none for 0).
        /// </summary>
        protected BaseDynaSearchListViewModel(int id, DynaWindow dynaWindow = null, bool autoLoad = false) : this(dynaWindow, autoLoad)
        {
            if (id != 0)
                SetSelectedModel(id);
        }

        public virtual void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        #endregion

        #region List

        /// <summary>
        /// Reloads the list with the default limits and the filter's predicates.
        /// </summary>
        public async Task BuildList()
        {
            var whereExpressions = new List<Expression<Func<DynaSearchItem, bool>>>(DefaultWhereExpressions);
            if (FilterViewModel != null)
                whereExpressions.AddRange(FilterViewModel.GetWhereExpressions());
            await _buildList(whereExpressions, PageLimit);
            await AfterBuildList();
        }

        public virtual Task AfterBuildList() => Task.CompletedTask;

        /// <summary>
        /// The query of the list: the search view's rows matching every predicate, with the
        /// default includes, in the default order (newest first without one).
        /// </summary>
        public virtual IQueryable<DynaSearchItem> BuildQuery(IEnumerable<Expression<Func<DynaSearchItem, bool>>> whereExpressions)
        {
            IQueryable<DynaSearchItem> query = SearchDbContext.Set<DynaSearchItem>();
            foreach (var expression in whereExpressions)
                query = query.Where(expression);
            foreach (var include in DefaultIncludes)
                query = query.Include(include);

            if (DefaultOrderExpressions.Any())
                query = query.OrderBy(string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString)));
            else
                query = query.OrderByDescending(x => x.Id);
            return query;
        }

        private async Task _buildList(List<Expression<Func<DynaSearchItem, bool>>> whereExpressions, int take)
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            IsLoading = true;
            try
            {
                SearchDbContext.Database.CommandTimeout = 180;
                var query = BuildQuery(whereExpressions);
                if (take > 0)
                    query = query.Take(take);
                var items = await query.AsNoTracking().ToListAsync(token);
                if (token.IsCancellationRequested)
                    return;

                ItemsCollection.Clear();
                foreach (var item in items)
                    ItemsCollection.Add(item);
                NotifyPropertyChanged(nameof(ItemsCollection));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                App.LogException(e);
            }
            finally
            {
                if (!token.IsCancellationRequested)
                    IsLoading = false;
            }
        }

        /// <summary>
        /// Loads only the row of the given id and selects it when it is found.
        /// </summary>
        public async void SetSelectedModel(int id)
        {
            var whereExpressions = new List<Expression<Func<DynaSearchItem, bool>>>(DefaultWhereExpressions) { x => x.Id == id };
            await _buildList(whereExpressions, 0);
            if (ItemsCollection.Count == 1)
                SelectedModel = ItemsCollection.First();
        }

        public virtual void ClearSelection()
        {
            SelectedModel = null;
        }

        /// <summary>
        /// A quick filter (the search box) drops the selection first; when exactly one row matches
        /// it is selected, otherwise a quick filter opens the search window to pick one.
        /// </summary>
        public virtual async void Filter(bool isQuick = false)
        {
            if (isQuick && SelectedModel != null)
                SelectedModel = null;

            await BuildList();

            if (ItemsCollection.Count == 1)
            {
                SelectedModel = ItemsCollection.First();
            }
            else if (isQuick)
            {
                _openSearchListWindow(SearchListWindow_Closed);
            }
        }

        public virtual void Filter() => Filter(false);

        /// <summary>
        /// Opens the search window and waits for it to close; the id of the row then selected, or 0.
        /// </summary>
        public async Task<int> SelectItem()
        {
            var signal = new SemaphoreSlim(0, 1);
            await Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                await BuildList();
                _openSearchListWindow((sender, e) =>
                {
                    SelectedModel = SelectedTemporaryModel ?? SelectedModel;
                    signal.Release();
                });
            });
            await signal.WaitAsync();
            return SelectedModel?.Id ?? 0;
        }

        private void _openSearchListWindow(EventHandler closed)
        {
            if (SearchListWindow != null)
                SearchListWindow.Closed -= SearchListWindow_Closed;
            SearchListWindow = GetSearchListWindow();
            if (SearchListWindow == null)
                return;
            SearchListWindow.Closed += closed;
            WindowsManager.OpenWindowDialog(SearchListWindow, Window, null);
        }

        private void SearchListWindow_Closed(object sender, EventArgs e)
        {
            SelectedModel = SelectedTemporaryModel ?? SelectedModel;
        }

        /// <summary>
        /// Takes the highlighted row as the selection and closes the search window.
        /// </summary>
        public virtual void CloseDialog(object param)
        {
            if (SearchListWindow == null)
                return;
            SearchListWindow.IsClosing = true;
            SearchListWindow.Close();
        }

        public abstract DynaSearchListWindow GetSearchListWindow();

        #endregion

        #region Rights and actions

        private SensibleUserMenuItem _menuRights
        {
            get
            {
                if (!_menuRightsRead)
                {
                    _menuRightsRead = true;
                    if (MenuItems != null && MenuItems.Any())
                        _sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(MenuItems);
                }
                return _sensibleUserMenuItem;
            }
        }

        /// <summary>
        /// A row can be opened when the user may edit or view the list's screens.
        /// </summary>
        public virtual bool CanOpenWindow(DynaSearchItem searchItem)
        {
            return (searchItem ?? SelectedModel) != null && (CanEdit(searchItem) || CanView(searchItem));
        }

        /// <summary>
        /// Editing is preferred over viewing when both are allowed.
        /// </summary>
        public virtual void OpenWindow(DynaSearchItem searchItem)
        {
            searchItem = searchItem ?? SelectedModel;
            if (searchItem == null)
                return;
            if (CanEdit(searchItem))
                Open(searchItem, true);
            else if (CanView(searchItem))
                Open(searchItem, false);
        }

        public virtual bool CanEdit(DynaSearchItem searchItem) => _menuRights?.CanEdit != false;

        public virtual bool CanView(DynaSearchItem searchItem) => _menuRights?.CanView != false;

        public virtual void Open(DynaSearchItem searchItem, bool canEdit)
        {
            if (canEdit)
                Edit(searchItem);
            else
                View(searchItem);
        }

        public virtual void Edit(DynaSearchItem searchItem)
        {
        }

        public virtual void View(DynaSearchItem searchItem)
        {
        }

        /// <summary>
        /// Adding needs the add right of the list's screens and the list's own permission.
        /// </summary>
        public virtual bool CanAdd(object param) => CanAddPermission && _menuRights?.CanAdd != false;

        public abstract void Add(object param);

        #endregion

        private bool _disposedValue;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _cancellationTokenSource?.Cancel();
                    FilterViewModel?.Dispose();
                    _searchDbContext?.Dispose();
                    _searchDbContext = null;
                    _filterCommand = null;
                    _viewCommand = null;
                    _addCommand = null;
                    _clearSelectionCommand = null;
                    _closeDialogCommand = null;
                }
                _disposedValue = true;
            }
        }
    }
}
