/*
 * Shows customers' statistical groups as a tree and lets users add, edit, view or undock it. Root
 * groups, which have no father id, come from the static _loadCustomerStatisticaGroups. That method
 * opens a fresh database context on each call. Each CustomerStatisticaGroupItemWrapper then loads
 * its own children recursively with the same query and sets itself as their father. Add and Edit
 * open windows whose callbacks refresh only the affected part of the tree: they reload the item,
 * drop it if it was deleted, or move it under a new parent through _updateList. SetPermissions
 * controls which commands can run.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersStatisticalGroups;
using ERP.Core.ViewModels.Base;
using ERP.Domain;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CustomersStatisticalGroups
{
    public class CustomersStatisticalGroupsTreeViewViewModel : BaseViewModel
    {
        private DelegateCommand _addCommand;
        public bool CanAddPermission { get; set; } = true;
        public bool CanEditPermission { get; set; } = true;
        public bool CanViewPermission { get; set; } = true;
        private DelegateCommand _undockCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _exportExcelCommand;
        private CancellationTokenSource _cancellationTokenSource = null;
        private bool _isLoading;
        private ObservableCollection<CustomerStatisticaGroupItemWrapper> _customerStatisticalGroups;
        /// <summary>
        /// This token is None while no root load is running. LoadCustomerStatisticaGroups checks it
        /// to decide whether an earlier load must be cancelled first.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public CustomersStatisticalGroupsTreeViewViewModel() : base(true)
        {
            LoadCustomerStatisticaGroups();
        }

        /// <summary>
        /// Each command is created on first read and cached. The parameter is cast to a wrapper, so
        /// any parameter of another type arrives as null.
        /// </summary>
        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(param => Add(param as CustomerStatisticaGroupItemWrapper), param => CanAdd(param as CustomerStatisticaGroupItemWrapper)));

        /// <summary>
        /// UndockCommand exists only when CanDispose is false. Otherwise the property yields null,
        /// and because the cache field stays null, the check runs again on every read.
        /// </summary>
        public DelegateCommand UndockCommand => _undockCommand ?? (_undockCommand = !CanDispose ? new DelegateCommand(param => Undock(param)) : null);

        public DelegateCommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(param => EditAction(param as CustomerStatisticaGroupItemWrapper), param => CanEdit(param as CustomerStatisticaGroupItemWrapper)));

        public DelegateCommand ExportExcelCommand => _exportExcelCommand ?? 
            (_exportExcelCommand = new DelegateCommand(param => ExportExcel(), param => CanExportExcel()));

        /// <summary>
        /// The source is created on demand. After a cancel sets the field to null, the next read
        /// gives a fresh source whose token is not yet cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public ObservableCollection<CustomerStatisticaGroupItemWrapper> CustomerStatisticalGroups => _customerStatisticalGroups ?? (_customerStatisticalGroups = new ObservableCollection<CustomerStatisticaGroupItemWrapper>());

        public bool CanExportExcelPermission { get; set; }
        public bool CanExportCrystalPermission { get; set; }

        /// <summary>
        /// Replaces the permission defaults. Add, edit and view start as true, while both export
        /// flags start as false until set here.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission)
        {
            this.CanAddPermission = canAddPermission;
            this.CanEditPermission = canEditPermission;
            this.CanViewPermission = canViewPermission;
            this.CanExportExcelPermission = canExportExcelPermission;
            this.CanExportCrystalPermission = canExportCrystalPermission;
        }

        /// <summary>
        /// Adding is allowed for any parameter, including null; a null parameter adds a root group.
        /// </summary>
        public bool CanAdd(CustomerStatisticaGroupItemWrapper param) => this.CanAddPermission;

        public void Add(CustomerStatisticaGroupItemWrapper param)
        {

            // The new entity's father id comes from the selected wrapper. With no selection it is
            // null, which makes the new group a root.
            var window = new AddWindow(new CustomersStatisticalGroupAdd(editableListViewModel: null, new CustomersStatisticalGroupModel(new Database.CustomersStatisticalGroup() 
            {
                FatherCustomerStatisticalGroupId = param?.CustomersStatisticalGroupItem.Id,
            })), false);

            // The callback rebuilds only what the add can change: the selected parent's children,
            // or the whole root list when the new group is a root.
            WindowsManager.OpenWindow(window, "CustomersStatisticalGroups.CustomersStatisticalGroupAdd.Title.Text", () =>
            {
                if (param != null)
                    param.LoadCustomersStatisticalGroups();
                else
                    LoadCustomerStatisticaGroups();
            });
        }

        /// <summary>
        /// Edit is enabled whenever an item is given. EditAction then chooses between edit and
        /// read-only view from the permissions.
        /// </summary>
        public bool CanEdit(CustomerStatisticaGroupItemWrapper item)
        {
            if (item == null)
                return false;

            return true;
        }

        /// <summary>
        /// Edit permission takes precedence over view permission. With neither permission, nothing
        /// opens.
        /// </summary>
        public async Task EditAction(CustomerStatisticaGroupItemWrapper item)
        {
            if (this.CanEditPermission)
            {
                this.Edit(item);
                return;
            }

            if (this.CanViewPermission)
                this.View(item);
        }

        public void View(CustomerStatisticaGroupItemWrapper item)
        {
            // The read-only view reuses the edit control inside a ViewWindow and passes no refresh
            // callback.
            WindowsManager.OpenWindow(new ViewWindow(new CustomersStatisticalGroupEdit(editableListViewModel: null, item.CustomersStatisticalGroupItem.Id), false), "CustomersStatisticalGroups.CustomersStatisticalGroupEdit.Title.Text");
        }

        public void Edit(CustomerStatisticaGroupItemWrapper item)
        {
            var window = new EditWindow(new CustomersStatisticalGroupEdit(editableListViewModel: null, item.CustomersStatisticalGroupItem.Id), false);

            WindowsManager.OpenWindow(window, "CustomersStatisticalGroups.CustomersStatisticalGroupEdit.Title.Text", async () =>
            {
                // Reload re-reads the group without tracking. A null result means the row is gone
                // or flagged deleted, so the wrapper is dropped from its father's children, or
                // from the root list if it has no father.
                await item.Reload();
                if (item.CustomersStatisticalGroupItem == null)
                {
                    if (item.FatherCustomerStatisticaGroupItemWrapper != null)
                    {
                        item.FatherCustomerStatisticaGroupItemWrapper.CustomerStatisticalGroups.Remove(item);
                        return;
                    }

                    CustomerStatisticalGroups.Remove(item);
                }
                else
                    await _updateList(item);
                // A group that now has a father is removed from the root list. This covers a root
                // that was moved under another group; removing an absent item changes nothing.
                if (item.CustomersStatisticalGroupItem?.FatherCustomerStatisticalGroupId != null)
                    CustomerStatisticalGroups.Remove(item);
            });
        }

        public void Undock(object param)
        {
            // Undocking opens a new tree view control instance in a maximized child window sized
            // manually.
            var childWindow = ContentPresenterTemplate.BuildContentPresenterTemplate(new CustomersStatisticalGroupsTreeView());
            var window = new Child(childWindow)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.CustomersStatisticalGroups.Text");
        }

        public bool CanExportExcel()
        {
            return this.CanExportExcelPermission;
        }

        public async Task ExportExcel()
        {
        }

        public async Task LoadCustomerStatisticaGroups()
        {
            // A token other than None means an earlier load is still running. Its source is
            // cancelled and disposed, and clearing the field makes the getter create a new source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Clearing first means every call rebuilds the root list from scratch.
            CustomerStatisticalGroups.Clear();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = true; });

            // The delay yields after IsLoading is set, so the UI can show the loading state before
            // the queries start.
            await Task.Delay(100);               

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Roots are queried with a null father id. Each root's whole subtree is loaded
                // before the root is added, so roots appear one at a time, already populated.
                foreach (var customerStatisticalGroupItemWrapper in await _loadCustomerStatisticaGroups(null, _currentCancellationToken))
                {
                    await customerStatisticalGroupItemWrapper.LoadCustomersStatisticalGroups();

                    CustomerStatisticalGroups.Add(customerStatisticalGroupItemWrapper);
                }

                // Setting the token back to None marks the load as finished, so the next call
                // cancels nothing.
                _currentCancellationToken = CancellationToken.None;

                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; NotifyPropertyChanged(nameof(CustomerStatisticalGroups)); });
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation by a newer load, only clears the loading
                // flag. Roots already added stay in the list.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; });
            }
        }

        /// <summary>
        /// Returns the undeleted groups whose father id equals the one given; passing null selects
        /// groups with no father, which are the roots. Each call opens and disposes its own
        /// context, so the wrappers hold entities from a context that is already gone.
        /// </summary>
        public static async Task<List<CustomerStatisticaGroupItemWrapper>> _loadCustomerStatisticaGroups(int? fatherCustomerStatisticaGroupId, CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var _customerStatisticaGroups = await dbContext.CustomersStatisticalGroups
                    .Where(x => !x.IsDeleted && x.FatherCustomerStatisticalGroupId == fatherCustomerStatisticaGroupId).ToListAsync(_currentCancellationToken);

                return _customerStatisticaGroups.Select(x => new CustomerStatisticaGroupItemWrapper(x)).ToList();
            }
        }

        /// <summary>
        /// Moves an edited item to the place its current father id points to. It detaches the item
        /// from wherever it sat before and refreshes the new father's children.
        /// </summary>
        private async Task _updateList(CustomerStatisticaGroupItemWrapper item)
        {
            
            //find father
            var father = await _getFather(item);
            // A root that has now been given a father is taken out of the root list.
            if (CustomerStatisticalGroups.Any(x => x.CustomersStatisticalGroupItem.Id == item.CustomersStatisticalGroupItem.Id))
            {
                if (item.CustomersStatisticalGroupItem.FatherCustomerStatisticalGroupId != null)
                    this.CustomerStatisticalGroups.Remove(item);
            }         

            // With a father, the item leaves its old father's children. The new father is then
            // looked for among the roots, or depth-first inside each root's subtree, and that
            // father's children are reloaded so the item reappears there as a new wrapper.
            if (item.CustomersStatisticalGroupItem.FatherCustomerStatisticalGroupId != null)
            {
                if (item.FatherCustomerStatisticaGroupItemWrapper != null)
                    item.FatherCustomerStatisticaGroupItemWrapper.CustomerStatisticalGroups.Remove(item);

                foreach (var chQ in this.CustomerStatisticalGroups)
                {
                    // A matching root reloads its children directly. Otherwise, if this root has
                    // children, _getNewFather searches its descendants, and the first match ends
                    // the loop.
                    if (chQ.CustomersStatisticalGroupItem.Id == item.CustomersStatisticalGroupItem.FatherCustomerStatisticalGroupId)
                    {
                        await chQ.LoadCustomersStatisticalGroups();
                        break;
                    }
                    else if (chQ.CustomerStatisticalGroups.Any())
                    {
                        var newFather = await _getNewFather(chQ, (int)item.CustomersStatisticalGroupItem.FatherCustomerStatisticalGroupId);
                        if (newFather != null)
                        {
                            await newFather.LoadCustomersStatisticalGroups();
                            item.Reload();
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without a father the item becomes a root. It is added to the root list if absent
                // and detached from its old father's children.
                if (!this.CustomerStatisticalGroups.Contains(item))
                    this.CustomerStatisticalGroups.Add(item);

                if(item.FatherCustomerStatisticaGroupItemWrapper != null)
                    item.FatherCustomerStatisticaGroupItemWrapper.CustomerStatisticalGroups.Remove(item);
            }

            item.Reload();
        }

        /// <summary>
        /// Follows the father links up the tree and returns the topmost wrapper, which is the item
        /// itself when it has no father.
        /// </summary>
        private async Task<CustomerStatisticaGroupItemWrapper> _getFather
            (CustomerStatisticaGroupItemWrapper item)
        {
            if (item.FatherCustomerStatisticaGroupItemWrapper == null)
            {
                return item;
            }

            var father = await _getFather(item.FatherCustomerStatisticaGroupItemWrapper);
            return father;
        }

        /// <summary>
        /// Depth-first search under toSearch for the wrapper with the given id. Direct children are
        /// checked first, then each child's subtree in order; the first match is returned, or null
        /// if there is none.
        /// </summary>
        private async Task<CustomerStatisticaGroupItemWrapper> _getNewFather
            (CustomerStatisticaGroupItemWrapper toSearch, int idToFind)
        {
            // Children whose entity is null, such as one found deleted on reload, are skipped.
            CustomerStatisticaGroupItemWrapper father = toSearch.CustomerStatisticalGroups.Where(x => x.CustomersStatisticalGroupItem != null && x.CustomersStatisticalGroupItem.Id == idToFind).FirstOrDefault();

            if (father != null)
            {
                return father;
            }

            foreach (var node in toSearch.CustomerStatisticalGroups)
            {
                father = await _getNewFather(node, idToFind);

                if (father != null)
                    break;
            }

            return father;
        }

        private List<CustomersStatisticalGroupModel> _getPlainCustomersStatisticalGroupModels(ref int level, List<CustomersStatisticalGroupModel> fatherCustomersStatisticalGroupModels)
        {
            List<CustomersStatisticalGroupModel> plainCustomersStatisticalGroupModels = new List<CustomersStatisticalGroupModel>();
            level += 1;

            foreach (var father in fatherCustomersStatisticalGroupModels)
            {
                father.Level = level;
                plainCustomersStatisticalGroupModels.Add(father);

                List<CustomersStatisticalGroupModel> plainCharts = _getPlainCustomersStatisticalGroupModels(ref level, father.ChildrenCustomersStatisticalGroupModels.ToList());
                plainCustomersStatisticalGroupModels.AddRange(plainCharts);
            }

            level -= 1;
            return plainCustomersStatisticalGroupModels;
        }
    }

    /// <summary>
    /// Wraps one group entity as a tree node. It holds the node's children, a link to its father
    /// wrapper and its own loading state, so each node can reload its subtree on its own.
    /// </summary>
    public class CustomerStatisticaGroupItemWrapper : Database.Views.BaseViewItem
    {
        private CancellationTokenSource _cancellationTokenSource = null;
        private bool _isLoading;
        private ObservableCollection<CustomerStatisticaGroupItemWrapper> _customerStatisticaGroups;
        private Database.CustomersStatisticalGroup _customersStatisticalGroupItem;
        private CustomerStatisticaGroupItemWrapper _fatherCustomerStatisticaGroupItemWrapper;

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return this._cancellationTokenSource;
            }
            set => this._cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public ObservableCollection<CustomerStatisticaGroupItemWrapper> CustomerStatisticalGroups => _customerStatisticaGroups ?? (_customerStatisticaGroups = new ObservableCollection<CustomerStatisticaGroupItemWrapper>());

        /// <summary>
        /// The setter runs through the current thread's dispatcher before raising the change
        /// notification. After Reload, a null value means the group no longer exists.
        /// </summary>
        public Database.CustomersStatisticalGroup CustomersStatisticalGroupItem
        {
            get => _customersStatisticalGroupItem;
            set => System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => 
            { 
                _customersStatisticalGroupItem = value;
                this.NotifyPropertyChanged(nameof(this.CustomersStatisticalGroupItem));
            });
        }

        public CustomerStatisticaGroupItemWrapper FatherCustomerStatisticaGroupItemWrapper
        {
            get => _fatherCustomerStatisticaGroupItemWrapper;
            set => System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { _fatherCustomerStatisticaGroupItemWrapper = value; this.NotifyPropertyChanged(nameof(this.FatherCustomerStatisticaGroupItemWrapper)); });
        }

        public CustomerStatisticaGroupItemWrapper(Database.CustomersStatisticalGroup customersStatisticalGroupItem)
        { 
            this.CustomersStatisticalGroupItem = customersStatisticalGroupItem;
        }

        /// <summary>
        /// The lookup uses the current entity's id, and the result replaces the entity, so a null
        /// result also clears it.
        /// </summary>
        public async Task Reload()
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entity = await dbContext.CustomersStatisticalGroups
                    .Where(x => !x.IsDeleted && x.Id == this.CustomersStatisticalGroupItem.Id).AsNoTracking().FirstOrDefaultAsync();

                this.CustomersStatisticalGroupItem = entity;
            }
        }

        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Rebuilds this node's children and, recursively, all their descendants. It uses the same
        /// cancel-and-restart scheme as the root load.
        /// </summary>
        public async Task LoadCustomersStatisticalGroups()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            CustomerStatisticalGroups.Clear();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = true; });

            // Yields once after IsLoading is set.
            await Task.Delay(1);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // This node's id becomes the father id filter, so only its direct children are
                // returned.
                foreach (var customerStatisticalGroupItemWrapper in await CustomersStatisticalGroupsTreeViewViewModel._loadCustomerStatisticaGroups(this.CustomersStatisticalGroupItem.Id, _currentCancellationToken))
                {
                    // The father link is set before the child loads its own children, so every
                    // node can later reach its parent for removal or moves.
                    customerStatisticalGroupItemWrapper.FatherCustomerStatisticaGroupItemWrapper = this;
                    CustomerStatisticalGroups.Add(customerStatisticalGroupItemWrapper);

                    // Unlike the root load, each child is added before its subtree loads, so
                    // children appear immediately and fill in afterwards.
                    await customerStatisticalGroupItemWrapper.LoadCustomersStatisticalGroups();
                }

                _currentCancellationToken = CancellationToken.None;

                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; NotifyPropertyChanged("CostCenters"); });
            }
            catch (Exception ex)
            {
                // A failure stops loading the remaining children, and those already added stay in
                // place.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; });
            }
        }
    }
}
