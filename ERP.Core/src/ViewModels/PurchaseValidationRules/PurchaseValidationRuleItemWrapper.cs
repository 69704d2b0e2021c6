/*
 * Wraps one purchase validation rule as a node of a tree and fills its children from the database
 * on demand. Setting IsOpen to true starts LoadPurchaseValidationRules. That method queries the
 * rules whose father is this node's Id through
 * PurchaseValidationRulesViewModel._loadPurchaseValidationRules, links each result back through
 * FatherPurchaseValidationRuleItemWrapper, and then loads that child's subtree in turn. A load in
 * progress is tracked by _currentCancellationToken and is cancelled through
 * CancellationTokenSource when another load of the same node starts. Reload fetches the wrapped
 * row again, so an editor can detect that it no longer exists.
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
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.PurchaseValidationRules
{
    public class PurchaseValidationRuleItemWrapper : BaseViewItem
    {
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily, so after LoadPurchaseValidationRules disposes the source and nulls the
        /// backing field, the next read yields a fresh, uncancelled source.
        /// </summary>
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

        private bool _isOpen;
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                _isOpen = value;
                // Only opening triggers a load, and each opening clears and refetches the
                // children; closing keeps them. The load is not awaited, so its synchronous start
                // (cancel, clear, set IsLoading) runs before IsOpen is announced.
                if (_isOpen)
                {
                    LoadPurchaseValidationRules();
                }
                NotifyPropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// The ids are checked in a fixed order and the first one for which IsNullOrZero is false
        /// wins: 1 user, 2 role, 3 product category, 4 product group, 5 cost center, and 0 when
        /// none is set. For example, a rule with RoleId 7 and CostCenterId 3 yields 2.
        /// </summary>
        public int BranchType
        {
            get
            {
                if (!PurchaseValidationRuleItem.UserId.IsNullOrZero())
                {
                    return 1;
                }
                
                if (!PurchaseValidationRuleItem.RoleId.IsNullOrZero())
                {
                    return 2;
                }
                
                if (!PurchaseValidationRuleItem.ProductCategoryId.IsNullOrZero())
                {
                    return 3;
                }
                
                if (!PurchaseValidationRuleItem.ProductGroupId.IsNullOrZero())
                {
                    return 4;
                }
                
                if (!PurchaseValidationRuleItem.CostCenterId.IsNullOrZero())
                {
                    return 5;
                }
                
                return 0;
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

        private PurchaseValidationRuleItem _purchaseValidationRuleItem;
        public PurchaseValidationRuleItem PurchaseValidationRuleItem
        {
            get => _purchaseValidationRuleItem;
            set
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so this
                // Invoke runs the assignment and the notification on that thread before returning.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _purchaseValidationRuleItem = value;
                    NotifyPropertyChanged("PurchaseValidationRuleItem");
                });
            }
        }

        private PurchaseValidationRuleItemWrapper _fatherPurchaseValidationRuleItem;
        public PurchaseValidationRuleItemWrapper FatherPurchaseValidationRuleItemWrapper
        {
            get => _fatherPurchaseValidationRuleItem;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _fatherPurchaseValidationRuleItem = value;
                    NotifyPropertyChanged("FatherPurchaseValidationRuleItemWrapper");
                });
            }
        }

        /// <summary>
        /// CancellationToken.None means no load of this node is in flight; any other value is the
        /// token of the running load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public PurchaseValidationRuleItemWrapper(PurchaseValidationRuleItem purchaseValidationRuleItem)
        {
            this.PurchaseValidationRuleItem = purchaseValidationRuleItem;
        }

        public async Task Reload()
        {
            // Reads PurchaseValidationRuleItem.Id, so the item must be non-null on entry. If the
            // row is gone from the view, FirstOrDefaultAsync sets the item to null, and the edit
            // callback in PurchaseValidationRulesViewModel uses that null to drop this node.
            using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                PurchaseValidationRuleItem = await dbContext
                    .PurchaseValidationRulesEditableList
                    .AsNoTracking()
                    .Where(x => x.Id == this.PurchaseValidationRuleItem.Id)
                    .FirstOrDefaultAsync();
            }
        }

        public async Task LoadPurchaseValidationRules()
        {
            // Cancels a running load and disposes its source; nulling the field makes the getter
            // create a new source for this call.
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

            // Every node pauses here, and subtrees load one node after another. A rule with three
            // children and no grandchildren therefore takes at least four pauses, 800 ms.
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // Only this query observes the token. Each child's load uses that child's own
                // source, so cancelling here does not stop loads already started below.
                List<PurchaseValidationRuleItemWrapper> purchaseValidationRules =  await PurchaseValidationRulesViewModel._loadPurchaseValidationRules(this.PurchaseValidationRuleItem.Id, _currentCancellationToken);
                foreach (PurchaseValidationRuleItemWrapper purchaseValidationRuleItemWrapper in purchaseValidationRules)
                {
                    purchaseValidationRuleItemWrapper.FatherPurchaseValidationRuleItemWrapper = this;
                    this.PurchaseValidationRules.Add(purchaseValidationRuleItemWrapper);
                    // Each child is added before its own subtree is fetched, so it shows with an
                    // empty list that fills as the recursion proceeds.
                    await purchaseValidationRuleItemWrapper.LoadPurchaseValidationRules();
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
                // Any failure, including the exception from a cancelled query, only ends loading.
                // The token is not reset here, so the next call still cancels and replaces the
                // source.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }
    }
}
