/*
 * Lets the user pick one closing code, applies it to every purchase request being rejected, saves
 * those codes and then runs a rejection callback. The constructor starts an asynchronous load of
 * the requests by id into RejectedPurchaseRequestItem. The PurchaseRequestClosingCodeId setter
 * writes the chosen code onto each loaded entity. Save persists the codes through the shared
 * DbContext, invokes the callback and closes the window. The validation tick re-evaluates CanSave,
 * which allows saving only when every loaded request carries a non-zero code.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestSetRejectionReasonViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the Id of each view row is used; the requests themselves are reloaded from the
        /// database.
        /// </summary>
        public PurchaseRequestSetRejectionReasonViewModel(List<Database.Views.PurchaseRequestItem> rejectedItems, bool isConsume, Action performRejection)
            : base(true)
        {
            // _isConsume is assigned before anything can read
            // PurchaseRequestClosingCodesComboItems, because that lazy getter filters codes by it
            // and caches the result on first access.
            _isConsume = isConsume;

            _performRejection = performRejection;

            // The load is started but not awaited, so the constructor returns before the requests
            // arrive. The collection is created synchronously before the method's first await, so
            // the closing code setter never finds it null.
            _createItems(rejectedItems.Select(x => x.Id).ToList());
        }

        #region Commands

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(param => Save(), param => CanSave());
                }
                return _saveCommand;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// None means no load is in progress. _createItems sets this to the current source's token
        /// while loading and resets it to None once the items are added.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isConsume = false;
        private bool _hasSaved = false;
        /// <summary>
        /// Invoked by Save only after SaveChanges succeeds, so the rejection runs after the reasons
        /// are stored.
        /// </summary>
        private Action _performRejection;

        #endregion

        #region Public Properties

        private ObservableCollection<PurchaseRequest> _rejectedPurchaseRequestItem;
        public ObservableCollection<PurchaseRequest> RejectedPurchaseRequestItem
        {
            get
            {
                return _rejectedPurchaseRequestItem;
            }
            set
            {
                _rejectedPurchaseRequestItem = value;
                NotifyPropertyChanged("RejectedPurchaseRequestItem");
            }
        }

        private int? _purchaseRequestClosingCodeId;
        public int? PurchaseRequestClosingCodeId
        {
            get
            {
                return _purchaseRequestClosingCodeId;
            }
            set
            {
                _purchaseRequestClosingCodeId = value;

                // Only requests already in the collection receive the code. A code chosen before
                // the load finishes is kept in the field but is not copied onto requests that
                // arrive later.
                foreach (PurchaseRequest rejectedPurchaseRequestItem in RejectedPurchaseRequestItem)
                {
                    rejectedPurchaseRequestItem.PurchaseRequestClosingCodeId = _purchaseRequestClosingCodeId;
                }

                // The change is raised for the collection because this setter changes the items'
                // codes rather than the collection reference.
                NotifyPropertyChanged("RejectedPurchaseRequestItem");
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // The source is created lazily, so after _createItems disposes and nulls it, the
                // next access yields a fresh one.
                if (_cancellationTokenSource == null)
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

        private bool _isLoading = false;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;

                NotifyPropertyChanged("IsLoading");
            }
        }

        private Dictionary<int, string> _purchaseRequestClosingCodesComboItems;

        public Dictionary<int, string> PurchaseRequestClosingCodesComboItems
        {
            get
            {
                if (_purchaseRequestClosingCodesComboItems == null)
                {
                    using (PurchaseRequestClosingCodeModel purchaseRequestClosingCodeModel = new PurchaseRequestClosingCodeModel())
                    {
                        // Only non-deleted codes whose Type matches the request kind are offered:
                        // Consume when _isConsume is true, otherwise BuyBasicInput. A null Code
                        // becomes an empty string, and the dictionary is cached, so the database
                        // is queried once per view model.
                        _purchaseRequestClosingCodesComboItems = purchaseRequestClosingCodeModel.GetEntities(x => !x.IsDeleted && x.Type == (_isConsume ? PurchaseRequestType.Consume : PurchaseRequestType.BuyBasicInput)).Select(x => new { x.Id, x.Code }).ToDictionary(x => x.Id, x => x.Code ?? "");
                    }
                }

                return _purchaseRequestClosingCodesComboItems;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Fired every second when a validation check is completed.
        /// </summary>
        /// <returns>Task.</returns>
        public override Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the rejected purchase requests into the rejected items collection
        /// </summary>
        /// <param name="rejectedItems">The rejected purchase request identifiers</param>
        /// <returns>A task representing an asynchronous operation</returns>
        private async Task _createItems(List<int> rejectedItems)
        {
            // A non-None token means an earlier call has passed its delay and has not finished.
            // That call's source is cancelled, disposed and cleared so this call gets a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            // Clearing rather than replacing keeps the same collection instance that the view
            // already holds.
            if (RejectedPurchaseRequestItem != null)
            {
                RejectedPurchaseRequestItem.Clear();
            }
            else
            {
                RejectedPurchaseRequestItem = new ObservableCollection<PurchaseRequest>();
            }

            // IsLoading is set through the main window's dispatcher so its notification is raised
            // on the UI thread; with no main window the flag is left unchanged.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            //Aguarda 200 ms antes de passar ao carregamento dos itens
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Only the query runs on a worker thread, and items are added after the await,
                // outside the delegate. The entities come from DbContext, the same context Save
                // later calls SaveChanges on, so codes written onto them are what gets persisted.
                // Deleted requests and ids with no match are dropped, so the collection can hold
                // fewer items than ids passed in.
                List<PurchaseRequest> localResult = await Task.Run(() =>
                {
                    return DbContext.PurchaseRequests.Include(x => x.Product.ProductGroup).Where(x => !x.IsDeleted && rejectedItems.Contains(x.Id)).ToList();
                });

                foreach (PurchaseRequest item in localResult)
                {
                    RejectedPurchaseRequestItem.Add(item);
                }

                // The token is reset only on success. After an exception it stays set, so a later
                // call cancels that source first.
                _currentCancellationToken = CancellationToken.None;

                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("RejectedPurchaseRequestItem");
                        // CanSave is re-evaluated immediately instead of waiting for the next
                        // validation tick.
                        SaveCommand.RaiseCanExecuteChanged();
                    });
                }

            }
            catch (Exception)
            {
                // Any exception from the query ends here: the collection stays empty and only the
                // loading flag is cleared.
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        #endregion

        #region Commands Methods

        #region CanSave

        /// <summary>
        /// Determines whether every rejected purchase request has a closing code
        /// </summary>
        /// <returns>A value indicating whether this instance can save</returns>
        private bool CanSave()
        {
            if (RejectedPurchaseRequestItem != null)
            {
                // Null and 0 both count as a missing code. All returns true on an empty
                // collection, so this is true before the load completes or when no ids matched.
                return RejectedPurchaseRequestItem.All(x => x.PurchaseRequestClosingCodeId != 0 && x.PurchaseRequestClosingCodeId != null);
            }

            // Reached only before the constructor has created the collection.
            return false;
        }

        /// <summary>
        /// Saves the rejection reasons and performs the rejection
        /// </summary>
        private void Save()
        {
            // A result of -1 counts as failure: an error notification is shown, the callback does
            // not run and the window stays open.
            if (DbContext.SaveChanges() == -1)
            {
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, string.Empty);
                return;
            }
            else
            {
                if (_performRejection != null)
                {
                    // The callback runs before the success notification and before the window
                    // closes.
                    _performRejection.Invoke();
                }

                Domain.Components.NotificationAlert.NotificationAlertManager.Send("", Resources.Default_Messages_SaveSuccess_Snackbar, Notification.Wpf.NotificationType.Success, string.Empty);
                Window.Close();
            }
        }

        #endregion

        #endregion
    }
}
