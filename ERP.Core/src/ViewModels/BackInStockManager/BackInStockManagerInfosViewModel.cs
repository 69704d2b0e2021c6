/*
 * Loads the back-in-stock pallets whose ids are passed to the constructor and merges them into one
 * editable row per outbound product transaction. Each row's chosen deposit and transaction type
 * are then written back to every pallet of that transaction. The constructor starts LoadData
 * without awaiting it, and LoadData sets IsLoading through the main window dispatcher. A periodic
 * validation tick re-evaluates CanSave, which validates the rows and sets HasErrors. Save opens
 * its own database context, updates the matching pallets and closes the window with Result set to
 * true once at least one change is stored.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Humanizer;
using System.Data.Entity;

namespace ERP.Core.ViewModels.BackInStockManager;

public class BackInStockManagerInfosViewModel : BaseViewModel
{
    #region Properties

    /// <summary>
    /// Created on first access by the property; LoadData cancels, disposes and nulls it so that the
    /// next access builds a fresh source.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    private DelegateCommand _saveCommand;
    private bool _isLoading;
    private ObservableCollection<BackInStockItem> _backInStockItems;
    /// <summary>
    /// Set to true only by Save after at least one database change, just before the window closes,
    /// so code that opened the window can read it afterwards.
    /// </summary>
    public bool Result = false;
    private bool _hasErrors;

    public CancellationTokenSource CancellationTokenSource
    {
        get
        {
            if (_cancellationTokenSource == null) _cancellationTokenSource = new CancellationTokenSource();
            return _cancellationTokenSource;
        }
        set => _cancellationTokenSource = value;
    }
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

    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            NotifyPropertyChanged(nameof(IsLoading));
        }
    }

    public ObservableCollection<BackInStockItem> BackInStockItems
    {
        get
        {
            if (_backInStockItems == null) _backInStockItems = new ObservableCollection<BackInStockItem>();
            return _backInStockItems;
        }
    }

    public List<int> BackInStockIds { get; set; }

    /// <summary>
    /// Holds the token of a load in progress, and CancellationToken.None when no load is pending;
    /// LoadData compares against None to decide whether to cancel.
    /// </summary>
    private CancellationToken _currentCancellationToken = CancellationToken.None;

    #endregion
    #region Constructor
    public BackInStockManagerInfosViewModel(List<int> backInStockIds) : base(true)
    {
        BackInStockIds = backInStockIds;
        // Not awaited, so the constructor returns while the query runs; LoadData catches its own
        // exceptions.
        LoadData();
    }

    public override Task OnValidationTickElapsed()
    {
        // Makes the command ask CanSave again, so the Save button's enabled state follows the
        // rows' validation on every tick.
        SaveCommand.RaiseCanExecuteChanged();
        return base.OnValidationTickElapsed();
    }
    public async Task LoadData()
    {
        // A token other than None means an earlier load never reached its end. That happens on a
        // failed load too, because the catch block does not reset the token, so the old source is
        // cancelled and replaced here.
        if (_currentCancellationToken != CancellationToken.None)
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
        BackInStockItems.Clear();
        if (Application.Current.MainWindow != null)
        {
            // IsLoading is only set when a main window exists to dispatch through.
            Application.Current.MainWindow.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
        }

        await Task.Delay(200);
        // Captured after any old source was nulled, so this load gets a token from a new
        // CancellationTokenSource.
        _currentCancellationToken = CancellationTokenSource.Token;
        try
        {
            var items = await _loadData(_currentCancellationToken);
            foreach (var item in items)
            {
                BackInStockItems.Add(item);
            }
            // Resetting to None marks the load as finished, so the next LoadData does not cancel
            // anything.
            _currentCancellationToken = CancellationToken.None;
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(BackInStockItems));
                });
            }

        }
        catch (Exception)
        {
            // Cancellation or a query failure leaves BackInStockItems empty, because it was
            // cleared before the query, and only clears the loading flag.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }


        }
    }
    private async Task<List<BackInStockItem>> _loadData(CancellationToken _currentCancellationToken)
    {
        var items = await GetQueryResults(_currentCancellationToken);
        return items;
    }
    public async Task<List<BackInStockItem>> GetQueryResults(CancellationToken _currentCancellationToken)
    {
        // A new context is opened per call and disposed when the method returns.
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The holder is the first one set on the transaction, checked in the order customer,
        // supplier, machine, holder deposit, with an empty string if none is set. Machine and
        // holder deposit supply their Description as the name.
        var temp = await dbContext.BackInStockPallets.Where(x => BackInStockIds.Contains(x.Id)).Select(x => new
        {
            OutboundProductTransactionId = x.OutboundProductTransactionRow.ProductTransactionId,
            OutboundDocumentNumber = x.OutboundProductTransactionRow.ProductTransaction.DocumentNumber,
            OutboundDocumentDate = x.OutboundProductTransactionRow.ProductTransaction.DocumentDate,
            OutboundHolderCode = x.OutboundProductTransactionRow.ProductTransaction.CustomerId != null ? x.OutboundProductTransactionRow.ProductTransaction.Customer.Code : (x.OutboundProductTransactionRow.ProductTransaction.SupplierId != null ? x.OutboundProductTransactionRow.ProductTransaction.Supplier.Code : (x.OutboundProductTransactionRow.ProductTransaction.MachineId != null ? x.OutboundProductTransactionRow.ProductTransaction.Machine.Code : (x.OutboundProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.OutboundProductTransactionRow.ProductTransaction.HolderDeposit.Code : string.Empty))),
            OutboundHolderName = x.OutboundProductTransactionRow.ProductTransaction.CustomerId != null ? x.OutboundProductTransactionRow.ProductTransaction.Customer.Name1 : (x.OutboundProductTransactionRow.ProductTransaction.SupplierId != null ? x.OutboundProductTransactionRow.ProductTransaction.Supplier.Name1 : (x.OutboundProductTransactionRow.ProductTransaction.MachineId != null ? x.OutboundProductTransactionRow.ProductTransaction.Machine.Description : (x.OutboundProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.OutboundProductTransactionRow.ProductTransaction.HolderDeposit.Description : string.Empty))),
            OutboundInvoiceNumber = x.OutboundProductTransactionRow.ProductTransaction.InvoiceNumber,
            OutboundInvoiceDate = x.OutboundProductTransactionRow.ProductTransaction.InvoiceDate,
        }).ToListAsync(_currentCancellationToken);

        // Pallets sharing a transaction collapse into one item whose fields come from the group's
        // first pallet. For example, three pallets from transaction 7 and one from transaction 9
        // give two items.
        var grouped = temp.GroupBy(x => x.OutboundProductTransactionId).Select(x => new BackInStockItem(x.First().OutboundProductTransactionId, x.First().OutboundDocumentNumber, x.First().OutboundDocumentDate, x.First().OutboundHolderCode, x.First().OutboundHolderName, x.First().OutboundInvoiceNumber, x.First().OutboundInvoiceDate)).ToList();
        return grouped;
    }

    #endregion
    #region Validation

    public bool HasErrors
    {
        get => _hasErrors;
        set
        {
            _hasErrors = value;
            NotifyPropertyChanged(nameof(HasErrors));
        }
    }

    public bool CanSave()
    {
        var valid = true;
        // On an empty collection the result is true. Once one item fails, && skips Validate for
        // every later item.
        foreach (var item in BackInStockItems)
            valid = valid && item.Validate();
        HasErrors = !valid;
        return valid;
    }
    #endregion
    #region Save
    public async Task Save()
    {
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // Include loads the row and its transaction, so the in-memory filter below can read
        // ProductTransactionId for each pallet.
        var backInStockPallets = await dbContext.BackInStockPallets.Where(x => BackInStockIds.Contains(x.Id)).Include(x => x.OutboundProductTransactionRow.ProductTransaction).ToListAsync();
        foreach (var backInStockItem in BackInStockItems)
        {
            // Every pallet belonging to the item's transaction receives that item's DepositId and
            // TransactionTypeId.
            foreach (var backInStockPallet in backInStockPallets.Where(x => x.OutboundProductTransactionRow.ProductTransactionId == backInStockItem.OutboundProductTransactionId))
            {
                backInStockPallet.DepositId = backInStockItem.DepositId;
                backInStockPallet.TransactionTypeId = backInStockItem.TransactionTypeId;
            }
        }
        var result = await dbContext.SaveChangesAsync();
        // When nothing was saved, Result stays false and the window stays open.
        if (result >= 1)
        {
            Result = true;
            Window.Close();
        }
            
    }

    #endregion
}
