/*
 * Lists product transaction rows from a filtered database query and turns selected unlinked rows
 * into paired series unload and load documents. The filters are date range, series, sales or
 * production order row, and link state. GetQueryResults runs the query in a short-lived context,
 * attaches a cost-change callback to every row and sorts by document date. OnCompleted then loads
 * each linked row's TransportOut and GenerationTransportOut links. Generation handles the selected
 * rows one by one in date order. Each row first gets an unload document on its deposit's series
 * customer, then a load document on the target series supplier that reuses the unload's document
 * number. The batch stops at the first failure.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Estimates;
using ERP.Core.UserControls.SeriesChangeProductTransactions;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductTransactionStatusManagement;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Estimates;
using ERP.Domain.Utilities.Dictionary;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.SeriesChangeProductTransactions
{
    /// <summary>
    /// Items, DbContext, Window, IsLoading, DynamicList, BuildReport and the export command come
    /// from the generic base class; this class supplies the filters, the query, the link loading
    /// and the document generation.
    /// </summary>
    public class SeriesChangeProductTransactionsViewModel : BaseUtilityDynaReportViewModel<GetSeriesChangeProductTransactionsResult>
    {
        #region Private Variables

        private DelegateCommand _openEstimateCommand;
        private DelegateCommand _generateSeriesChangeProductTransactionsCommand;

        /// <summary>
        /// Created on first read and then reused for the life of the view model.
        /// </summary>
        private UserControl _actions = null;

        /// <summary>
        /// Filled once from the database on first read and never refreshed, so series added later
        /// appear only in a new view model.
        /// </summary>
        private Dictionary<int, String> _seriesComboItems = null;
        /// <summary>
        /// The "all" choice is a null key; wrapping the bool lets it sit in a Dictionary, which
        /// rejects a bare null key.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, String> _stateComboItems = null;

        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private SalesOrderRowsDynaSearchListViewModel _salesOrderRowsSearchListViewModel;

        private DateTime? _startDate;
        private DateTime? _endDate;

        private int? _seriesId;
        private int? _productionOrderRowId;
        private int? _salesOrderRowId;
        /// <summary>
        /// Starts at false, the value paired with the "show open" label in StateComboItems, and
        /// ClearFilters restores that same default.
        /// </summary>
        private Boolean? _isLinked = false;

        #endregion
        #region Properties

        /// <summary>
        /// The parameter is cast directly, so a parameter of another type throws; a null parameter
        /// passes the cast and OpenEstimate returns at once.
        /// </summary>
        public DelegateCommand OpenEstimateCommand
        {
            get
            {
                if (_openEstimateCommand == null)
                {
                    _openEstimateCommand = new DelegateCommand((param) =>
                    {
                        OpenEstimate((GetSeriesChangeProductTransactionsResult)param);
                    });
                }
                return _openEstimateCommand;
            }
        }
        /// <summary>
        /// Any exception thrown during generation is caught here and shown as an error notification
        /// instead of escaping the async command.
        /// </summary>
        public DelegateCommand GenerateSeriesChangeProductTransactionsCommand
        {
            get
            {
                if (_generateSeriesChangeProductTransactionsCommand == null)
                {
                    _generateSeriesChangeProductTransactionsCommand = new DelegateCommand(async (param) =>
                    {
                        try
                        {
                            await GenerateSeriesChangeProductTransactions();
                        }
                        catch (Exception ex)
                        {
                            NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, ex.Message, Notification.Wpf.NotificationType.Error, "");
                        }
                    }, (param) =>
                    {
                        // Re-evaluated whenever RaiseCanExecuteChanged is called, which happens on
                        // every validation tick, after each query and around generation.
                        return CanGenerateSeriesChangeProductTransactions();
                    });
                }
                return _generateSeriesChangeProductTransactionsCommand;
            }
        }
        public override UserControl Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new SeriesChangeProductTransactionsSelectableActions();
                }
                return _actions;
            }
        }

        public Dictionary<int, String> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel model = new SeriesModel())
                    {
                        _seriesComboItems = model.GetEntities((x) => !x.IsDeleted)
                                                 .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                                                 .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _seriesComboItems;
            }
        }
        /// <summary>
        /// Three choices in the order closed (true), open (false) and all (null), matching the
        /// values IsLinked passes to the query.
        /// </summary>
        public Dictionary<KeyWrapper<bool>, String> StateComboItems
        {
            get
            {
                if (_stateComboItems == null)
                {
                    _stateComboItems = new Dictionary<KeyWrapper<bool>, String>();
                    _stateComboItems.Add(new KeyWrapper<bool>(true), Resources.Default_Tooltips_ShowClosed_Text);
                    _stateComboItems.Add(new KeyWrapper<bool>(false), Resources.Entities_Container_Properties_ShowOpen_Label);
                    _stateComboItems.Add(new KeyWrapper<bool>(null), Resources.Entities_Drivers_Properties_ShowAll_Label);

                }
                return _stateComboItems;
            }
        }

        /// <summary>
        /// Search list used to pick a production order row for the filter; CanAddPermission is
        /// false so rows cannot be created from it.
        /// </summary>
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    _productionOrderRowsSearchListViewModel.CanAddPermission = false;
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }
        /// <summary>
        /// Same pattern as the production order list, for picking a sales order row filter.
        /// </summary>
        public SalesOrderRowsDynaSearchListViewModel SalesOrderRowsSearchListViewModel
        {
            get
            {
                if (_salesOrderRowsSearchListViewModel == null)
                {
                    _salesOrderRowsSearchListViewModel = new SalesOrderRowsDynaSearchListViewModel(Window);
                    _salesOrderRowsSearchListViewModel.CanAddPermission = false;
                }
                return _salesOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a value is kept when EndDate is null, or when
        /// both are set and value &lt;= EndDate. Otherwise the start is cleared. Example: with
        /// EndDate 10 March, setting 12 March stores null, and setting null also stores null. The
        /// change notification is raised in every case.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (value != null && EndDate != null && value <= EndDate || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }
                NotifyPropertyChanged(nameof(StartDate));
            }
        }
        /// <summary>
        /// Mirror of StartDate. A value is kept when StartDate is null or not later than the value;
        /// otherwise the end date is cleared. Example: with StartDate 10 March, setting 5 March
        /// stores null.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (value != null && StartDate != null && value >= StartDate || StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        public int? SeriesId
        {
            get
            {
                return _seriesId;
            }
            set
            {
                _seriesId = value;
                NotifyPropertyChanged(nameof(SeriesId));
            }
        }
        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }
        public int? SalesOrderRowId
        {
            get
            {
                return _salesOrderRowId;
            }
            set
            {
                _salesOrderRowId = value;
                NotifyPropertyChanged(nameof(SalesOrderRowId));
            }
        }
        public Boolean? IsLinked
        {
            get
            {
                return _isLinked;
            }
            set
            {
                _isLinked = value;
                NotifyPropertyChanged(nameof(IsLinked));
            }
        }

        /// <summary>
        /// Tri-state header checkbox. The getter returns true when every item is selected, which is
        /// also the result for an empty list, false when none is selected and null for a mix. The
        /// setter ignores null, so clicking into the indeterminate state changes nothing, and
        /// otherwise applies the value to each item.
        /// </summary>
        public Boolean? AreAllItemsSelected
        {
            get
            {
                if (Items.All(x => x.IsSelected))
                {
                    return true;
                }
                else if (Items.All(x => !x.IsSelected))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                {
                    foreach (GetSeriesChangeProductTransactionsResult item in Items)
                    {
                        item.IsSelected = (bool)value;
                    }
                }
                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            }
        }

        /// <summary>
        /// Opens a new maximized window hosting a fresh instance of this screen's control, sized
        /// manually rather than to its content.
        /// </summary>
        public override void Undock(Object param)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ERP.Core.UserControls.SeriesChangeProductTransactions.SeriesChangeProductTransactions()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Series.Text");
        }
        /// <summary>
        /// Builds a new list control on each call.
        /// </summary>
        public override UserControl GetDynamicList()
        {
            return new SeriesChangeProductTransactionsList();
        }
        /// <summary>
        /// Each call opens and disposes its own database context. The OnChangedCost callback is
        /// wired after the context is gone, so cost edits go through the inherited DbContext
        /// instead. Rows come back sorted by DocumentDate ascending.
        /// </summary>
        public async override Task<List<GetSeriesChangeProductTransactionsResult>> GetQueryResults(System.Threading.CancellationToken cancellationToken)
        {
            List<GetSeriesChangeProductTransactionsResult> result = new List<GetSeriesChangeProductTransactionsResult>();
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                result = await _getSeriesChangeProductTransactionsQueryResult(dbContext, cancellationToken);
            }

            result.ForEach(x =>
            {
                x.OnChangedCost = _onItemChangedCost;
            });

            return result.OrderBy(x => x.DocumentDate).ToList();
        }

        /// <summary>
        /// Called when a row's cost is edited. The edited value is written immediately to the
        /// matching database row through the inherited DbContext and saved at once. First throws if
        /// the row no longer exists.
        /// </summary>
        private void _onItemChangedCost(GetSeriesChangeProductTransactionsResult item)
        {
            var row = DbContext.ProductTransactionRows.Where(x => x.Id == item.Id).First();

            row.StandardSalesCostPerUnit = item.ParsedCost;

            DbContext.SaveChanges();
        }
        /// <summary>
        /// All six filter properties are passed in their current state; a null IsLinked is the
        /// "all" choice of the state combo.
        /// </summary>
        public async Task<List<GetSeriesChangeProductTransactionsResult>> _getSeriesChangeProductTransactionsQueryResult(ErpDatabaseContainer dbContext, System.Threading.CancellationToken cancellationToken)
        {
            return await dbContext.GetSeriesChangeProductTransactionsResultAsync(StartDate, EndDate, SeriesId, SalesOrderRowId, ProductionOrderRowId, IsLinked);
        }

        /// <summary>
        /// Keeps the generate button in step with selection changes, which raise no command
        /// notification of their own.
        /// </summary>
        public async override Task OnValidationTickElapsed()
        {
            GenerateSeriesChangeProductTransactionsCommand.RaiseCanExecuteChanged();

            await base.OnValidationTickElapsed();
        }
        /// <summary>
        /// Nothing to prepare; the data loads only when a query runs.
        /// </summary>
        public async override Task InitializeViewModel()
        {
        }
        /// <summary>
        /// Runs after a query finishes. It first refreshes the header checkbox and the command
        /// state on the dispatcher. It then loads, in one round trip, the non-deleted TransportOut
        /// and GenerationTransportOut links that point at any linked row, together with each link
        /// row's transaction series, transaction type and product group for display.
        /// </summary>
        public async override Task OnCompleted()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(AreAllItemsSelected));

                GenerateSeriesChangeProductTransactionsCommand.RaiseCanExecuteChanged();
            });

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only rows already marked linked need their links; the id list becomes an IN
                // clause in the query.
                List<int> Ids = Items.Where(x => x.IsLinked).Select(x => x.Id).ToList();
                List<LinkType> linkTypes = new List<LinkType> { LinkType.TransportOut, LinkType.GenerationTransportOut };
                List<ProductTransactionRowLink> linkParents = await dbContext.ProductTransactionRowLinks
                                                                              .Where(x => linkTypes.Contains(x.LinkType) && Ids.Contains(x.LinkedProductTransactionRowId) && !x.IsDeleted)
                                                                              .Include($"{nameof(ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ERP.Database.ProductTransaction.Series)}")
                                                                              .Include($"{nameof(ProductTransactionRow)}.{nameof(ProductTransactionRow.Product)}.{nameof(ERP.Database.Product.ProductGroup)}")
                                                                              .Include($"{nameof(ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ERP.Database.ProductTransaction.TransactionType)}")
                                                                              .ToListAsync();
                // A linked row with no matching link still gets an empty collection. Links are
                // ordered by the numeric LinkType value, so their display order follows the enum
                // order.
                foreach (var item in Items.Where(x => x.IsLinked))
                {
                    item.Links = new ObservableCollection<ProductTransactionRowLink>(linkParents.Where(x => x.LinkedProductTransactionRowId == item.Id).OrderBy(x => (Int32)x.LinkType).ToList());
                }
            }
            await base.OnCompleted();
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The export view model receives the same Items collection, so it exports whatever the
        /// last query loaded.
        /// </summary>
        public SeriesChangeProductTransactionsViewModel() : base()
        {
            BaseViewExportViewModel = new SeriesChangeProductTransactionsExportViewModel(this.Items);
        }

        #endregion
        #region Methods
        #region Project specific methods

        /// <summary>
        /// Every filter combination, including none at all, is accepted.
        /// </summary>
        public override Boolean ValidateFilter()
        {
            return true;
        }

        /// <summary>
        /// True only when at least one selected row is not yet linked; linked rows are skipped by
        /// generation, so selecting only linked rows leaves the button disabled.
        /// </summary>
        private Boolean CanGenerateSeriesChangeProductTransactions()
        {
            return Items.Any(x => x.IsSelected) && Items.Any(x => x.IsSelected && !x.IsLinked);
        }
        /// <summary>
        /// Sets IsLoading and shows an indeterminate progress dialog on the main window, then waits
        /// 200 ms before starting the work. The selection is snapshotted before any database work.
        /// The finally block closes the dialog and clears IsLoading even if generation throws; the
        /// exception then reaches the command's catch.
        /// </summary>
        private async Task GenerateSeriesChangeProductTransactions()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
                GenerateSeriesChangeProductTransactionsCommand.RaiseCanExecuteChanged();
            });

            ProgressDialogController loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, String.Empty, String.Empty, false, null);
            loader.SetIndeterminate();

            await Task.Delay(200);

            List<GetSeriesChangeProductTransactionsResult> selectedItems = Items.Where(x => x.IsSelected && !x.IsLinked).ToList();

            try
            {
                await this._generateSeriesProductTransactions(selectedItems);
            }
            finally
            {
                await loader.CloseAsync();

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    GenerateSeriesChangeProductTransactionsCommand.RaiseCanExecuteChanged();
                });
            }
        }
        /// <summary>
        /// Each item gets its own database context, so every item's unload and load documents are
        /// saved independently. An empty document number or a false load result ends the whole
        /// batch without BuildReport. Items already processed stay saved but are not shown as
        /// linked until the next query.
        /// </summary>
        private async Task _generateSeriesProductTransactions(List<GetSeriesChangeProductTransactionsResult> selectedItems)
        {
            foreach (GetSeriesChangeProductTransactionsResult item in selectedItems.OrderBy(x => x.DocumentDate))
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    String documentNumber;
                    Boolean documentCreated;

                    documentNumber = await this._generateSeriesUnloadProductTransactions(item, dbContext);
                    
                    if(String.IsNullOrEmpty(documentNumber))
                    {
                        return;
                    }

                    documentCreated = await this._generateSeriesLoadProductTransactions(item, documentNumber, dbContext);

                    if(!documentCreated)
                    {
                        return;
                    }
                }
            }
            await this.BuildReport();
        }

        /// <summary>
        /// Builds the unload half for one row and returns the unload header's document number, or
        /// an empty string after a warning. It requires the item's deposit to have a series and
        /// that series to have a customer. The deposit is read through the inherited DbContext; the
        /// rest uses the context passed in.
        /// </summary>
        private async Task<String> _generateSeriesUnloadProductTransactions(GetSeriesChangeProductTransactionsResult item, ErpDatabaseContainer dbContext)
        {
            var deposit = await DbContext.Deposits.Where(x => x.Id == item.DepositId).Include("Series").FirstOrDefaultAsync();
            if (deposit.SeriesId == null)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Deposito senza sezionale", Notification.Wpf.NotificationType.Warning, "");
                return string.Empty;
            }

            if (deposit.Series.CustomerId == null)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Sezionale senza cliente", Notification.Wpf.NotificationType.Warning, "");
                return string.Empty;
            }

            // DefaultIfEmpty(0) turns "no matching transaction type" into 0 instead of an
            // exception, and the IsNullOrZero check below reports it. When several types match,
            // the first one returned is used.
            var transactionTypeId = await dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.SeriesTreatment == (int?)TransactionTypeSeriesTreatment.UnloadFromSeries).Select(x => x.Id).DefaultIfEmpty(0).FirstAsync();
            if (((int?)transactionTypeId).IsNullOrZero())
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Nessuna causale di scarico sezionale impostata", Notification.Wpf.NotificationType.Warning, "");
                return string.Empty;
            }

            // An existing header with the same type, customer, deposit, series and document date
            // is reused. Several rows with one document date therefore share one unload document.
            ProductTransaction transaction = await dbContext.ProductTransactions.Where(x =>
                        x.TransactionTypeId == transactionTypeId
                        && x.CustomerId == deposit.Series.CustomerId
                        && x.DepositId == deposit.Id
                        && x.SeriesId == deposit.SeriesId
                        && x.DocumentDate == item.DocumentDate
                        && !x.IsDeleted).Include("ProductTransactionRows").FirstOrDefaultAsync();

            if (transaction == null)
            {
                transaction = new ProductTransaction();

                transaction.TransactionTypeId = transactionTypeId;

                using (DynaOutboundProductTransactionModel saveModel = new DynaOutboundProductTransactionModel(transaction, true, false))
                {
                    saveModel.CustomerId = deposit.Series.CustomerId;
                    saveModel.DepositId = item.DepositId;
                    saveModel.Entity.SeriesId = deposit.SeriesId;
                    saveModel.Entity.DocumentDate = item.DocumentDate;
                    saveModel.Entity.TransportDateTime = item.DocumentDate;

                    // A null result from Save means the header was not stored, and the row step is
                    // skipped.
                    var result = saveModel.Save(dbContext);
                    if (result == null)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Errore generico in salvataggio testata", Notification.Wpf.NotificationType.Warning, "");
                        return string.Empty;
                    }
                }
            }

            // The source row is read untracked, so resetting Id to 0 and adding it inserts a new
            // copy instead of modifying the original. The link field is cleared and the copy is
            // moved onto the unload header.
            ProductTransactionRow row = dbContext.ProductTransactionRows.Where(x => x.Id == item.Id).AsNoTracking().First();
            row.LinkedProductTransactionRowId = null;
            row.Id = 0;
            row.ProductTransactionId = transaction.Id;

            // The edited cost from the grid becomes the copy's value per unit, set through the
            // outbound row model.
            using (DynaOutboundProductTransactionRowModel saveModel = new DynaOutboundProductTransactionRowModel(row))
            {
                saveModel.ValuePerUnit = item.ParsedCost;
            }
            // The new row number is one past the header's highest. Example: rows 1, 2 and 5 give
            // 6, and a header with no rows gives 1.
            row.RowNumber = transaction.ProductTransactionRows.Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;

            dbContext.ProductTransactionRows.Add(row);

            // Ties the new unload row back to the source row. OnCompleted looks the link up by
            // LinkedProductTransactionRowId.
            dbContext.ProductTransactionRowLinks.Add(new ProductTransactionRowLink
            {
                LinkType = LinkType.TransportOut,
                ProductTransactionRow = row,
                LinkedProductTransactionRowId = item.Id
            });

            int result2 = dbContext.SaveChanges();
            if (result2 == -1)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Errore generico in salvataggio riga", Notification.Wpf.NotificationType.Warning, "");
                return string.Empty;
            }

            // This number is passed to the load step, so the paired load document can carry the
            // same number.
            return transaction.DocumentNumber;
        }
        /// <summary>
        /// Builds the load half for one row. A row with a customer or supplier uses its own series;
        /// otherwise the series comes from its holder deposit. Any of these is a failure: no
        /// series, a series without a supplier, no LoadIntoSeries transaction type, or no deposit
        /// on the series. Each shows a warning and returns false.
        /// </summary>
        private async Task<bool> _generateSeriesLoadProductTransactions(GetSeriesChangeProductTransactionsResult item, string documentNumber, ErpDatabaseContainer dbContext)
        {
            ERP.Database.Series series = null;

            if (item.CustomerId != null || item.SupplierId != null)
            {
                series = await dbContext.Series.Where(x => x.Id == item.SeriesId).FirstOrDefaultAsync();
                if (series == null)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Documento senza sezionale", Notification.Wpf.NotificationType.Warning, "");
                    return false;
                }
            }

            // Reached only when the row has neither customer nor supplier, because the block above
            // either sets a series or returns.
            if (series == null && item.HolderDepositId != null)
            {
                series = await dbContext.Deposits.Where(x => x.Id == item.HolderDepositId).Select(x => x.Series).FirstOrDefaultAsync();
                if (series == null)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Deposito intestatario senza sezionale", Notification.Wpf.NotificationType.Warning, "");
                    return false;
                }
            }

            if (series == null)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Sezionale assente", Notification.Wpf.NotificationType.Warning, "");
                return false;
            }
            if (series.SupplierId == null)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Sezionale senza fornitore", Notification.Wpf.NotificationType.Warning, "");
                return false;
            }

            var transactionTypeId = await dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.SeriesTreatment == (int?)TransactionTypeSeriesTreatment.LoadIntoSeries).Select(x => x.Id).DefaultIfEmpty(0).FirstAsync();
            if (((int?)transactionTypeId).IsNullOrZero())
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Nessuna causale di carico sezionale impostata", Notification.Wpf.NotificationType.Warning, "");
                return false;
            }

            // When several deposits belong to the series, the first one returned is used; 0 means
            // none.
            var depositId = await dbContext.Deposits.Where(x => x.SeriesId == series.Id).Select(x => x.Id).DefaultIfEmpty(0).FirstAsync();
            if (((int?)depositId).IsNullOrZero())
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Sezionale senza deposito", Notification.Wpf.NotificationType.Warning, "");
                return false;
            }

            // Prefers a header carrying the unload's document number. If none exists, it falls
            // back below to any header with the same type, supplier, deposit, series and date.
            ProductTransaction transaction = await dbContext.ProductTransactions.Where(x =>
                        x.TransactionTypeId == transactionTypeId
                        && x.SupplierId == series.SupplierId
                        && x.DepositId == depositId
                        && x.SeriesId == series.Id
                        && x.DocumentDate == item.DocumentDate
                        && x.DocumentNumber == documentNumber
                        && !x.IsDeleted).Include("ProductTransactionRows").FirstOrDefaultAsync();

            if (transaction == null)
            {
                transaction = await dbContext.ProductTransactions.Where(x =>
                            x.TransactionTypeId == transactionTypeId
                            && x.SupplierId == series.SupplierId
                            && x.DepositId == depositId
                            && x.SeriesId == series.Id
                            && x.DocumentDate == item.DocumentDate
                            && !x.IsDeleted).Include("ProductTransactionRows").FirstOrDefaultAsync();
            }

            if (transaction == null)
            {
                transaction = new ProductTransaction();

                transaction.TransactionTypeId = transactionTypeId;

                // A new header takes the unload's document number, and its issue date and issue
                // date-time are both set to the row's document date.
                using (DynaInboundProductTransactionModel saveModel = new DynaInboundProductTransactionModel(transaction, true))
                {
                    saveModel.Entity.DocumentNumber = documentNumber;
                    saveModel.SupplierId = series.SupplierId;
                    saveModel.DepositId = depositId;
                    saveModel.Entity.SeriesId = series.Id;
                    saveModel.Entity.DocumentDate = item.DocumentDate;
                    saveModel.Entity.IssueDate = item.DocumentDate;
                    saveModel.Entity.IssueDateTime = item.DocumentDate;

                    var result = saveModel.Save(dbContext);
                    if (result == null)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Errore generico in salvataggio testata", Notification.Wpf.NotificationType.Warning, "");
                        return false;
                    }
                }
            }

            // Same copy pattern as the unload step: an untracked read, Id reset to 0 for an
            // insert, and the copy reattached to the load header.
            ProductTransactionRow row = dbContext.ProductTransactionRows.Where(x => x.Id == item.Id).AsNoTracking().First();
            row.LinkedProductTransactionRowId = null;
            row.Id = 0;
            row.ProductTransactionId = transaction.Id;

            using (DynaInboundProductTransactionRowModel saveModel = new DynaInboundProductTransactionRowModel(row))
            {
                saveModel.ValuePerUnit = item.ParsedCost;
            }
            row.RowNumber = transaction.ProductTransactionRows.Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;

            dbContext.ProductTransactionRows.Add(row);

            // The load row links to the original source row, not to the unload copy, so both
            // generated rows point at the same row.
            dbContext.ProductTransactionRowLinks.Add(new ProductTransactionRowLink
            {
                LinkType = LinkType.GenerationTransportOut,
                ProductTransactionRow = row,
                LinkedProductTransactionRowId = item.Id
            });

            int result2 = dbContext.SaveChanges();
            if (result2 == -1)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, "Errore generico in salvataggio riga", Notification.Wpf.NotificationType.Warning, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up the estimate of the row's production order row and then of its sales order row.
        /// When both are set, the sales order row's estimate replaces the first. Nothing opens when
        /// the row is null, neither id is set, or the estimate id is null or zero.
        /// </summary>
        private void OpenEstimate(GetSeriesChangeProductTransactionsResult item)
        {
            if (item == null) return;
            int? estimateId = 0;
            if (item.ProductionOrderRowId.IsNullOrZero() == false)
            {
                estimateId = DbContext.ProductionOrderRows.Where(x => x.Id == item.ProductionOrderRowId).Select(x => x.EstimateId).FirstOrDefault();
            }
            if (item.SalesOrderRowId.IsNullOrZero() == false)
            {
                estimateId = DbContext.SalesOrderRows.Where(x => x.Id == item.SalesOrderRowId).Select(x => x.EstimateId).FirstOrDefault();
            }
            if (estimateId.IsNullOrZero()) return;

            EstimatesViewListViewModel.OpenEstimate((Int32)estimateId, EstimateEditMode.Normal);
        }

        /// <summary>
        /// Restores every filter to its starting value and deselects all rows before emptying
        /// Items. It then drops the dynamic list, clears any loading state and refreshes the export
        /// and generate commands so both reflect the now-empty list.
        /// </summary>
        public async Task ClearFilters()
        {
            StartDate = null;
            EndDate = null;
            SeriesId = null;
            SalesOrderRowId = null;
            ProductionOrderRowId = null;
            IsLinked = false;
            // Deselecting before Items.Clear leaves no selected row behind in any other holder of
            // the items.
            AreAllItemsSelected = false;

            Items.Clear();

            DynamicList = null;

            if (IsLoading)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
            ExportExcelCommand.RaiseCanExecuteChanged();
            GenerateSeriesChangeProductTransactionsCommand.RaiseCanExecuteChanged();
        }
        #endregion       
        #endregion
    }
}
