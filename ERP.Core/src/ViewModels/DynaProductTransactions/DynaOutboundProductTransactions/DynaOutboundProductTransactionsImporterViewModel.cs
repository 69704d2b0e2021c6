/*
 * Lists pending outbound Delma files for one transaction type, and lets the user import each one
 * as a product transaction or open the transactions it produced. LoadOutbound asks DelmaManager on
 * a background task for tuples of a database context, a prepared ProductTransaction and the source
 * DelmaOutbound. Each tuple with a transaction is wrapped in a DelmaOutboundImport that keeps that
 * same context. The Import command validates a row and hands it to DelmaOutboundImport.Import,
 * which saves and sends the transactions, adds pallets, closes the trip, moves the file and
 * disposes the context. A row counts as imported once ProductTransactionIds holds any id; from
 * then on Import refuses it and Open accepts it.
 */
using DynaConnect.Delma;
using DynaConnect.Delma.SLO20OCC;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Security.RightsManagement;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Domain;
namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    class DynaOutboundProductTransactionsImporterViewModel : BaseViewModel
    {

        #region Fields
        private DelegateCommand _importCommand;
        private DelegateCommand _openCommand;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// None means no load is running. Any other value means a load started and has not
        /// finished, and the next LoadOutbound cancels it.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private DynaOutboundProductTransactionsEditableListViewModel _dynaOutboundProductTransactionsEditableListViewModel;
        private ObservableCollection<DelmaOutboundImport> _parsedProductTransactionModels;
        private DynaTransactionTypeModel _transactionTypeModel;
        #endregion
        #region Commands

        public DelegateCommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                {
                    _importCommand = new DelegateCommand((param) => Import(param as DelmaOutboundImport));
                }
                return _importCommand;
            }
        }


        public DelegateCommand OpenCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new DelegateCommand((param) => Open(param as DelmaOutboundImport));
                }
                return _openCommand;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// The getter creates a new source whenever the field is null, so after a cancel sets it to
        /// null the next read yields a fresh, uncancelled token.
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
            set
            {
                _cancellationTokenSource = value;
            }
        }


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

        public ObservableCollection<DelmaOutboundImport> ParsedProductTransactionModels
        {
            get
            {

                if (_parsedProductTransactionModels == null)
                {
                    _parsedProductTransactionModels = new ObservableCollection<DelmaOutboundImport>();
                }
                return _parsedProductTransactionModels;
            }
            set
            {
                _parsedProductTransactionModels = value;
                NotifyPropertyChanged("ParsedProductTransactionModels");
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

        #endregion


        public DynaOutboundProductTransactionsImporterViewModel(DynaOutboundProductTransactionsEditableListViewModel dynaOutboundProductTransactionsEditableListViewModel) : base(true)
        {
            _dynaOutboundProductTransactionsEditableListViewModel = dynaOutboundProductTransactionsEditableListViewModel;
            // The importer shares the list view model's transaction type. The load started below
            // is not awaited, so the constructor returns while rows are still loading.
            TransactionTypeModel = _dynaOutboundProductTransactionsEditableListViewModel.TransactionTypeModel;

            _ = LoadOutbound();
        }

        public DynaOutboundProductTransactionsImporterViewModel(DynaTransactionTypeModel transactionTypeModel) : base(true)
        {
            TransactionTypeModel = transactionTypeModel;

            _ = LoadOutbound();
        }



        public async Task LoadOutbound()
        {
            // The earlier source is cancelled, disposed and dropped, so the lazy getter creates a
            // new one for this run.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            ParsedProductTransactionModels.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // The token goes both to Task.Run, which stops the task only if the token is
                // cancelled before it starts, and to DelmaManager, which can observe it while
                // reading.
                List<(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, DelmaOutbound delmaOutbound)> outboundToImport = await Task.Run<List<(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, DelmaOutbound delmaOutbound)>>(async () =>
                {
                    return await DelmaManager.GetDelmasProductTransactions(TransactionTypeModel.Entity.Id, _currentCancellationToken);
                }, _currentCancellationToken);

                if (outboundToImport != null)
                {
                    // Tuples without a ProductTransaction are dropped. The others keep their own
                    // context, which later saves the row and is disposed only after a successful
                    // import.
                    foreach ((ErpDatabaseContainer dbContext, ProductTransaction outboundProductTransaction, DelmaOutbound delmaOutbound) in outboundToImport.Where(x => x.productTransaction != null))
                    {
                        DynaOutboundProductTransactionModel dynaOutboundProductTransactionModel = new DynaOutboundProductTransactionModel(outboundProductTransaction, false, false);
                        ParsedProductTransactionModels.Add(new DelmaOutboundImport(dynaOutboundProductTransactionModel, delmaOutbound, dbContext));
                    }
                }

                // Resetting to None lets a later load see that no run is in progress. The list is
                // re-announced to the view in the same dispatcher call that clears IsLoading.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    ImportCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("ParsedProductTransactionModels");
                });
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, only clears IsLoading, and rows added
                // before the failure stay in the list.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }

        }

        /// <summary>
        /// Rows are skipped when null, when validation fails, while they are mid-import, or when
        /// they already carry ids from an earlier import. Validate runs again after the import, and
        /// its result is not used.
        /// </summary>
        public async Task Import(DelmaOutboundImport param)
        {
            if (param == null) { return; }
            if (param.DynaOutboundProductTransactionModel.Validate() == false)
            {
                return;
            }
            if (param.IsLoading) { return; }
            if (param.ProductTransactionIds.Any())
            {
                return;
            }

            await param.Import();
            param.DynaOutboundProductTransactionModel.Validate();
        }

        /// <summary>
        /// Only imported rows have ids. The treatment of each id's transaction type decides which
        /// edit window opens, and a treatment that is not inbound, outbound or transformation opens
        /// nothing.
        /// </summary>
        public async Task Open(DelmaOutboundImport param)
        {
            if (param == null) { return; }
            if (param.IsLoading) { return; }

            if (!param.ProductTransactionIds.Any())
            {
                return;
            }

            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            foreach (int productTransactionId in param.ProductTransactionIds)
            {
                // FirstAsync throws when no transaction has this id, and the exception leaves Open
                // without visiting the remaining ids.
                int productTransactionTreatmentId = await dbContext.ProductTransactions.Where(x => x.Id == productTransactionId).Select(x => x.TransactionType.TreatmentId).FirstAsync();
                if (productTransactionTreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                {
                    DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(productTransactionId, true);
                }
                else if (productTransactionTreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                {
                    DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(productTransactionId);
                }
                else if (productTransactionTreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                {
                    DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(productTransactionId);
                }
            }
        }

    }


    /// <summary>
    /// One file-and-transaction pair in the importer list. It owns the database context it was
    /// loaded with until a successful import disposes it.
    /// </summary>
    public class DelmaOutboundImport : BaseViewItem
    {
        private bool _isLoading;
        private ObservableCollection<int> _productTransationIds;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        #region Properties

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
        /// This is the context that loaded the entity. SaveMany, the pallet step and the trip
        /// update all go through it.
        /// </summary>
        private ErpDatabaseContainer OuterDbContext { get; set; }

        public ObservableCollection<int> ProductTransactionIds
        {
            get
            {
                if (_productTransationIds == null)
                {
                    _productTransationIds = new ObservableCollection<int>();
                }
                return _productTransationIds;
            }
        }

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
            set
            {
                _cancellationTokenSource = value;
            }
        }
        public DelmaOutbound DelmaOutbound { get; set; }
        public DynaOutboundProductTransactionModel DynaOutboundProductTransactionModel { get; set; }
        #endregion

        public DelmaOutboundImport(DynaOutboundProductTransactionModel dynaOutboundProductTransactionModel, DelmaOutbound delmaOutbound, ErpDatabaseContainer dbContext)
        {
            DelmaOutbound = delmaOutbound;
            DynaOutboundProductTransactionModel = dynaOutboundProductTransactionModel;
            OuterDbContext = dbContext;
        }

        public async Task Import()
        {
            // Same pattern as the importer's load: an unfinished earlier run is cancelled, and the
            // lazy getter supplies a fresh source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // The transport time is stamped on the model's entity before SaveMany is called.
                DynaOutboundProductTransactionModel.Entity.TransportDateTime = DateTime.Now;

                List<ProductTransaction> productTransactions = await Task.Run<List<ProductTransaction>>(async () =>
                {
                    List<ProductTransaction> dbDocs = await DynaOutboundProductTransactionModel.SaveMany(OuterDbContext, false);

                    return dbDocs;
                }, _currentCancellationToken);

                // An empty result skips sending, the pallet step, trip closing and the file move,
                // and keeps the context. ProductTransactionIds also stays empty, so the row can be
                // imported again.
                if (productTransactions.Any())
                {
                    foreach (ProductTransaction productTransaction in productTransactions)
                    {

                        // Ids are recorded as each transaction is handled, so a failure later in
                        // this block still leaves the row marked as imported for the importer's
                        // Import and Open checks.
                        ProductTransactionIds.Add(productTransaction.Id);

                        //Enviar automática apenas se não for tray assembly ou se a configuração permitir enviar


                        if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly && AppSettings.GetValue<bool>("TrayAssembly.ShouldSendTrayAssemblyDocumentsOnSave") == true))
                        {
                            // The condition reduces to: send unless this is a tray assembly setup
                            // whose send-on-save setting is off.
                            await Helpers.TrayAssemblyHelper.SendAndNotifyError(productTransaction.Id, false);
                        }



                    }
                    // Pallets are added on the pool with the same context and token, before the
                    // trip is closed.
                    await Task.Run(async () =>
                    {

                        await SLO20OCC.AddTripRowPallets(OuterDbContext, DelmaOutbound, DynaOutboundProductTransactionModel.Entity);

                    }, _currentCancellationToken);


                    //Fecha Carga
                    Trip trip = OuterDbContext.Trips.Include("TripRows").Where(x => x.Id == DynaOutboundProductTransactionModel.Entity.TripId).FirstOrDefault();
                    // The trip is the one referenced by the entity's TripId. Its closed status id
                    // comes from settings, and only non-deleted rows are closed, all in one save.
                    trip.TransportDateTime = DateTime.Now;
                    trip.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed");
                    foreach (TripRow tripRow in trip.TripRows.Where(x => !x.IsDeleted))
                    {
                        tripRow.IsClosed = true;
                    }
                    _ = await OuterDbContext.SaveChangesAsync();
                    //Move ficheiro da parametrização para os parametrizados
                    DelmaManager.MoveFileToParsed(DelmaOutbound);

                    // Once the file has moved, the context is released and the property nulled. A
                    // later Import on this row is already blocked by its ids.
                    OuterDbContext.Dispose();
                    OuterDbContext = null;
                }


                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {

                    IsLoading = false;
                });

            }
            catch (Exception ex)
            {
                // On failure the token is reset, and the exception text is shown in a message box
                // through the dispatcher.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    System.Windows.MessageBox.Show(ex.Message);
                });
            }

        }



    }
}
