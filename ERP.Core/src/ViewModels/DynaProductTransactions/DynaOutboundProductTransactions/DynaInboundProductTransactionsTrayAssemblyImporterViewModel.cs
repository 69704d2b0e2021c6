/*
 * Loads documents from the Dyna API that can be imported for the current transaction type, drops
 * those already stored locally, and shows each remaining one as a wrapper in an observable list.
 * LoadInbounds calls _loadInbounds, which builds request filters from TrayAssemblyHelper and the
 * transaction type, checks each result against the ProductTransactions table and fills in the
 * supplier name. Import, Delete and Open act on one wrapper and skip it while it is busy or in the
 * wrong import state. PopulatePurchaseOrderRows collects the imported rows that have no purchase
 * order row and opens a picker window for them. A pending load is cancelled whenever LoadInbounds
 * is called again, through the shared cancellation source and token fields.
 */
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// The transaction type drives both the API filters and the duplicate check, but setting
    /// TransactionTypeModel does not reload, so the list keeps the rows built for the previous type
    /// until LoadInbounds runs again.
    /// </summary>
    internal class DynaInboundProductTransactionsTrayAssemblyImporterViewModel : BaseViewModel
    {
        private DelegateCommand _importCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _openCommand;
        private DelegateCommand _populatePurchaseOrderRowsCommand;
        /// <summary>
        /// Equals CancellationToken.None when no load is pending; LoadInbounds compares against it
        /// to decide whether an earlier source must be cancelled first.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private DynaInboundProductTransactionsEditableListViewModel _dynaInboundProductTransactionsEditableListViewModel;
        private ObservableCollection<ProductTransactionObjectModelWrapper> _parsedProductTransactionObjectModels;
        private DynaTransactionTypeModel _transactionTypeModel;

        public DelegateCommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                {
                    // A parameter that is not a wrapper becomes null through the as cast, and
                    // Import then returns without doing anything.
                    _importCommand = new DelegateCommand((param) =>
                    {
                        Import(param as ProductTransactionObjectModelWrapper);
                    });
                }

                return _importCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand((param) =>
                    {
                        Delete(param as ProductTransactionObjectModelWrapper);
                    });
                }

                return _deleteCommand;
            }
        }

        public DelegateCommand OpenCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new DelegateCommand((param) =>
                    {
                        Open(param as ProductTransactionObjectModelWrapper);
                    });
                }

                return _openCommand;
            }
        }

        public DelegateCommand PopulatePurchaseOrderRowsCommand
        {
            get
            {
                if (_populatePurchaseOrderRowsCommand == null)
                {
                    // The can-execute check queries the database through
                    // CanPopulatePurchaseOrderRows and is re-evaluated on every validation tick.
                    _populatePurchaseOrderRowsCommand = new DelegateCommand((param) =>
                    {
                        PopulatePurchaseOrderRows();
                    }, (param) =>
                    {
                        return CanPopulatePurchaseOrderRows();
                    });
                }

                return _populatePurchaseOrderRowsCommand;
            }
        }

        /// <summary>
        /// Gets or sets the cancellation token source. Use when setting the loading method to async to cancel it's execution.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Created on demand; LoadInbounds disposes the old source and nulls this field, so
                // the next read yields a fresh, uncancelled source.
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

        /// <summary>
        /// Gets or sets a value indicating whether the wrapper is currently loading.
        /// </summary>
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

        /// <summary>
        /// Gets the parsed product transaction object models.
        /// </summary>
        public ObservableCollection<ProductTransactionObjectModelWrapper> ParsedProductTransactionObjectModels
        {
            get
            {
                if (_parsedProductTransactionObjectModels == null)
                {
                    _parsedProductTransactionObjectModels = new ObservableCollection<ProductTransactionObjectModelWrapper>();
                }

                return _parsedProductTransactionObjectModels;
            }
        }

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    _transactionTypeModel = new DynaTransactionTypeModel();
                }

                return _transactionTypeModel;
            }

            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public bool IsPopulatePurchaseOrderRowsAllowed
        {
            get
            {
                // All three conditions must hold. A null action type reads as 0 through
                // GetValueOrDefault and fails the first test.
                if (TransactionTypeModel.Entity.TrayAssemblyActionType.GetValueOrDefault() != 5)
                {
                    return false;
                }

                if (TransactionTypeModel.Entity.ReferenceId != DynaTransactionTypeModel.PurchaseOrderReferenceId)
                {
                    return false;
                }

                if (!TrayAssemblyHelper.IsTrayAssembly)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Shares the list view model's transaction type and passes false to the base. LoadInbounds
        /// is not awaited, so the constructor returns once the list is cleared and IsLoading is
        /// set, and the load finishes later.
        /// </summary>
        public DynaInboundProductTransactionsTrayAssemblyImporterViewModel(DynaInboundProductTransactionsEditableListViewModel dynaInboundProductTransactionsEditableListViewModel)
            : base(false)
        {
            _dynaInboundProductTransactionsEditableListViewModel = dynaInboundProductTransactionsEditableListViewModel;
            TransactionTypeModel = _dynaInboundProductTransactionsEditableListViewModel.TransactionTypeModel;

            this.LoadInbounds();
        }

        /// <summary>
        /// Same as the other constructor, but it takes the transaction type directly, keeps no list
        /// view model and passes true to the base.
        /// </summary>
        public DynaInboundProductTransactionsTrayAssemblyImporterViewModel(DynaTransactionTypeModel transactionTypeModel)
            : base(true)
        {
            TransactionTypeModel = transactionTypeModel;

            this.LoadInbounds();
        }

        public override Task OnValidationTickElapsed()
        {
            // Refreshes the populate button; each tick may open a database context in
            // CanPopulatePurchaseOrderRows.
            PopulatePurchaseOrderRowsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public async Task LoadInbounds()
        {
            // Example: call A is waiting in its delay when call B arrives. B cancels and disposes
            // A's source and nulls the field, so B gets a new token. When A resumes it sees its
            // own token cancelled and returns without touching the list.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // The token is taken before the delay, so a call arriving meanwhile cancels this one.
            CancellationToken cancellationToken = CancellationTokenSource.Token;
            _currentCancellationToken = cancellationToken;

            // Cleared before the delay so rows from the previous load are not shown while the new
            // one runs.
            ParsedProductTransactionObjectModels.Clear();

            Dispatcher.CurrentDispatcher.Invoke(delegate
            {
                IsLoading = true;
            });

            // Fix for the cancellation token source not showing in the UI
            await Task.Delay(200);

            // A newer call has taken over; this one leaves the list and busy state to it.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // A null result means the request or a database lookup failed, or the load was
                // cancelled. The list stays empty, but the busy flag is still cleared below.
                var productTransactionObjectModels = await _loadInbounds(cancellationToken);
                // _loadInbounds can finish normally after a newer call has started, so the token
                // is checked again before its results are added.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                if (productTransactionObjectModels != null)
                {
                    foreach (var productTransactionObjectModel in productTransactionObjectModels)
                    {
                        // Each wrapper is given the current transaction type's id along with its
                        // document.
                        ParsedProductTransactionObjectModels.Add(new ProductTransactionObjectModelWrapper(productTransactionObjectModel, TransactionTypeModel.Entity.Id));
                    }
                }

                // Reset so the next call does not cancel a source whose load has already finished.
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    IsLoading = false;
                    ImportCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("ParsedProductTransactionObjectModels");
                });
            }
            catch (Exception)
            {
                // A cancelled call leaves the busy flag to the newer call; otherwise the flag is
                // cleared so the view does not stay busy.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    IsLoading = false;
                });
            }
        }

        private async Task<List<ProductTransactionObjectModel>> _loadInbounds(CancellationToken cancellationToken)
        {
            try
            {
                // The allowed action types are sent as one comma-separated value, e.g. [2, 3]
                // becomes "2,3".
                List<int> actionTypes = TrayAssemblyHelper.GetAvailableImportActionTypes(TransactionTypeModel.Entity.TrayAssemblyActionType);
                List<RequestFilter> requestFilters = new List<RequestFilter>();
                // The flag sends "false" when TrayAssemblyHelper.IsTrayAssembly is true and "true"
                // otherwise. The trayAssemblyCode filter is added only in the first case.
                requestFilters.Add(new RequestFilter("isFromTrayAssembly", TrayAssemblyHelper.IsTrayAssembly ? "false" : "true"));
                var transactionTypeCode = TransactionTypeModel.Entity.Code;
                requestFilters.Add(new RequestFilter("transactionTypeCode", transactionTypeCode));
                requestFilters.Add(new RequestFilter("actionTypes", string.Join(",", actionTypes)));

                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    requestFilters.Add(new RequestFilter("trayAssemblyCode", TrayAssemblyHelper.TrayAssemblyCode));
                }

                var productTransactionObjectModels = await Api.TryGetManyProductTransactions(requestFilters);

                // An empty result is returned as it is, without opening a database context.
                if (productTransactionObjectModels.Any())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        List<ProductTransactionObjectModel> newProductTransactionObjectModels = new List<ProductTransactionObjectModel>();

                        // Filter out already imported inbounds.
                        foreach (ProductTransactionObjectModel productTransactionObjectModel in productTransactionObjectModels)
                        {
                            // Only the year of the date takes part in the match. A document dated
                            // in March matches a stored one with the same number from November of
                            // the same year, but not one from the previous year.
                            DateTime documentDate = productTransactionObjectModel.documentDate.Date;

                            if (!TrayAssemblyHelper.IsTrayAssembly)
                            {
                                // Outside tray assembly mode, a match also needs the stored
                                // supplier's code to equal the document's trayAssemblyCode. In
                                // tray assembly mode the supplier is not compared. Each document
                                // runs its own query.
                                bool alreadyImported = dbContext.ProductTransactions.Any(x => !x.IsDeleted && x.TransactionTypeId == TransactionTypeModel.Entity.Id && x.DocumentNumber == productTransactionObjectModel.documentNumber && x.DocumentDate.Year == documentDate.Year && x.Supplier.Code == productTransactionObjectModel.trayAssemblyCode);
                                if (!alreadyImported)
                                {
                                    newProductTransactionObjectModels.Add(productTransactionObjectModel);
                                }
                            }
                            else
                            {
                                bool alreadyImported = dbContext.ProductTransactions.Any(x => !x.IsDeleted && x.TransactionTypeId == TransactionTypeModel.Entity.Id && x.DocumentNumber == productTransactionObjectModel.documentNumber && x.DocumentDate.Year == documentDate.Year);
                                if (!alreadyImported)
                                {
                                    newProductTransactionObjectModels.Add(productTransactionObjectModel);
                                }
                            }
                        }

                        foreach (ProductTransactionObjectModel productTransaction in newProductTransactionObjectModels)
                        {
                            // Takes the first non-deleted supplier whose code equals
                            // trayAssemblyCode; with no match the name is left as received.
                            // Cancelling the token makes this query throw, and the catch below
                            // turns that into null.
                            Supplier supplier = await dbContext.Suppliers.Where(x => x.Code == productTransaction.trayAssemblyCode && !x.IsDeleted).FirstOrDefaultAsync(cancellationToken);
                            if (supplier != null)
                            {
                                productTransaction.trayAssemblySupplierName1 = supplier.Name1;
                            }
                        }

                        return newProductTransactionObjectModels;
                    }
                }
                else
                {
                    return productTransactionObjectModels;
                }
            }
            catch (Exception)
            {
                // Every failure, including cancellation, becomes null, so the caller tells them
                // apart only by checking its token.
                return null;
            }
        }

        public async Task Import(ProductTransactionObjectModelWrapper param)
        {
            if (param == null)
            {
                return;
            }

            if (param.IsLoading)
            {
                return;
            }

            #region No editing available for already imported documents

            // A wrapper with stored ids has already been imported and is left as it is.
            if (param.ProductTransactionIds.Any())
            {
                return;
            }

            #endregion

            // The wrapper does the import itself; this list is neither reloaded nor changed here.
            await param.Import();
        }

        public async Task Delete(ProductTransactionObjectModelWrapper param)
        {
            if (param == null)
            {
                return;
            }

            if (param.IsLoading)
            {
                return;
            }

            #region No deleting available for already imported documents

            if (param.ProductTransactionIds.Any())
            {
                return;
            }

            #endregion

            // The row leaves the list only when the wrapper reports success; a false result keeps
            // it and sends an error notification naming its document number.
            bool result = await param.Delete();
            if (result == true)
            {
                ParsedProductTransactionObjectModels.Remove(param);
            }

            if (result == false)
            {
                NotificationAlertManager.Send("Error deleting document: " + param.ProductTransactionObjectModel.documentNumber, string.Empty, Notification.Wpf.NotificationType.Error, string.Empty);
            }
        }

        public async Task Open(ProductTransactionObjectModelWrapper param)
        {
            if (param == null)
            {
                return;
            }

            if (param.IsLoading)
            {
                return;
            }

            #region No opening available for NOT imported documents

            // Only imported wrappers, those with stored ids, can be opened.
            if (param.ProductTransactionIds.Any() == false)
            {
                return;
            }

            #endregion

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (int productTransactionId in param.ProductTransactionIds)
                {
                    // One query per stored id. FirstAsync throws if an id is missing from
                    // ProductTransactions.
                    int treatmentId = await dbContext.ProductTransactions.Where(x => x.Id == productTransactionId).Select(x => x.TransactionType.TreatmentId).FirstAsync();
                    // The treatment of the stored row's transaction type picks the edit window;
                    // any other treatment opens nothing. Each id opens its own window, and only
                    // the inbound window is opened with editing enabled.
                    if (treatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(productTransactionId, canEdit: true);
                    }
                    else if (treatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(productTransactionId);
                    }
                    else if (treatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(productTransactionId);
                    }
                }
            }
        }

        public bool CanPopulatePurchaseOrderRows()
        {
            if (!IsPopulatePurchaseOrderRowsAllowed)
            {
                return false;
            }

            // Selects imported, idle wrappers whose document action type is OffToTrayAssembly. The
            // loop returns true at the first transaction that has a non-deleted row without a
            // purchase order row, so later ids are not queried.
            List<int> productTransactionIds = ParsedProductTransactionObjectModels.Where(x => x.ProductTransactionObjectModel.transactionType.trayAssemblyActionType == (int)TrayAssemblyActionType.OffToTrayAssembly && !x.IsLoading && x.ProductTransactionIds.Count != 0).SelectMany(x => x.ProductTransactionIds).ToList();
            if (productTransactionIds.Any())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (int productTransactionId in productTransactionIds)
                    {
                        bool hasRowsToConnect = dbContext.ProductTransactionRows.Any(x => x.ProductTransactionId == productTransactionId && x.PurchaseOrderRowId == null && !x.IsDeleted);
                        if (hasRowsToConnect)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public async void PopulatePurchaseOrderRows()
        {
            // Uses the same selection as CanPopulatePurchaseOrderRows and relies on the command's
            // can-execute check, since IsPopulatePurchaseOrderRowsAllowed is not tested here.
            List<int> productTransactionIds = ParsedProductTransactionObjectModels.Where(x => x.ProductTransactionObjectModel.transactionType.trayAssemblyActionType == (int)TrayAssemblyActionType.OffToTrayAssembly && !x.IsLoading && x.ProductTransactionIds.Count != 0).SelectMany(x => x.ProductTransactionIds).ToList();

            List<int> productTransactionRowIds = new List<int>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // One query gathers the ids of all non-deleted rows that have no purchase order
                // row and belong to any selected transaction.
                productTransactionRowIds = dbContext.ProductTransactionRows.Where(x => productTransactionIds.Contains(x.ProductTransactionId) && x.PurchaseOrderRowId == null && !x.IsDeleted).Select(x => x.Id).ToList();
            }

            // The picker gets only the row ids and opens at a fixed 1000 by 800, with its title
            // taken from the resources.
            DynaWindow window = new Child(new DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPicker(productTransactionRowIds));
            window.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(window, Resources.TrayAssemblyActions_SyncTrayAssemblyDocuments);
        }
    }
}
