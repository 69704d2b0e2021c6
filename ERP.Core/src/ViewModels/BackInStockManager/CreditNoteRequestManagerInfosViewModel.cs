/*
 * Loads the credit note requests with the given ids into items, validates them, and writes each
 * item's LinkedProductId back with the current user as granter. The constructor stores the ids and
 * starts LoadData without awaiting it. LoadData runs GetQueryResults under a cancellation token,
 * so a new load cancels one still running. OnValidationTickElapsed makes SaveCommand re-check
 * CanSave, which validates every item up to the first failure and sets HasErrors. Save rereads the
 * same requests, copies values from the matching items, and sets Result and closes the window only
 * when rows were written.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Window = System.Windows.Window;
using System.Data.Entity;

namespace ERP.Core.ViewModels.BackInStockManager
{
    public class CreditNoteRequestManagerInfosViewModel : BaseViewModel
    {
        #region CancellationTokenSource
        /// <summary>
        /// The source is created lazily on first read; LoadData nulls the field after cancelling
        /// it, so the next read yields a fresh source.
        /// </summary>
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

        /// <summary>
        /// None means no load is pending. LoadData stores the live token here before querying and
        /// puts None back only after a successful load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        #endregion

        #region Save Command
        private DelegateCommand _saveCommand;

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand =
                        new DelegateCommand(param => Save(),
                            param => CanSave());
                }

                return _saveCommand;
            }
        }
        #endregion

        #region IsLoading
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
        #endregion

        #region CreditNoteRequestItems
        private ObservableCollection<CreditNoteRequestItem> _creditNoteRequestItems;
        public ObservableCollection<CreditNoteRequestItem> CreditNoteRequestItems
        {
            get
            {
                if (_creditNoteRequestItems == null)
                {
                    _creditNoteRequestItems = new ObservableCollection<CreditNoteRequestItem>();
                }

                return _creditNoteRequestItems;
            }
        }
        #endregion

        #region CreditNoteRequestIds
        public List<int> CreditNoteRequestIds { get; set; }
        #endregion

        #region Result
        /// <summary>
        /// This public field stays false unless Save writes at least one row, so code that reads it
        /// after the window closes can tell whether anything was saved.
        /// </summary>
        public bool Result;
        #endregion

        #region Constructors
        public CreditNoteRequestManagerInfosViewModel(List<int> creditNoteRequestIds) : base(true)
        {
            CreditNoteRequestIds = creditNoteRequestIds;

            #region Load

            // LoadData is not awaited, so the constructor returns while the query runs, and any
            // failure is handled inside LoadData.
            LoadData();

            #endregion
        }
        #endregion

        #region OnValidationTickElapsed

        public override Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region LoadData

        public async Task LoadData()
        {
            // A token other than None means an earlier load did not finish or failed, since only
            // success resets it. That source is cancelled, disposed and dropped, so the getter
            // creates a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            CreditNoteRequestItems.Clear();

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);
            // The token is taken only after the 200 ms delay, from the source recreated above if
            // an earlier one was cancelled.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Items go into the collection cleared above. The change notification for the
                // collection is raised afterwards through the main window's dispatcher, together
                // with clearing IsLoading.
                var results = await _loadData(_currentCancellationToken);
                foreach (var item in results)
                {
                    CreditNoteRequestItems.Add(item);
                }

                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("CreditNoteRequestItems");
                    });
                }
            }
            catch (Exception)
            {
                // Any failure, including cancellation by a newer LoadData, is swallowed here. Only
                // IsLoading is cleared, no items are added, and the token keeps its non-None
                // value.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        private async Task<List<CreditNoteRequestItem>> _loadData(CancellationToken _currentCancellationToken)
        {
            var results = await GetQueryResults(_currentCancellationToken);

            return results;
        }

        public async Task<List<CreditNoteRequestItem>> GetQueryResults(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Contains on the id list becomes an SQL IN filter. Rows are first projected to an
                // anonymous type, because LINQ to Entities cannot call the CreditNoteRequestItem
                // constructor, and the items are built in memory after ToListAsync.
                var query = from x in dbContext.CreditNoteRequests.Where(x =>
                                CreditNoteRequestIds.Contains(x.Id))
                            select new
                            {
                                Id = x.Id,
                                CustomerCode = x.Customer.Code,
                                CustomerName1 = x.Customer.Name1,
                                ReturnDocumentNumber = x.ReturnProductTransactionRow.ProductTransaction.DocumentNumber,
                                ReturnDocumentDate = x.ReturnProductTransactionRow.ProductTransaction.DocumentDate,
                                InvoiceMeasureUnitCode = x.InvoiceMeasureUnit.Code,
                                InvoiceQuantity = x.InvoiceQuantity,
                                InvoiceValuePerUnit = x.InvoiceValuePerUnit,
                                Conai = x.ConaiCodification.Description,
                                ConaiPriceDate = x.ConaiPriceDate,
                                LinkedProductId = x.LinkedProductId
                            };

                // Passing the token lets a newer LoadData abort this query, which then surfaces as
                // an exception caught in LoadData.
                var result = await query.ToListAsync(_currentCancellationToken);

                var final = result.Select(x => new CreditNoteRequestItem(
                    x.Id,
                    x.CustomerCode,
                    x.CustomerName1,
                    x.ReturnDocumentNumber,
                    x.ReturnDocumentDate,
                    x.InvoiceMeasureUnitCode,
                    x.InvoiceQuantity,
                    x.InvoiceValuePerUnit,
                    x.Conai,
                    x.ConaiPriceDate,
                    x.LinkedProductId
                    )).ToList();

                return final;
            }
        }

        #endregion

        #region HasErrors

        private bool _hasErrors;

        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                _hasErrors = value;
                NotifyPropertyChanged("HasErrors");
            }
        }

        #endregion

        #region CanSave
        public bool CanSave()
        {
            var valid = true;
            // With &&, Validate is no longer called once an item fails: if item A is invalid and
            // item B is valid, the result is false and B.Validate never runs. An empty collection
            // yields true and sets HasErrors to false.
            foreach (var item in CreditNoteRequestItems)
            {
                valid = valid && item.Validate();
            }
            HasErrors = !valid;
            return valid;
        }
        #endregion

        #region Save

        public async Task Save()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var creditNoteRequests = await dbContext.CreditNoteRequests.Where(x =>
                    CreditNoteRequestIds.Contains(x.Id)).ToListAsync();
                foreach (var creditNoteRequest in creditNoteRequests)
                {
                    // First throws if no loaded item has this Id, for example when loading failed
                    // and the collection is empty.
                    var creditNoteRequestItem = CreditNoteRequestItems.Where(x => x.Id == creditNoteRequest.Id).First();

                    creditNoteRequest.LinkedProductId = creditNoteRequestItem.LinkedProductId;
                    // Without a current session, the granting user is stored as 0.
                    creditNoteRequest.GrantingUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                }

                var res = await dbContext.SaveChangesAsync();

                // SaveChangesAsync returns the number of written entries. If it returns 0, Result
                // stays false and the window stays open.
                if (res > 0)
                {
                    Result = true;
                    Window.Close();
                }
            }
        }

        #endregion
    }
    
}
