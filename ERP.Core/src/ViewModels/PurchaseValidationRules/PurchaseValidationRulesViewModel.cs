/*
 * Drives the purchase validation rule tree. It loads the top-level rules on construction, each of
 * which loads its own children through PurchaseValidationRuleItemWrapper, and it exposes commands
 * to add, edit and undock. The static _loadPurchaseValidationRules is the single query both levels
 * use, returning wrapped rows for a given father id. Add and Edit open windows through
 * WindowsManager and pass callbacks that reload or prune the affected part of the tree. Permission
 * flags decide whether Add is enabled and whether editing opens the editor or the View path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using ERP.Core.UserControls.PurchaseValidationRules;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.PurchaseValidationRules
{
    public class PurchaseValidationRulesViewModel : BaseViewModel
    {
        private DelegateCommand _addCommand;
        private DelegateCommand _undockCommand;
        private DelegateCommand _editCommand;

        /// <summary>
        /// All four default to true, so every action is allowed until SetPermissions is called.
        /// </summary>
        public bool CanAddPermission { get; set; } = true;
        public bool CanEditPermission { get; set; } = true;
        public bool CanExportExcelPermission { get; set; } = true;
        public bool CanExportCrystalPermission { get; set; } = true;

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // The parameter is cast with as, so a parameter that is not a wrapper reaches
                    // Add and CanAdd as null, which Add treats as a new top-level rule.
                    _addCommand = new DelegateCommand(param => Add(param as PurchaseValidationRuleItemWrapper),
                        param => CanAdd(param as PurchaseValidationRuleItemWrapper));
                }

                return _addCommand;
            }
        }

        public DelegateCommand UndockCommand
        {
            get
            {
                // Built only while CanDispose is false; otherwise no command is created and the
                // getter returns null.
                if (_undockCommand == null && !CanDispose)
                {
                    _undockCommand = new DelegateCommand(param => Undock(param));
                }

                return _undockCommand;
            }
        }

        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    // CanEdit checks only that a wrapper was given. The edit permission is applied
                    // later, in EditAction, which chooses between Edit and View.
                    _editCommand = new DelegateCommand(param => EditAction(param as PurchaseValidationRuleItemWrapper),
                        param => CanEdit(param as PurchaseValidationRuleItemWrapper));
                }

                return _editCommand;
            }
        }

        private CancellationTokenSource _cancellationTokenSource;

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }


        private ObservableCollection<PurchaseValidationRuleItemWrapper> _purchaseValidationRules;

        public ObservableCollection<PurchaseValidationRuleItemWrapper> PurchaseValidationRules
        {
            get
            {
                if (_purchaseValidationRules == null)
                {
                    _purchaseValidationRules = new ObservableCollection<PurchaseValidationRuleItemWrapper>();
                }

                return _purchaseValidationRules;
            }
        }

        /// <summary>
        /// CancellationToken.None marks that no root load is running. LoadPurchaseValidationRules
        /// sets this to the live token and back to None on success.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public PurchaseValidationRulesViewModel() : base(true)
        {
            // Not awaited, so construction returns after the synchronous start of the load
            // (clearing the list and setting IsLoading) while the query continues asynchronously.
            LoadPurchaseValidationRules();
        }

        /// <summary>
        /// The parameters come edit first and add second, which differs from the order of the
        /// properties, so positional callers must follow this order.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canExportExcelPermission, bool canExportCrystalPermission)
        {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
        }

        /// <summary>
        /// The target node is ignored, so adding is allowed at any level whenever CanAddPermission
        /// is true.
        /// </summary>
        public bool CanAdd(PurchaseValidationRuleItemWrapper param)
        {
            return CanAddPermission;
        }

        public void Add(PurchaseValidationRuleItemWrapper param)
        {
            // With a target node, the new rule gets that node's Id as its father and becomes a
            // child; with null, it stays top-level.
            PurchaseValidationRule purchaseValidationRule = new PurchaseValidationRule();
            if (param != null)
            {
                purchaseValidationRule.FatherPurchaseValidationRuleId = param.PurchaseValidationRuleItem.Id;
            }
            WindowsManager.OpenWindow(new AddWindow(new PurchaseValidationRuleAdd(new PurchaseValidationRuleModel(purchaseValidationRule))),
                "PurchaseValidationRules.PurchaseValidationRuleAdd.Title.Label",
                () =>
                {
                    // Reloads only the branch the rule was added to: the target node's children,
                    // or the whole root list for a top-level rule. Neither reload is awaited.
                    if (param != null)
                    {
                        param.LoadPurchaseValidationRules();
                    }
                    else
                    {
                        LoadPurchaseValidationRules();
                    }
                }
            );
        }

        public virtual bool CanEdit(PurchaseValidationRuleItemWrapper viewItem)
        {
            if (viewItem == null)
            {
                return false;
            }

            return true;
        }

        public async Task EditAction(PurchaseValidationRuleItemWrapper viewItem)
        {
            if (CanEditPermission)
            {
                Edit(viewItem);
            }
            else
            {
                View(viewItem);
            }
        }

        public void View(PurchaseValidationRuleItemWrapper viewItem)
        {
        }
        
        /// <summary>
        /// viewItem must be non-null and hold a loaded PurchaseValidationRuleItem, because its Id
        /// is read to open the editor; EditCommand ensures the first through CanEdit.
        /// </summary>
        public void Edit(PurchaseValidationRuleItemWrapper viewItem)
        {
            WindowsManager.OpenWindow(new EditWindow(new PurchaseValidationRuleEdit(viewItem.PurchaseValidationRuleItem.Id)),
                "PurchaseValidationRules.PurchaseValidationRuleEdit.Title.Label",
                async () =>
                {
                    // A null item after Reload means the row no longer appears in the view. The
                    // node is then removed from whichever list holds it: its father's children, or
                    // the root list when it has no father.
                    await viewItem.Reload();
                    if (viewItem.PurchaseValidationRuleItem == null)
                    {
                        if (viewItem.FatherPurchaseValidationRuleItemWrapper != null)
                        {
                            viewItem.FatherPurchaseValidationRuleItemWrapper.PurchaseValidationRules.Remove(viewItem);
                        }
                        else
                        {
                            this.PurchaseValidationRules.Remove(viewItem);
                        }
                    }
                }
            );
        }

        public void Undock(object param)
        {
            // Opens a separate, maximized window hosting a new PurchaseValidationRules control.
            // SizeToContent.Manual keeps its size from being taken from the content.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ERP.Core.UserControls.PurchaseValidationRules.PurchaseValidationRules())){WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual}, "Views.MainWindow.Menu.Items.(PurchaseValidationRules.Text");
        }

        public async Task LoadPurchaseValidationRules()
        {
            // Cancels a root load still in flight and drops its source, so the getter creates a
            // fresh one for this call.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            this.PurchaseValidationRules.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // Passing null as the father id asks for the top-level rules.
                List<PurchaseValidationRuleItemWrapper> purchaseValidationRules = await _loadPurchaseValidationRules(null, _currentCancellationToken);
                foreach (PurchaseValidationRuleItemWrapper productionOrderRowGhostManagement in purchaseValidationRules)
                {
                    // Unlike a node's own loading, each root rule's whole subtree is loaded before
                    // the rule is added. A root rule with two leaf children therefore appears only
                    // after three more 200 ms pauses beyond the root list's own.
                    await productionOrderRowGhostManagement.LoadPurchaseValidationRules();
                    this.PurchaseValidationRules.Add(productionOrderRowGhostManagement);
                }

                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged("PurchaseValidationRules");
                });
            }
            catch (Exception)
            {
                // Failure or cancellation only clears IsLoading. Rules added before the failure
                // stay in the list, and the token stays set, so the next call cancels the old
                // source.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Opens its own ViewsDbContext per call, so the recursive loads of many nodes each use a
        /// separate context that is disposed after the query. An empty result gives an empty list,
        /// and the callers' loops then add nothing.
        /// </summary>
        public static async Task<List<PurchaseValidationRuleItemWrapper>> _loadPurchaseValidationRules(int? fatherPurchaseValidationRuleId, CancellationToken _currentCancellationToken)
        {
            using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // Cancelling the token makes ToListAsync throw, which both callers catch. Unlike
                // Reload, this query does not use AsNoTracking.
                List<PurchaseValidationRuleItem> purchaseValidationRuleItems = await dbContext.PurchaseValidationRulesEditableList.Where(x => x.FatherPurchaseValidationRuleId == fatherPurchaseValidationRuleId).ToListAsync(_currentCancellationToken);

                return purchaseValidationRuleItems.Select(x => new PurchaseValidationRuleItemWrapper(x)).ToList();
            }
        }
    }
}
