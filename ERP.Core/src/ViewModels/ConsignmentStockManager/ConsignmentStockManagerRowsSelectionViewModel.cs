/*
 * Filters outbound document rows by customer and document date and loads them from the views
 * database. The rows become one item per document, whose amounts are the sums of its rows and
 * whose TemporaryRows keep the rows themselves. These items fill the inherited
 * OutboundProductTransactionItems list, which the export view model also wraps. Initialize,
 * started from the constructor, builds the customer search list on a worker thread and keeps
 * IsLoading true meanwhile. FilterCommand starts a load, and OpenAdditionalFieldsCommand opens the
 * additional fields dialog for the selected document. Both loads share the inherited cancellation
 * token and IsLoading flag.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Domain;

namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    public class ConsignmentStockManagerRowsSelectionViewModel : BaseConsignmentStockManagerStepViewModel
    {
        #region members

        private int _customerId;
        /// <summary>
        /// A value of zero means no customer filter: _loadOutbounds then returns rows of every
        /// customer.
        /// </summary>
        public int CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private DateTime? _dateFrom;
        /// <summary>
        /// Optional lower bound on the document date. Only the day is compared, so the DateFrom day
        /// itself is included.
        /// </summary>
        public DateTime? DateFrom
        {
            get
            {
                return _dateFrom;
            }
            set
            {
                _dateFrom = value;
                NotifyPropertyChanged(nameof(DateFrom));
            }
        }

        private DateTime? _dateTo;
        /// <summary>
        /// Optional upper bound. It includes the whole DateTo day because the time part is dropped
        /// on both sides of the comparison.
        /// </summary>
        public DateTime? DateTo
        {
            get
            {
                return _dateTo;
            }
            set
            {
                _dateTo = value;
                NotifyPropertyChanged(nameof(DateTo));
            }
        }

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(CustomersSearchListViewModel));
            }
        }

        private DelegateCommand _filterCommand;
        /// <summary>
        /// Starts LoadOutbounds without awaiting it and has no CanExecute condition. A click during
        /// a running load is dropped because LoadOutbounds returns at once.
        /// </summary>
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    _filterCommand = new DelegateCommand(
                        param =>
                        {
                            LoadOutbounds();
                        });
                }
                return _filterCommand;
            }
        }

        private DelegateCommand _openAdditionalFieldsCommand;
        /// <summary>
        /// Shows the additional fields of the selected row's outbound document; available once
        /// loading has finished and a row is selected.
        /// </summary>
        public DelegateCommand OpenAdditionalFieldsCommand
        {
            get
            {
                if (_openAdditionalFieldsCommand == null)
                {
                    _openAdditionalFieldsCommand = new DelegateCommand(
                        param => OpenAdditionalFields(),
                        param => !IsLoading && SelectedOutboundProductTransactionItem != null);
                }
                return _openAdditionalFieldsCommand;
            }
        }
        #endregion members

        #region constructors

        /// <summary>
        /// Initialize is not awaited, so the constructor returns with IsLoading already true while
        /// the customer list is built.
        /// </summary>
        public ConsignmentStockManagerRowsSelectionViewModel()
        {
            BaseViewExportViewModel = new ConsignmentStockOutboundProductTransactionRowsViewExportViewModel(OutboundProductTransactionItems);
            Initialize();
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Builds the customer search list and keeps IsLoading true around it. Unlike
        /// LoadOutbounds, it does not return early when a load is running.
        /// </summary>
        public async Task Initialize()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            Dispatcher.CurrentDispatcher.Invoke(
            new Action(() =>
            {
                IsLoading = true;
            })
            );
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            await Task.Run(() =>
            {
                // Runs on a thread pool thread with the CustomerId current at that moment, which
                // is zero when called from the constructor. The property setter and its
                // notification run on that thread too.
                CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(CustomerId, Window);
            });
            _currentCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(
                new Action(() =>
                {
                    // The command's CanExecute reads IsLoading and the selection, so the view is
                    // asked to re-query it.
                    OpenAdditionalFieldsCommand.RaiseCanExecuteChanged();
                    IsLoading = false;
                })
                );
        }

        /// <summary>
        /// Opens the additional fields dialog for the selected row's document, found by its
        /// ProductTransactionId. It is only called through OpenAdditionalFieldsCommand, whose
        /// CanExecute requires a selected row. The context and model exist only for this call and
        /// are disposed once OpenWindowDialog returns.
        /// </summary>
        private void OpenAdditionalFields()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (var model = new DynaOutboundProductTransactionModel(SelectedOutboundProductTransactionItem.ProductTransactionId, dbContext))
            {
                var additionalFieldsViewModel = new AdditionalFieldsViewModel<ProductTransaction, DynaOutboundProductTransactionModel>(dbContext.AdditionalFieldDefinitions, dbContext.AdditionalFields, model, true);
                WindowsManager.OpenWindowDialog(new AdditionalFieldsWindow(additionalFieldsViewModel), Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
            }
        }

        /// <summary>
		/// Loads the outbound rows grouped by document.
		/// </summary>
		public async Task LoadOutbounds()
        {
            // A filter started during a running load is dropped.
            if (IsLoading)
            {
                return;
            }
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            SelectedOutboundProductTransactionItem = null;
            // The list is emptied before the query, so it stays empty if the load fails.
            OutboundProductTransactionItems.Clear();
            Dispatcher.CurrentDispatcher.Invoke(
            new Action(() =>
            {
                IsLoading = true;
            })
            );
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // The token reaches ToListAsync, so a cancelled load throws and ends in the catch
                // below.
                var results = await _loadOutbounds(_currentCancellationToken);
                foreach (var item in results)
                {
                    // Each document's amounts are the sums of its rows, so rows with RowAmount 10
                    // and 15 give the document a RowAmount of 25. The sums are written on the copy
                    // built in _loadOutbounds, not on the rows kept in TemporaryRows.
                    item.DiscountAmount = item.TemporaryRows.Select(x => x.DiscountAmount).DefaultIfEmpty(0).Sum();
                    item.NetAmountWithoutVat = item.TemporaryRows.Select(x => x.NetAmountWithoutVat).DefaultIfEmpty(0).Sum();
                    item.NetAmountWithVat = item.TemporaryRows.Select(x => x.NetAmountWithVat).DefaultIfEmpty(0).Sum();
                    item.VatAmount = item.TemporaryRows.Select(x => x.VatAmount).DefaultIfEmpty(0).Sum();
                    item.RowAmount = item.TemporaryRows.Select(x => x.RowAmount).DefaultIfEmpty(0).Sum();
                    OutboundProductTransactionItems.Add(item);
                }
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(
                new Action(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(OutboundProductTransactionItems));
                })
                );
            }
            catch (Exception)
            {
                // Errors are dropped without a message. The list stays empty and the token stays
                // set, so the next load cancels and disposes this source.
                Dispatcher.CurrentDispatcher.Invoke(
                new Action(() =>
                {
                    IsLoading = false;
                })
                );
            }
        }

        /// <summary>
        /// Builds the query on ViewsDbContext, adds whichever customer and date filters are set,
        /// then groups the rows by ProductTransactionId. The parameter shadows the field of the
        /// same name, and it is this parameter that is passed to ToListAsync.
        /// </summary>
        private async Task<List<ConsignmentStockOutboundProductTransactionRowItem>> _loadOutbounds(CancellationToken _currentCancellationToken)
        {
            using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // The Include loads each row's document, which the filters read and which is
                // copied onto each document item.
                IQueryable<ConsignmentStockOutboundProductTransactionRowItem> query = dbContext.ConsignmentStockOutboundProductTransactionRowsEditableList
                        .Include(nameof(ConsignmentStockOutboundProductTransactionRowItem.OutboundProductTransactionItem))
                        ;
                // Casting to int? lets IsNullOrZero treat a CustomerId of 0 as no filter.
                if (!((int?)CustomerId).IsNullOrZero())
                {
                    query = query.Where(x => x.OutboundProductTransactionItem.CustomerId == CustomerId);
                }
                if (DateFrom.HasValue)
                {
                    // TruncateTime on both sides compares dates only, so a document dated on the
                    // DateFrom day passes at any time of day.
                    query = query.Where(x => DbFunctions.TruncateTime(x.OutboundProductTransactionItem.DocumentDate) >= DbFunctions.TruncateTime(DateFrom));
                }
                if (DateTo.HasValue)
                {
                    // For the same reason, a document timed late on the DateTo day still passes
                    // the upper bound.
                    query = query.Where(x => DbFunctions.TruncateTime(x.OutboundProductTransactionItem.DocumentDate) <= DbFunctions.TruncateTime(DateTo));
                }
                var results = await query.ToListAsync(_currentCancellationToken);
                var result = new List<ConsignmentStockOutboundProductTransactionRowItem>();
                // Groups keep the order in which each ProductTransactionId first appears among the
                // fetched rows.
                var temp = results.GroupBy(x => x.ProductTransactionId);
                {
                    foreach (var documentGroup in temp)
                    {
                        // A copy of the first row of each group stands for the document, and the
                        // full group is kept in TemporaryRows for the next step.
                        var firstRow = documentGroup.First();
                        // CurrentValues.ToObject builds a new instance carrying only the first
                        // row's scalar values, so the navigation property is set again below. As a
                        // copy, it can take the summed amounts in LoadOutbounds without changing
                        // the first row kept in TemporaryRows.
                        var document = (ConsignmentStockOutboundProductTransactionRowItem)dbContext.Entry(firstRow).CurrentValues.ToObject();
                        document.OutboundProductTransactionItem = firstRow.OutboundProductTransactionItem;
                        document.TemporaryRows = documentGroup.ToList();
                        result.Add(document);
                    }
                }
                return result;
            }          
        }
        #endregion methods
    }
}
