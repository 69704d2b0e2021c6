/*
 * Runs purchase validation for several entities in one window, with one
 * PurchaseValidationSequenceViewModel per id. Each child is paired with its id in PurchaseItems.
 * InitializeViewModel fills that list while IsLoading is raised. It hands every child the _close
 * callback so the child can take itself out. Close stores the child's result in
 * ValidationResultItems, drops its wrapper and closes the window once none remain. ValidateAll
 * walks a snapshot of the items. For each one it validates the first rule that can be validated,
 * or else notifies the first rule that can be notified.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Threading;
using System.Linq.Expressions;

using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Domain.Helpers;
using ERP.Database;

using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Windows.Documents;
using System.Windows;
using ERP.Core.UserControls.Quotes;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels.PurchaseValidationRules
{
    public class MultiplePurchaseValidationSequenceViewModel<Type> : BaseViewModel where Type : BaseEntity
    {
        #region Private

        /// <summary>
        /// Token of a load in progress; None means no load is running, and InitializeViewModel
        /// checks this to decide whether an earlier load must be cancelled.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;

        private CancellationTokenSource _cancellationTokenSource;
        #endregion

        #region Public

        /// <summary>
        /// Created on first read; after a cancel the field is cleared so the next read makes a
        /// fresh source, since a cancelled source cannot be reused.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if(_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; NotifyPropertyChanged(nameof(IsLoading)); }
        }

        ObservableCollection<PurchaseItemWrapper<Type>> _purchaseItems;
        public ObservableCollection<PurchaseItemWrapper<Type>> PurchaseItems
        {
            get
            {
                if(_purchaseItems == null)
                {
                    _purchaseItems = new ObservableCollection<PurchaseItemWrapper<Type>>();
                }
                return _purchaseItems;
            }
        }

        private DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand
        {
            get
            {
                if (this._closeCommand == null)
                {
                    // The command parameter is expected to be the PurchaseItemWrapper of the row
                    // being closed; closing is always allowed.
                    this._closeCommand = new DelegateCommand(param => this.Close(param as PurchaseItemWrapper<Type>), param => this.CanClose(param as PurchaseItemWrapper<Type>));
                }

                return this._closeCommand;
            }
        }

        private DelegateCommand _validateAllCommand;
        public DelegateCommand ValidateAllCommand
        {
            get
            {
                if (this._validateAllCommand == null)
                {
                    this._validateAllCommand = new DelegateCommand(param => this.ValidateAll(), param => this.CanValidateAll());
                }

                return this._validateAllCommand;
            }
        }

        List<ValidationResultItem> _validationResultItems;
        public List<ValidationResultItem> ValidationResultItems
        {
            get
            {
                if(_validationResultItems == null)
                {
                    _validationResultItems = new List<ValidationResultItem>();
                }
                return _validationResultItems;
            }
        }

        #endregion

        /// <summary>
        /// The load is started but not awaited, so clearing the list and raising IsLoading happen
        /// during construction and the rest runs after the delay.
        /// </summary>
        public MultiplePurchaseValidationSequenceViewModel(List<int> entityIds) : base(true)
        {
            InitializeViewModel(entityIds);
        }

        public async Task InitializeViewModel(List<int> entityIds)
        {
            // A token other than None means an earlier load had not reached its end; its source is
            // cancelled and disposed, and the field cleared so the getter builds a new one.
            if(_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();

                _cancellationTokenSource = null;
            }
            
            PurchaseItems.Clear();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // Yields for 200 ms after IsLoading is raised, before the child view models are built.
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                foreach(var id in entityIds)
                {
                    var viewModel = new PurchaseValidationSequenceViewModel<Type>(id, _close);
                    PurchaseItems.Add(new PurchaseItemWrapper<Type>
                    {
                        EntityId = id,
                        PurchaseValidationSequenceViewModel = viewModel
                    });
                }

                // Back to None once every item is added, so a later call does not cancel a source
                // whose load has finished.
                _currentCancellationToken = CancellationToken.None;

                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(PurchaseItems));
                });
            }
            catch (Exception)
            {
                // Any exception while building the children ends loading and is otherwise
                // swallowed; wrappers added before the failure remain in PurchaseItems.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Finds the wrapper by reference to the child; First throws InvalidOperationException if
        /// that child was already removed.
        /// </summary>
        private void _close(PurchaseValidationSequenceViewModel<Type> item)
        {
            Close(PurchaseItems.Where(x => x.PurchaseValidationSequenceViewModel == item).First());
        }

        private bool CanClose(PurchaseItemWrapper<Type> purchaseItemWrapper)
        {
            return true;
        }

        private void Close(PurchaseItemWrapper<Type> purchaseItemWrapper)
        {
            // The child's result is kept before its wrapper is removed; removing the last wrapper
            // closes the window.
            ValidationResultItems.Add(purchaseItemWrapper.PurchaseValidationSequenceViewModel.ValidationResultItem);
            PurchaseItems.Remove(purchaseItemWrapper);

            if (!PurchaseItems.Any())
            {
                Window.Close();
            }
        }

        private bool CanValidateAll()
        {
            return true;
        }
        
        private async void ValidateAll()
        {
            // IsLoading is true during both loading and a running ValidateAll, so this also stops
            // a second validation pass from starting.
            if (IsLoading)
            {
                return;
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // Iterating a copy keeps the loop valid if PurchaseItems changes during the awaits,
            // for example through the _close callback.
            foreach (var purchaseItemWrapper in PurchaseItems.ToList())
            {
                // Each item gets at most one action: the first rule that can be validated; the
                // continue skips notification in that case. Items with neither a validatable nor a
                // notifiable rule are left as they are.
                bool canValidate = purchaseItemWrapper.PurchaseValidationSequenceViewModel.PurchaseValidationRules.Any(x => purchaseItemWrapper.PurchaseValidationSequenceViewModel.CanValidate(x));

                if (canValidate)
                {
                    var toValidate = purchaseItemWrapper.PurchaseValidationSequenceViewModel.PurchaseValidationRules.FirstOrDefault(x => purchaseItemWrapper.PurchaseValidationSequenceViewModel.CanValidate(x));
                    if (toValidate != null)
                    {
                        await purchaseItemWrapper.PurchaseValidationSequenceViewModel.Validate(toValidate);
                        continue;
                    }
                }

                bool canNotify = purchaseItemWrapper.PurchaseValidationSequenceViewModel.PurchaseValidationRules.Any(x => purchaseItemWrapper.PurchaseValidationSequenceViewModel.CanNotify(x));

                if (canNotify)
                {
                    var toNotify = purchaseItemWrapper.PurchaseValidationSequenceViewModel.PurchaseValidationRules.FirstOrDefault(x => purchaseItemWrapper.PurchaseValidationSequenceViewModel.CanNotify(x));
                    if (toNotify != null)
                    {
                        await purchaseItemWrapper.PurchaseValidationSequenceViewModel.Notify(toNotify);
                    }
                }
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
            });
        }
    }


    /// <summary>
    /// Pairs an entity id with the validation sequence view model built for it.
    /// </summary>
    public class PurchaseItemWrapper<Type> where Type : BaseEntity
    {
        public int EntityId { get; set; }
        public PurchaseValidationSequenceViewModel<Type> PurchaseValidationSequenceViewModel { get; set; }
    }
}
