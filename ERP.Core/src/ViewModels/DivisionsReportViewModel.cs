/*
 * Backs a WPF report that lists outbound product transactions of the division transaction type,
 * filtered by date range, customer, product group, product category, product and document number.
 * The base report class calls GetQueryResults, which runs _getDivisions off the UI thread; that
 * method builds a LinqKit predicate from the current filter properties, loads matching
 * transactions with their row items, and wraps each in a DivisionItem. The clear command sends the
 * ids of the selected rows to DivisionHelper.ClearDivisions, writes each returned log to MongoDB
 * as a DeckerDocument when MongoManager reports a server, raises an alert if any log contains
 * "ERROR", and then rebuilds the report. InitializeViewModel creates the customer and product
 * pickers and wires them to the filter properties, so it must run before those pickers are used.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DivisionsReport;
using ERP.Core.UserControls.UtilityDynaReport.DivisionsReport;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Application = System.Windows.Application;




        namespace ERP.Core.ViewModels
        {
            public class DivisionsReportViewModel : BaseUtilityDynaReportViewModel<DivisionItem>
            {
                #region Command Definitions

                /// <summary>
                /// Created on first access and then reused; the lambda starts _clear and discards
                /// its Task, so the command returns without waiting for the clear to finish.
                /// </summary>
                private DelegateCommand _clearCommand;
                public DelegateCommand ClearCommand
                {
                    get
                    {
                        if (null == _clearCommand)
                        {
                            _clearCommand = new DelegateCommand(param => { _clear(); });
                        }

                        return _clearCommand;
                    }
                }

        /// <summary>
        /// Created on first access and then reused; each execution opens a new logs window.
        /// </summary>
        private DelegateCommand _openLogsCommand;
        public DelegateCommand OpenLogsCommand
        {
            get
            {
                if (null == _openLogsCommand)
                {
                    _openLogsCommand = new DelegateCommand(param => { _openLogs(); });
                }

                return _openLogsCommand;
            }
        }

                #endregion

                #region Property Binding

                private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
                public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
                {
                    get => _productGroupsProductCategoriesViewModel;
                    set
                    {
                        // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so
                        // Invoke runs the body right away on that thread. The value must not be
                        // null, because its Window is set at once so the picker shares this
                        // report's window.
                        Dispatcher.CurrentDispatcher.Invoke(
                                                            () =>
                                                            {
                                                                _productGroupsProductCategoriesViewModel = value;
                                                                _productGroupsProductCategoriesViewModel.Window = Window;
                                                                NotifyPropertyChanged("ProductGroupsProductCategoriesViewModel");
                                                            });
                    }
                }

                private CustomersSearchListViewModel _customersSearchListViewModel;
                public CustomersSearchListViewModel CustomersSearchListViewModel
                {
                    get => _customersSearchListViewModel;
                    set
                    {
                        // Same pattern as the product picker: the value must not be null, because
                        // its Window is overwritten with this report's window before the change is
                        // announced.
                        Dispatcher.CurrentDispatcher.Invoke(
                                                            () =>
                                                            {
                                                                _customersSearchListViewModel = value;
                                                                _customersSearchListViewModel.Window = Window;
                                                                NotifyPropertyChanged("CustomersSearchListViewModel");
                                                            });
                    }
                }

                private DateTime? _startDate = null;
                public DateTime? StartDate
                {
                    get => _startDate;
                    set
                    {
                        // Comparisons between nullable dates are false when either side is null,
                        // so a start after the end is stored as null instead of being rejected.
                        // Example: with EndDate 10 March, setting 12 March leaves StartDate null.
                        // Setting null also ends up as null.
                        if (value <= EndDate || EndDate == null)
                        {
                            _startDate = value;
                        }
                        else
                        {
                            _startDate = default(DateTime?);
                        }

                        NotifyPropertyChanged("StartDate");
                    }
                }

                private DateTime? _endDate = null;
                public DateTime? EndDate
                {
                    get => _endDate;
                    set
                    {
                        // Mirrors StartDate: an end before the start clears EndDate to null. With
                        // StartDate 5 March, setting 1 March stores null.
                        if (value >= StartDate || StartDate == null)
                        {
                            _endDate = value;
                        }
                        else
                        {
                            _endDate = default(DateTime?);
                        }

                        NotifyPropertyChanged("EndDate");
                    }
                }

                private int? _customerId = null;

                public int? CustomerId
                {
                    get => _customerId;
                    set
                    {
                        _customerId = value;
                        NotifyPropertyChanged("CustomerId");
                    }
                }

                private int? _productId = null;
                public int? ProductId
                {
                    get => _productId;
                    set
                    {
                        _productId = value;
                        NotifyPropertyChanged("ProductId");
                    }
                }

                private int? _productGroup = null;
                public int? ProductGroupId
                {
                    get => _productGroup;
                    set
                    {
                        _productGroup = value;
                        NotifyPropertyChanged("ProductGroupId");
                    }
                }

                private int? _productCategoryId = null;
                public int? ProductCategoryId
                {
                    get => _productCategoryId;
                    set
                    {
                        _productCategoryId = value;
                        NotifyPropertyChanged("ProductCategoryId");
                    }
                }

                private string _documentNumber = null;
                public string DocumentNumber
                {
                    get => _documentNumber;
                    set
                    {
                        _documentNumber = value;
                        NotifyPropertyChanged("DocumentNumber");
                    }
                }

                private bool _selectAll = false;
                public bool SelectAll
                {
                    get => _selectAll;
                    set
                    {
                        // Pushes the new value into every loaded item, so toggling it overrides
                        // any rows the user ticked one by one.
                        Dispatcher.CurrentDispatcher.Invoke(() =>
                                                            {
                                                                _selectAll = value;

                                                                foreach (var item in Items)
                                                                {
                                                                    item.IsSelected = value;
                                                                }

                                                                NotifyPropertyChanged("SelectAll");
                                                            });
                    }
                }

                /// <summary>
                /// Cached so the base class always gets the same actions control.
                /// </summary>
                private UserControl _actions;

                #endregion

                #region Initializers

                public DivisionsReportViewModel()
                {
                    IsSelectable = false;
                }
                public override UserControl GetDynamicList()
                {
                    return new DivisionsReportList();
                }

                /// <summary>
                /// Task.Run unwraps the inner Task, so the awaited result is the list itself, and
                /// the database work stays off the UI thread. The result is null if the query
                /// failed.
                /// </summary>
                public override async Task<List<DivisionItem>> GetQueryResults(System.Threading.CancellationToken cancellationToken)
                {
                    return await Task.Run(() => _getDivisions(cancellationToken));
                }

                public override UserControl Actions
                {
                    get
                    {
                        if (null == _actions)
                        {
                            _actions = new DivisionsReportActions();
                        }

                        return _actions;
                    }
                }

        public async Task<List<DivisionItem>> _getDivisions(System.Threading.CancellationToken cancellationToken)
        {
            try
            {

                // A new context is opened for each query and disposed once the rows have been
                // materialised.
                using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    // The filter is applied before Include, so only matching transactions load
                    // their row items. The token is passed to ToListAsync; a cancellation surfaces
                    // as an exception.
                    var query = await dbContext.OutboundProductTransactionsEditableList.Where(_getExpressions()).Include(x => x.OutboundProductTransactionRowItems).ToListAsync(cancellationToken);

                    // Division is left at its default of zero.
                    return query.Select(x => new DivisionItem() { OutboundProductTransactionItem = x }).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Every query starts from the division transaction type, and each filter that is set is
        /// ANDed onto it. The lambdas refer to the properties rather than copies, so values are
        /// read when the query is translated, which _getDivisions does immediately.
        /// </summary>
        private Expression<Func<OutboundProductTransactionItem, bool>> _getExpressions()
        {
            Expression<Func<OutboundProductTransactionItem, bool>> expressions = x => x.TransactionTypeId == DivisionHelper.DivisionTransactionTypeId;

            // Both date bounds are inclusive comparisons against DocumentDate.
            if (StartDate.HasValue)
            {
                expressions = expressions.And(x => x.DocumentDate >= StartDate.Value);
            }

            if (EndDate.HasValue)
            {
                expressions = expressions.And(x => x.DocumentDate <= EndDate.Value);
            }

            // This check uses HasValue, so a customer id of 0 still filters on customer 0. The
            // product filters below use IsNullOrZero, which treats 0 the same as null, meaning no
            // filter.
            if (CustomerId.HasValue)
            {
                expressions = expressions.And(x => x.CustomerId == CustomerId.Value);
            }

            // Each row-level filter is a separate Any, so the conditions may match different rows.
            // A transaction with one row in group 5 and another row for product 9 passes group 5
            // together with product 9.
            if (!ProductGroupId.IsNullOrZero())
            {
                expressions = expressions.And(x => x.OutboundProductTransactionRowItems.Any(y => y.ProductGroupId == ProductGroupId.Value));
            }

            if (!ProductId.IsNullOrZero())
            {
                expressions = expressions.And(x => x.OutboundProductTransactionRowItems.Any(y => y.ProductId == ProductId.Value));
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                expressions = expressions.And(x => x.OutboundProductTransactionRowItems.Any(y => y.ProductCategoryId == ProductCategoryId.Value));
            }

            // Exact match on the document number; a null or empty value adds no condition.
            if (!string.IsNullOrEmpty(DocumentNumber))
                expressions = expressions.And(x => x.DocumentNumber == DocumentNumber);

            return expressions;
        }

        /// <summary>
        /// The picker receives setter and getter pairs for the group, category and product filters.
        /// The getters turn null into 0, which _getExpressions also treats as no filter. The method
        /// awaits nothing, so it completes synchronously.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);

            // Assigning through the property runs its setter, which sets the picker's Window to
            // this report's window.
            ProductGroupsProductCategoriesViewModel =
                new ProductGroupsProductCategoriesViewModel(
                                                            value =>
                                                            {
                                                                ProductGroupId = value;
                                                            },
                                                            () => ProductGroupId.GetValueOrDefault(),
                                                            value =>
                                                            {
                                                                ProductCategoryId = value;
                                                            },
                                                            () => ProductCategoryId.GetValueOrDefault(),
                                                            value =>
                                                            {
                                                                ProductId = value;
                                                            },
                                                            () => ProductId.GetValueOrDefault(),
                                                            false, true, true, true);
        }

        #endregion

        #region Export

        /// <summary>
        /// Excel export is turned off for this report.
        /// </summary>
        public override bool CanExportExcel()
            => false;

        #endregion

        #region Properties

        /// <summary>
        /// No filter is required, so running with every field empty returns all division-type
        /// transactions.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        #endregion

        #region Methods

        private async Task _clear()
        {
            // With nothing selected, the method returns before any dialog is shown.
            if (!Items.Any(x => x.IsSelected))
            {
                return;
            }

            // An indeterminate progress dialog is shown on the main window and covers both the
            // clear and the report rebuild.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                await Task.Run(() =>
                {
                    // Items are read on a worker thread here. Each logger returned by
                    // ClearDivisions is saved separately before any error check is made.
                    var logs = DivisionHelper.ClearDivisions(Items.Where(x => x.IsSelected).Select(x => x.OutboundProductTransactionItem.Id).ToList());

                    foreach (var item in logs)
                    {
                        _saveToMango(item);
                    }

                    // The error alert depends on the text "ERROR" appearing in a logger's
                    // GetAllLogs result; logs that report failures in other words do not raise it.
                    if (logs.Any(x => x.GetAllLogs().Contains("ERROR")))
                    {
                        NotificationAlertManager.Send(string.Empty, "Check Logs", NotificationType.Error);
                    }
                });

                // The report is rebuilt after clearing so the grid shows the new database state.
                await BuildReport();
            }
            finally
            {
                // The dialog is closed in finally, so it does not stay open if the clear or the
                // rebuild throws.
                await loader.CloseAsync();
            }
        }
        /// <summary>
        /// Does nothing unless MongoManager.IsThereAnyMongo returns true. Otherwise it opens a
        /// client from the "Mongo" connection string on each call and inserts one document per
        /// logger.
        /// </summary>
        private void _saveToMango(Domain.Helpers.Logger logger)
        {
            if (!MongoManager.IsThereAnyMongo()) return;

            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase(DivisionHelper.databaseName);
            var collection = database.GetCollection<DeckerDocument>(DivisionHelper.collectionName);
            // Description takes the logger's info text. The outer Join over a one-element array
            // returns the inner string unchanged, so Body is all log lines separated by newlines.
            collection.InsertOne(new DeckerDocument()
            {
                Description = logger.GetInfo(),
                Body = string.Join(Environment.NewLine, new string[]
                 {
                    string.Join(Environment.NewLine, logger.GetAllLogs()),
                 })
            });
        }
        /// <summary>
        /// SizeToContent is set to Manual so the window's content does not override the maximized
        /// size.
        /// </summary>
        private void _openLogs()
        {
            var _ = new Child(new DivisionLogsViewer()) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindow(_, "LOGS");
        }

        #endregion
    }

    /// <summary>
    /// One report row that wraps a single transaction. Division is not set anywhere in this view
    /// model.
    /// </summary>
    public class DivisionItem : BaseViewItem
    {
        public OutboundProductTransactionItem OutboundProductTransactionItem { get; set; }
        public decimal Division { get; set; }
    }

        /// <summary>
        /// BsonIgnoreExtraElements lets stored documents with fields this class lacks be read back
        /// without a serialization error.
        /// </summary>
        [BsonIgnoreExtraElements]
        public class DeckerDocument
        {
            /// <summary>
            /// Each new log document is stamped with local time and the current session's user id,
            /// or 0 when there is no session.
            /// </summary>
            public DeckerDocument()
            {
                DateTime = DateTime.Now;

                UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            }

            /// <summary>
            /// Left as the default ObjectId; the MongoDB driver generates a new one during
            /// InsertOne.
            /// </summary>
            public ObjectId Id { get; set; }
            public DateTime DateTime { get; set; }
            public int UserId { get; set; }

            public string Description { get; set; }
            public string Body { get; set; }
        }
}
