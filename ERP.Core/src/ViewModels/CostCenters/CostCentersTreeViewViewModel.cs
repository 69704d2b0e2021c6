/*
 * Shows cost centers as a tree. CostCentersTreeViewViewModel holds the root nodes, and each
 * CostCenterItemWrapper holds one cost center, its child nodes and its parent node. The static
 * _loadCostCenters fetches the non-deleted children of a given father. LoadCostCenters on each
 * level calls it recursively, so a full load runs one query per node. Add and edit windows reload
 * only the affected part of the tree when they close. ExportExcel flattens the tree depth-first,
 * giving each row a level number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenters;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels.CostCenters
{
    /// <summary>
    /// Root view model. Its permission flags gate adding, editing versus read-only viewing, and
    /// Excel export.
    /// </summary>
    public class CostCentersTreeViewViewModel : BaseViewModel
    {
        private DelegateCommand _addCommand;
        private DelegateCommand _undockCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _exportExcelCommand;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// None means no load is running. LoadCostCenters sets it to the current load's token and
        /// sets it back to None after a successful load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private ObservableCollection<CostCenterItemWrapper> _costCenters;

        /// <summary>
        /// Permission to add cost centers
        /// </summary>
        public bool CanAddPermission { get; set; } = true;

        /// <summary>
        /// Permission to edit cost centers
        /// </summary>
        public bool CanEditPermission { get; set; } = true;

        /// <summary>
        /// Permession to export to Excel 
        /// </summary>
        public bool CanExportExcelPermission { get; set; } = true;

        /// <summary>
        /// Permession to Export to Crystal
        /// </summary>
        public bool CanExportCrystalPermission { get; set; } = true;

        public DelegateCommand AddCommand
        {
            // The parameter is the selected node or null. With null, the new cost center is added
            // as a root.
            get { return _addCommand ?? (_addCommand = new DelegateCommand(param => Add(param as CostCenterItemWrapper), param => CanAdd(param as CostCenterItemWrapper))); }
        }

        public DelegateCommand UndockCommand
        {
            get
            {
                // Created only while CanDispose is false. Otherwise the getter returns the field,
                // which stays null.
                if (_undockCommand == null && !CanDispose)
                    return (_undockCommand = new DelegateCommand(Undock));

                return _undockCommand;
            }
        }

        public DelegateCommand EditCommand
        {
            get { return _editCommand ?? (_editCommand = new DelegateCommand(param => EditAction(param as CostCenterItemWrapper), param => CanEdit(param as CostCenterItemWrapper))); }
        }

        public DelegateCommand ExportExcelCommand
        {
            get { return _exportExcelCommand ?? (_exportExcelCommand = new DelegateCommand(param => ExportExcel(), param => CanExportExcel())); }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            // Created on demand after LoadCostCenters has cancelled, disposed and cleared the
            // previous source, so each new load gets a fresh source.
            get { return _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource()); }
            set { _cancellationTokenSource = value; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public ObservableCollection<CostCenterItemWrapper> CostCenters
        {
            get { return _costCenters ?? (_costCenters = new ObservableCollection<CostCenterItemWrapper>()); }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CostCentersTreeViewViewModel() : base(true)
        {
            // The returned task is not awaited, so the constructor returns while the roots are
            // still being fetched.
            LoadCostCenters();
        }

        /// <summary>
        /// Set all the variables permisions to true or false
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canExportExcelPermission, bool canExportCrystalPermission)
        {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
        }

        /// <summary>
        /// Add
        /// </summary>
        public bool CanAdd(CostCenterItemWrapper param)
        {
            // The selected node is not checked; only the permission flag decides.
            return CanAddPermission;
        }

        public void Add(CostCenterItemWrapper param)
        {
            // A selected node becomes the father of the new cost center. Without one, the new
            // center is created as a root.
            CostCenter costCenter = new CostCenter();
            if (param != null)
                costCenter.FatherCostCenterId = param.CostCenterItem.Id;

            CostCenterAdd addView = new CostCenterAdd(null, new CostCenterModel(costCenter));
            // The close callback reloads only where the new center can appear: the selected node's
            // children, or the whole root list when nothing was selected.
            WindowsManager.OpenWindow(new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(addView), "CostCenters.CostCenterAdd.Title.Label", () =>
            {
                if (param != null)
                    param.LoadCostCenters();
                else
                    LoadCostCenters();
            });
        }

        /// <summary>
        /// Edit
        /// </summary>
        public bool CanEdit(CostCenterItemWrapper item)
        {
            // Needs a selected node. EditAction later uses CanEditPermission to choose between the
            // edit window and the read-only view.
            if (item == null)
                return false;

            return true;
        }

        public async Task EditAction(CostCenterItemWrapper item)
        {
            if (CanEditPermission)
            {
                Edit(item);
            }
            else
            {
                View(item);
            }
        }

        public void View(CostCenterItemWrapper item)
        {
            // Opens the same edit control by id inside a ViewWindow with no close callback, so the
            // tree is not reloaded afterwards.
            CostCenterEdit editView = new CostCenterEdit(null, item.CostCenterItem.Id);
            WindowsManager.OpenWindow(new ViewWindow(editView), "CostCenters.CostCenterEdit.Title.Label");
        }

        public void Edit(CostCenterItemWrapper item)
        {
            CostCenterEdit editView = new CostCenterEdit(null, item.CostCenterItem.Id);
            // After the edit window closes, the node is reloaded so the tree can follow what
            // changed.
            WindowsManager.OpenWindow(new EditWindow(editView), "CostCenters.CostCenterEdit.Title.Label", async () =>
            {
                await item.Reload();
                // Reload leaves CostCenterItem null when the record is gone or marked deleted. The
                // node is then removed from its father wrapper's children, or from the roots if it
                // has no father wrapper.
                if (item.CostCenterItem == null)
                {
                    if (item.FatherCostCenterItemWrapper != null)
                    {
                        item.FatherCostCenterItemWrapper.CostCenters.Remove(item);
                        return;
                    }
                    CostCenters.Remove(item);
                }
                else
                    await _updateList(item);

                // Runs after _updateList too, so an edited center that now has a father is not
                // left on the root list.
                if (item.CostCenterItem != null && item.CostCenterItem.FatherCostCenterId.HasValue)
                    CostCenters.Remove(item);
            });
        }

        /// <summary>
        /// Undock
        /// </summary>
        public void Undock(object param)
        {
            // Opens a separate tree view control in a maximized child window whose size is not
            // fitted to its content.
            CostCentersTreeView costCentersTreeView = new CostCentersTreeView();
            var presenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(costCentersTreeView);
            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child child = new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(presenterTemplate);
            child.WindowState = WindowState.Maximized;
            child.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.CostCenters.Text");
        }

        /// <summary>
        /// Load Cost Centers
        /// </summary>
        public async Task LoadCostCenters()
        {
            // A token other than None means an earlier load is still running. Its source is
            // cancelled and disposed, and clearing the field makes the getter create a new source
            // below.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // Cleared before the delay, so the old roots disappear at once while the new ones
            // load.
            CostCenters.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);
            // Yields for 100 ms after IsLoading is set and before this load takes its token.
            await Task.Delay(100);
            // The token comes from the newly created source whenever the previous source was
            // cleared above.
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // Each root's whole subtree is loaded before that root is added, so roots appear
                // one by one with their children already present.
                List<CostCenterItemWrapper> costCenters = await _loadCostCenters(null, _currentCancellationToken);
                foreach (CostCenterItemWrapper costCenterWrapper in costCenters)
                {
                    await costCenterWrapper.LoadCostCenters();
                    CostCenters.Add(costCenterWrapper);
                }

                // Reset only on success. A load that throws leaves the token as it was, so the
                // next call cancels that token's source.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("CostCenters");
                    // Export can run only when CostCenters has items, so its can-execute state is
                    // refreshed here.
                    ExportExcelCommand.RaiseCanExecuteChanged();
                });
            }
            catch (Exception)
            {
                // Any exception, including cancellation, just ends the loading state. Roots added
                // before the failure stay in the list.
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
            }
        }

        #region Methods
        /// <summary>
        /// Loads the CostCenters whose father is the given one
        /// </summary>
        public static async Task<List<CostCenterItemWrapper>> _loadCostCenters(int? fatherCostCenterId, CancellationToken _currentCancellationToken)
        {
            // Opens a new context on the currently selected connection string for each call, so
            // each level's query uses its own short-lived context.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The roots loader passes null as fatherCostCenterId, and a wrapper passes its own
                // id. For example, 5 yields the non-deleted direct children of cost center 5.
                List<CostCenter> costCenters = await dbContext.CostCenters.Include("ChildrenCostCenters").Include("FatherCostCenter").Where(x => x.IsDeleted == false && x.FatherCostCenterId == fatherCostCenterId).ToListAsync(_currentCancellationToken);
                return costCenters.Select(x => new CostCenterItemWrapper(x)).ToList();
            }
        }

        private async Task _updateList(CostCenterItemWrapper item)
        {
            CostCenterItemWrapper father = await _getFather(item);

            // An edited root that now has a father leaves the root list. It reappears once its new
            // father's children are reloaded below.
            if (CostCenters.Any(x => x.CostCenterItem.Id == item.CostCenterItem.Id))
                if (item.CostCenterItem.FatherCostCenterId.HasValue)
                    CostCenters.Remove(item);

            if (item.CostCenterItem.FatherCostCenterId != null)
            {
                // A node moved to a different father is taken out of its old father's children.
                if (item.FatherCostCenterItemWrapper != null && item.FatherCostCenterItemWrapper.CostCenterItem != null && item.FatherCostCenterItemWrapper.CostCenterItem.Id != item.CostCenterItem.FatherCostCenterId.Value)
                    item.FatherCostCenterItemWrapper.CostCenters.Remove(item);

                // Searches the roots first, then each root's subtree depth-first. The first match
                // is reloaded and its children rebuilt, which creates a fresh wrapper for the
                // moved node.
                foreach (CostCenterItemWrapper itemInList in CostCenters)
                {
                    if (itemInList.CostCenterItem.Id == item.CostCenterItem.FatherCostCenterId.Value)
                    {
                        await itemInList.Reload();
                        await itemInList.LoadCostCenters();
                        break;
                    }
                    else
                    {
                        if (itemInList.CostCenters.Any())
                        {
                            CostCenterItemWrapper newfather = await _getNewFather(itemInList, item.CostCenterItem.FatherCostCenterId.Value);
                            if (newfather != null)
                            {
                                await newfather.Reload();
                                await newfather.LoadCostCenters();
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // An item without a father became a root: it is added to the roots, removed
                // from its old father's list and unlinked from it, so later edits treat it as a root.
                if (!CostCenters.Contains(item))
                    CostCenters.Add(item);
                if (item.FatherCostCenterItemWrapper != null)
                    item.FatherCostCenterItemWrapper.CostCenters.Remove(item);
                item.FatherCostCenterItemWrapper = null;
            }
        }

        /// <summary>
        /// Follows the father links upward and returns the topmost wrapper. For a node two levels
        /// below a root, it returns that root.
        /// </summary>
        private async Task<CostCenterItemWrapper> _getFather(CostCenterItemWrapper item)
        {
            if (item.FatherCostCenterItemWrapper != null)
                return await _getFather(item.FatherCostCenterItemWrapper);
            return item;
        }

        /// <summary>
        /// Searches the descendants of toSearch depth-first for the id: direct children first, then
        /// each child's subtree in order. It returns null when nothing matches, and toSearch itself
        /// is never compared.
        /// </summary>
        private async Task<CostCenterItemWrapper> _getNewFather(CostCenterItemWrapper toSearch, int idToFind)
        {
            CostCenterItemWrapper costCenterWrapper = toSearch.CostCenters.Where(x => x.CostCenterItem != null && x.CostCenterItem.Id == idToFind).FirstOrDefault();
            if (costCenterWrapper != null)
                return costCenterWrapper;

            foreach (CostCenterItemWrapper item in toSearch.CostCenters)
            {
                costCenterWrapper = await _getNewFather(item, idToFind);
                if (costCenterWrapper != null)
                    break;
            }
            return costCenterWrapper;
        }
        #endregion

        public bool CanExportExcel()
        {
            // Needs at least one loaded root.
            return CostCenters.Any();
        }

        public async Task ExportExcel()
        {
            int level = 0;
            // Only the roots are turned into models here. Deeper levels come from each model's
            // ChildrenCostCenterModels during flattening.
            List<CostCenterModel> models = _getPlainCostCenterModels(ref level, CostCenters.ToList().Select(x => new CostCenterModel(x.CostCenterItem)).ToList());
            var dynaExport = new CostCentersExportViewModel(models);
            var exportWindow = new DynaExportWindow(dynaExport);
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Each parent is followed by its whole subtree. The shared counter rises on entry and
        /// falls on exit, so roots get Level 1 and their children Level 2. For example, root A with
        /// child B, then root C, gives A(1), B(2), C(1).
        /// </summary>
        private List<CostCenterModel> _getPlainCostCenterModels(ref int level, List<CostCenterModel> fatherCostCenterModels)
        {
            List<CostCenterModel> plainCostCenterModels = new List<CostCenterModel>();
            level++;
            foreach (CostCenterModel item in fatherCostCenterModels)
            {
                item.Level = level;
                plainCostCenterModels.Add(item);
                List<CostCenterModel> childrenCostCenters = _getPlainCostCenterModels(ref level, item.ChildrenCostCenterModels.ToList());
                plainCostCenterModels.AddRange(childrenCostCenters);
            }
            level--;
            return plainCostCenterModels;
        }
    }

    /// <summary>
    /// One tree node. It wraps a cost center entity, its child nodes and its parent node, and loads
    /// its own children the same way the root view model loads the roots.
    /// </summary>
    public class CostCenterItemWrapper : ERP.Database.Views.BaseViewItem
    {
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private ObservableCollection<CostCenterItemWrapper> _costCenters;
        private CostCenter _costCenterItem;
        private CostCenterItemWrapper _fatherCostCenterItem;

        public CancellationTokenSource CancellationTokenSource
        {
            get { return _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource()); }
            set { _cancellationTokenSource = value; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public ObservableCollection<CostCenterItemWrapper> CostCenters
        {
            get { return _costCenters ?? (_costCenters = new ObservableCollection<CostCenterItemWrapper>()); }
        }

        public CostCenter CostCenterItem
        {
            get { return this._costCenterItem; }
            set
            {
                // Assigned through the calling thread's dispatcher with a change notification.
                // Reload may set it to null, and Edit checks for that.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _costCenterItem = value;
                    this.NotifyPropertyChanged("CostCenterItem");
                });
            }
        }

        public CostCenterItemWrapper FatherCostCenterItemWrapper
        {
            get { return this._fatherCostCenterItem; }
            set
            {
                // Set by the father's LoadCostCenters. _updateList clears it when a node becomes a
                // root.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _fatherCostCenterItem = value;
                    this.NotifyPropertyChanged("FatherCostCenterItemWrapper");
                });
            }
        }

        public CostCenterItemWrapper(CostCenter costCenterItem)
        {
            CostCenterItem = costCenterItem;
        }

        public async Task Reload()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Queries with AsNoTracking on a short-lived context, giving a detached copy. A
                // missing or deleted record yields null.
                CostCenter freshCostCenter = await dbContext.CostCenters.Where(x => x.IsDeleted == false && x.Id == CostCenterItem.Id).AsNoTracking().FirstOrDefaultAsync();
                CostCenterItem = freshCostCenter;
            }
        }

        public async Task LoadCostCenters()
        {
            // Same cancellation scheme as the root load, but scoped to this node's children.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            CostCenters.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);
            await Task.Delay(1);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // Uses this node's own id as the father, so only its direct children are returned.
                List<CostCenterItemWrapper> costCenters = await CostCentersTreeViewViewModel._loadCostCenters(CostCenterItem.Id, _currentCancellationToken);
                foreach (CostCenterItemWrapper costCenterWrapper in costCenters)
                {
                    // The link is set before the child loads its own children, so every node in
                    // the subtree can reach its parent, as Edit and _updateList need.
                    costCenterWrapper.FatherCostCenterItemWrapper = this;
                    CostCenters.Add(costCenterWrapper);
                    // Unlike the roots, each child is added before its own subtree loads.
                    await costCenterWrapper.LoadCostCenters();
                }

                // Reset only on success. On an exception, the children added so far are kept.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("CostCenters");
                });
            }
            catch (Exception)
            {
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
            }
        }
    }
}
