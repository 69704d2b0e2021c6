/*
 * Shows a filterable report of tray assembly self-consumption rows and turns the selected unlinked
 * rows into pairs of stock documents. A query filtered by customer, date range and link state
 * fills Items. OnCompleted then loads the existing links for rows already linked. For each
 * selected unlinked row, GenerateProductTransactions copies a matching inbound delivery row into
 * two places: an outbound return document for the customer, and an inbound purchase document for
 * the supplier whose Code equals the customer's PrivateCode. Each copy is tied back to the report
 * row by a ProductTransactionRowLink. The purchase documents touched are then sent, and the report
 * is rebuilt, which moves the processed rows out of the unlinked view.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TrayAssemblySelfConsumptionProductTransactions;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers.CatalogHelpers;
using ERP.Domain.Utilities.Dictionary;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ProductTransaction = ERP.Database.ProductTransaction;
using ProductTransactionRow = ERP.Database.ProductTransactionRow;
using Customer = ERP.Database.Customer;
using ERP.Domain.Utilities.MathExtensions;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;
using System.Data.Entity.SqlServer;
using System.Windows.Input;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.TrayAssemblySelfConsumptionProductTransactions
{
    /// <summary>
    /// Report view model whose rows come from the GetTrayAssemblySelfConsumptionProductTransactions
    /// stored result. It adds filters, bulk selection and the generate command on top of the base
    /// report pipeline (GetQueryResults, then OnCompleted).
    /// </summary>
    public class TrayAssemblySelfConsumptionProductTransactionsViewModel : BaseUtilityDynaReportViewModel<GetTrayAssemblySelfConsumptionProductTransactionsResult>
    {
        /// <summary>
        /// The export view model receives the same Items collection the grid shows, so an export
        /// reflects the current report rows.
        /// </summary>
        public TrayAssemblySelfConsumptionProductTransactionsViewModel()
        {
            BaseViewExportViewModel = new TrayAssemblySelfConsumptionProductTransactionsExportViewModel(Items);
        }

        /// <summary>
        /// Created lazily on first access, so every binding and every RaiseCanExecuteChanged call
        /// uses the same instance.
        /// </summary>
        private DelegateCommand _generateProductTransactionsCommand;
        public DelegateCommand GenerateProductTransactionsCommand
        {
            get
            {
                if (_generateProductTransactionsCommand == null)
                {
                    // The execute delegate starts the async generation without awaiting it. The
                    // can-execute delegate is re-checked only when RaiseCanExecuteChanged is
                    // called, which happens on validation ticks, on completion, during generation
                    // and on ClearFilters.
                    _generateProductTransactionsCommand = new DelegateCommand(param => GenerateProductTransactions(), param => CanGenerateProductTransactions());
                }

                return _generateProductTransactionsCommand;
            }
        }

        /// <summary>
        /// Cached so the actions panel is built once per view model instance.
        /// </summary>
        private UserControl _actions;
        public override UserControl Actions
        {
            get
            {
                if (_actions is null)
                {
                    _actions = new TrayAssemblySelfConsumptionProductTransactionsSelectableActions();
                }

                return _actions;
            }
        }

        /// <summary>
        /// Opens the same report in its own maximized window. It uses a new user control instance,
        /// and SizeToContent is Manual so the maximized state is kept instead of shrinking to the
        /// content size.
        /// </summary>
        public override void Undock(object param)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ERP.Core.UserControls.TrayAssemblySelfConsumptionProductTransactions.TrayAssemblySelfConsumptionProductTransactions())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.TrayAssemblySelfConsumptionProductTransactions.Text");
        }

        public override UserControl GetDynamicList() => new TrayAssemblySelfConsumptionProductTransactionsList();

        /// <summary>
        /// Built on first access from the customer id current at that moment. Setting
        /// OriginalInvoiceCustomerId later does not rebuild this search list.
        /// </summary>
        private CustomersDynaSearchListViewModel _originalInvoiceCustomersSearchListViewModel;
        public CustomersDynaSearchListViewModel OriginalInvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_originalInvoiceCustomersSearchListViewModel is null)
                {
                    _originalInvoiceCustomersSearchListViewModel = new CustomersDynaSearchListViewModel(OriginalInvoiceCustomerId.GetValueOrDefault(), Window);
                    // The search list lets the user pick a customer but not add one from here.
                    _originalInvoiceCustomersSearchListViewModel.CanAddPermission = false;
                }

                return _originalInvoiceCustomersSearchListViewModel;
            }
        }

        /// <summary>
        /// Tri-state choice for a link-state filter: true, false, and a null key for showing
        /// everything. Each key is wrapped in KeyWrapper so the null choice can be stored like the
        /// other two. The labels come from resources, and the list is built once.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, string> _stateComboItems;
        public Dictionary<KeyWrapper<bool>, string> StateComboItems
        {
            get
            {
                if (_stateComboItems is null)
                {
                    _stateComboItems = new Dictionary<KeyWrapper<bool>, string>();
                    _stateComboItems.Add(new KeyWrapper<bool>(true), Resources.Default_Tooltips_ShowClosed_Text);
                    _stateComboItems.Add(new KeyWrapper<bool>(false), Resources.Entities_Container_Properties_ShowOpen_Label);
                    _stateComboItems.Add(new KeyWrapper<bool>(null), Resources.Entities_Drivers_Properties_ShowAll_Label);
                }

                return _stateComboItems;
            }
        }

        /// <summary>
        /// Outbound transaction types usable for the return document: outbound treatment, tray
        /// assembly action Outbound, not deleted. They are read from the database on first access
        /// only and keyed by Id, so later changes to the table are not seen until a new view model
        /// is made.
        /// </summary>
        private Dictionary<int, string> _returnTransactionTypesComboItems;
        public Dictionary<int, string> ReturnTransactionTypesComboItems
        {
            get
            {
                if (_returnTransactionTypesComboItems is null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        var trayAssemblyOutbound = (int)TrayAssemblyActionType.Outbound;
                        _returnTransactionTypesComboItems = transactionTypeModel.GetEntities(x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.TrayAssemblyActionType == trayAssemblyOutbound && !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _returnTransactionTypesComboItems;
            }
        }

        /// <summary>
        /// Inbound transaction types usable for the purchase document: inbound treatment, tray
        /// assembly action Purchase, not deleted. They are loaded once and keyed by Id, like the
        /// return list.
        /// </summary>
        private Dictionary<int, string> _purchaseTransactionTypesComboItems;
        public Dictionary<int, string> PurchaseTransactionTypesComboItems
        {
            get
            {
                if (_purchaseTransactionTypesComboItems is null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        var purchaseActionType = (int)TrayAssemblyActionType.Purchase;
                        _purchaseTransactionTypesComboItems = transactionTypeModel.GetEntities(x => x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.TrayAssemblyActionType == purchaseActionType && !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _purchaseTransactionTypesComboItems;
            }
        }

        /// <summary>
        /// Customer filter passed to the report query. Null means the query gets no customer value.
        /// </summary>
        private int? _originalInvoiceCustomerId;
        public int? OriginalInvoiceCustomerId
        {
            get { return _originalInvoiceCustomerId; }
            set
            {
                _originalInvoiceCustomerId = value;
                NotifyPropertyChanged(nameof(OriginalInvoiceCustomerId));
            }
        }

        /// <summary>
        /// Start of the date filter. It may never be set after EndDate.
        /// </summary>
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // With EndDate set, a value later than EndDate clears the start instead of storing
                // it. For example, if EndDate is one day before the new value, StartDate becomes
                // null. Assigning null also ends up null, because a nullable comparison against
                // null is false.
                if (value <= EndDate || EndDate is null)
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

        private DateTime? _endDate;
        /// <summary>
        /// End of the date filter, the mirror of StartDate. A value earlier than StartDate is
        /// replaced by null.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (value >= StartDate || StartDate is null)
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

        /// <summary>
        /// Link-state filter sent to the query. It starts as false, so the first report shows
        /// unlinked rows, which are the ones generation can act on. ClearFilters restores this
        /// value.
        /// </summary>
        private bool? _isLinked = false;
        public bool? IsLinked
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
        /// Header checkbox state. It returns true when all rows are selected, false when none are,
        /// and null for a mix. An empty Items returns true, because All on an empty sequence is
        /// true.
        /// </summary>
        public bool? AreAllItemsSelected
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

                return null;
            }
            set
            {
                // Assigning null, which a three-state checkbox produces, changes no row. Only the
                // notification is raised, and the getter then recomputes the real state.
                if (value.HasValue)
                {
                    foreach (GetTrayAssemblySelfConsumptionProductTransactionsResult item in Items)
                    {
                        item.IsSelected = value.Value;
                    }
                }

                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            }
        }

        /// <summary>
        /// Id of the outbound type used for return documents. Zero means none is chosen, and
        /// generation refuses to run.
        /// </summary>
        private int _returnTransactionTypeId;
        public int ReturnTransactionTypeId
        {
            get
            {
                return _returnTransactionTypeId;
            }
            set
            {
                _returnTransactionTypeId = value;
                NotifyPropertyChanged(nameof(ReturnTransactionTypeId));
            }
        }

        /// <summary>
        /// Id of the inbound type used for purchase documents. Zero also blocks generation.
        /// </summary>
        private int _purchaseTransactionTypeId;
        public int PurchaseTransactionTypeId
        {
            get
            {
                return _purchaseTransactionTypeId;
            }
            set
            {
                _purchaseTransactionTypeId = value;
                NotifyPropertyChanged(nameof(PurchaseTransactionTypeId));
            }
        }

        /// <summary>
        /// Runs the stored query on a fresh context and sorts the rows by DocumentDate. The context
        /// is disposed before the list is returned, so the rows are plain in-memory results.
        /// </summary>
        public override async Task<List<GetTrayAssemblySelfConsumptionProductTransactionsResult>> GetQueryResults(CancellationToken cancellationToken)
        {
            var itemsResult = new List<GetTrayAssemblySelfConsumptionProductTransactionsResult>();

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var dataResult = await _getTrayAssemblySelfConsumptionProductTransactionsResultQueryResult(dbContext, cancellationToken);
                itemsResult = dataResult;
            }

            return itemsResult.OrderBy(x => x.DocumentDate).ToList();
        }

        /// <summary>
        /// Passes the four filter properties as they are at call time. Null start, end or link
        /// values are forwarded as null.
        /// </summary>
        public async Task<List<GetTrayAssemblySelfConsumptionProductTransactionsResult>> _getTrayAssemblySelfConsumptionProductTransactionsResultQueryResult(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            var query = await dbContext.GetTrayAssemblySelfConsumptionProductTransactionsResultAsync(OriginalInvoiceCustomerId, StartDate, EndDate, IsLinked);

            return query;
        }

        /// <summary>
        /// Item selection changes do not reach the command by themselves. Re-raising can-execute on
        /// each validation tick keeps the generate button in step with the checkboxes.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            GenerateProductTransactionsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Preselects the first key of each type list, or 0 when a list is empty. A 0 left in
        /// either property makes GenerateProductTransactions stop with an error notification.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            ReturnTransactionTypeId = ReturnTransactionTypesComboItems.Select(x => x.Key).DefaultIfEmpty(0).First();
            PurchaseTransactionTypeId = PurchaseTransactionTypesComboItems.Select(x => x.Key).DefaultIfEmpty(0).First();

            await Task.CompletedTask;
        }

        /// <summary>
        /// After the base load, refreshes the header checkbox and the command. It then attaches
        /// link details to every row whose IsLinked is true.
        /// </summary>
        public override async Task OnCompleted()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(AreAllItemsSelected));

                GenerateProductTransactionsCommand.RaiseCanExecuteChanged();
            });

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Only linked rows need their links. Their ids are sent to the database as a
                // Contains filter, which EF turns into an IN list.
                var Ids = Items.Where(x => x.IsLinked).Select(x => x.Id).ToList();

                var linkTypes = new List<LinkType>()
                {
                    LinkType.ProductionSelfConsumption,
                    LinkType.ProductionSelfConsumptionReverted
                };

                // Reads both link kinds created by generation: the purchase copy
                // (ProductionSelfConsumption) and the return copy
                // (ProductionSelfConsumptionReverted). It includes the linked row's product group
                // and transaction type so the grid can show them without further queries.
                var linksData = await dbContext.ProductTransactionRowLinks
                   .Where(x => linkTypes.Contains(x.LinkType) && Ids.Contains(x.ProductTransactionRowId) && !x.IsDeleted)
                   .Include(x => x.LinkedProductTransactionRow.Product.ProductGroup)
                   .Include(x => x.LinkedProductTransactionRow.ProductTransaction.TransactionType)
                   .ToListAsync();

                foreach (GetTrayAssemblySelfConsumptionProductTransactionsResult item in Items.Where(x => x.IsLinked))
                {
                    // Each linked row gets its own links ordered by the integer value of LinkType,
                    // which gives the same order for every row. A linked row with no live links
                    // gets an empty collection.
                    item.Links = new System.Collections.ObjectModel.ObservableCollection<ERP.Database.ProductTransactionRowLink>(linksData
                            .Where(x => x.ProductTransactionRowId == item.Id)
                            .OrderBy(x => (int)x.LinkType)
                            .ToList());
                }
            }

            await base.OnCompleted();
        }

        /// <summary>
        /// No filter combination is rejected. Every field may be empty, and the query receives
        /// nulls.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        /// <summary>
        /// True only when at least one row is both selected and unlinked. Selected rows that are
        /// already linked are ignored by generation too.
        /// </summary>
        private bool CanGenerateProductTransactions()
        {
            if (Items.Any(x => x.IsSelected))
            {
                return Items.Any(x => x.IsSelected && !x.IsLinked);
            }

            return false;
        }

        /// <summary>
        /// Wraps the real work with a busy flag, a progress dialog and up-front checks. Both
        /// transaction type ids are checked separately, so both errors can appear at once.
        /// </summary>
        private async Task GenerateProductTransactions()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
                GenerateProductTransactionsCommand.RaiseCanExecuteChanged();
            });

            ProgressDialogController loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            await Task.Delay(200); // Defer the close method a little, to allow the progress dialog to complete set up

            bool isValid = true;
            // IsNullOrZero on these ints catches the 0 left by InitializeViewModel when no
            // matching type exists.
            if (MathExtensions.IsNullOrZero(ReturnTransactionTypeId))
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Nessuna causale di reso impostata", NotificationType.Error);
                isValid = false;
            }
            if (MathExtensions.IsNullOrZero(PurchaseTransactionTypeId))
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Nessuna causale di acquisto impostata", NotificationType.Error);
                isValid = false;
            }

            if (isValid)
            {
                // The selection is taken after validation and frozen in a list. Later checkbox
                // changes do not affect the run in progress.
                var selecteditems = Items.Where(x => x.IsSelected && !x.IsLinked).ToList();

                try
                {
                    // Any exception, for example from FirstAsync when a row's customer is missing,
                    // ends the whole run here. It is shown as a notification, and the send and
                    // report rebuild steps inside are skipped.
                    await _generateProductTransactions(selecteditems);
                }
                catch (Exception ex)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, ex.Message, NotificationType.Error);
                }
            }

            // The dialog closes and the busy state clears whether generation succeeded, failed
            // validation or threw.
            await loader.CloseAsync();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
                GenerateProductTransactionsCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Processes the rows oldest document date first, using one database context per row. A row
        /// with no inbound delivery, no customer private code or no matching supplier is skipped
        /// with a notification. A failed save in either document returns immediately, which also
        /// skips sending and rebuilding. Each purchase document that received a row is recorded
        /// once and sent after the loop.
        /// </summary>
        private async Task _generateProductTransactions(List<GetTrayAssemblySelfConsumptionProductTransactionsResult> selecteditems)
        {
            List<int> productTransactionIdsToSend = new List<int>();
            foreach (var item in selecteditems.OrderBy(x => x.DocumentDate))
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Looks up the raw material delivery: a live inbound row on the row's original
                    // production order row. Its deposit becomes the deposit of both new documents,
                    // and its data is the template for both copied rows. No ordering is applied,
                    // so with several candidates any one may be returned.
                    var firstInbound = await dbContext.ProductTransactionRows
                        .Where(x => x.ProductionOrderRowId == item.OriginalProductionOrderRowId && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !x.IsDeleted)
                        .Include(x => x.ProductTransaction.TransactionType)
                        .FirstOrDefaultAsync();

                    if (firstInbound is null)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Consegna di materia prima non trovata", NotificationType.Error);
                        continue;
                    }

                    // FirstAsync throws when no customer has this id. That exception escapes the
                    // loop and is caught by GenerateProductTransactions.
                    var supplierCode = await dbContext.Customers.Where(x => x.Id == item.OriginalInvoiceCustomerId)
                        .Select(x => x.PrivateCode)
                        .FirstAsync();

                    if (string.IsNullOrEmpty(supplierCode))
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Fornitore corrispondente a cliente non compilato", NotificationType.Error);
                        continue;
                    }

                    // Customer and supplier are matched by text: the customer's PrivateCode must
                    // equal a live supplier Code. DefaultIfEmpty(0) turns "not found" into 0
                    // instead of an exception.
                    var supplierId = await dbContext.Suppliers
                        .Where(x => x.Code == supplierCode && !x.IsDeleted)
                        .Select(x => x.Id)
                        .DefaultIfEmpty(0)
                        .FirstAsync();

                    if (MathExtensions.IsNullOrZero(supplierId))
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Fornitore corrispondente a cliente non individuato", NotificationType.Error);
                        continue;
                    }

                    // The return document comes first, because its document number becomes the
                    // purchase document's number and is used to match an existing purchase header.
                    var documentNumber = await _generateReturnProductTransaction(item, firstInbound, dbContext);

                    if (string.IsNullOrEmpty(documentNumber))
                    {
                        return;
                    }

                    var productTransactionRow = await _generateProductTransactions(item, firstInbound, documentNumber, supplierId, dbContext);

                    if (productTransactionRow is null)
                    {
                        return;
                    }

                    // Several rows can land on the same purchase header, for example same
                    // supplier, deposit and date. The id is kept once, so each document is sent a
                    // single time.
                    if (!productTransactionIdsToSend.Contains(productTransactionRow.ProductTransactionId))
                    {
                        productTransactionIdsToSend.Add(productTransactionRow.ProductTransactionId);
                    }
                }
            }

            foreach (var productTransactionId in productTransactionIdsToSend)
            {
                // Sending happens only after every row is processed, and one call is made per
                // distinct purchase document id.
                await TrayAssemblyHelper.SendAndNotifyError(productTransactionId);
            }

            // Reloading moves the rows just linked out of the default unlinked view and refreshes
            // their link state.
            await BuildReport();
        }

        /// <summary>
        /// Adds a zero-value return row for the customer and links it to the report row. An open
        /// return header with the same type, customer, deposit and document date is reused, so rows
        /// from one day and deposit share a document. The method returns that header's document
        /// number, or an empty string when a save fails, which tells the caller to stop.
        /// </summary>
        private async Task<string> _generateReturnProductTransaction(GetTrayAssemblySelfConsumptionProductTransactionsResult item, ProductTransactionRow inboundProductTransactionRow, ErpDatabaseContainer dbContext)
        {
            var productTransaction = await dbContext.ProductTransactions.Where(x => x.TransactionTypeId == ReturnTransactionTypeId && x.CustomerId == item.OriginalInvoiceCustomerId && x.DepositId == inboundProductTransactionRow.ProductTransaction.DepositId && x.DocumentDate == item.DocumentDate && !x.IsDeleted)
                .Include(x => x.ProductTransactionRows)
                .FirstOrDefaultAsync();

            if (productTransaction is null)
            {
                productTransaction = new ProductTransaction();
                productTransaction.TransactionTypeId = ReturnTransactionTypeId;

                // A new header is filled through the outbound model: customer, deposit from the
                // inbound row's document, and the report row's date as both document and transport
                // date. The copied row is later attached to productTransaction, the entity handed
                // to this model.
                using (var dynaProductTransactionModel = new DynaOutboundProductTransactionModel(productTransaction, true, false))
                {
                    dynaProductTransactionModel.CustomerId = item.OriginalInvoiceCustomerId;
                    dynaProductTransactionModel.DepositId = inboundProductTransactionRow.ProductTransaction.DepositId;
                    dynaProductTransactionModel.Entity.DocumentDate = item.DocumentDate;
                    dynaProductTransactionModel.Entity.TransportDateTime = item.DocumentDate;

                    var returnProductTransaction = dynaProductTransactionModel.Save(dbContext);
                    if (returnProductTransaction is null)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Errore generico in salvataggio testata", NotificationType.Error);

                        return string.Empty;
                    }
                }
            }

            // The inbound row is read untracked so its values can be copied into a new entity.
            // Tracking it would make EF see the edits below as changes to the original delivery
            // row.
            var productTransactionRow = await dbContext.ProductTransactionRows
                    .Where(x => x.Id == inboundProductTransactionRow.Id)
                    .AsNoTracking()
                    .FirstAsync();

            productTransactionRow.LinkedProductTransactionRowId = null;
            // Setting Id to 0 makes Add insert a new row instead of pointing at the original. The
            // link and purchase order references are cleared so the copy carries none of the
            // delivery's own ties.
            productTransactionRow.Id = 0;
            productTransactionRow.ProductTransactionId = productTransaction.Id;
            productTransactionRow.ProductTransaction = productTransaction;
            productTransactionRow.PurchaseOrderRowId = null;

            // The model sets the quantity from the report row and a value of zero. The row number
            // is the model's next number plus one, whereas the purchase side uses the next number
            // as it is.
            using (var dynaProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
            {
                dynaProductTransactionRowModel.ValuePerUnit = 0;
                dynaProductTransactionRowModel.MainQuantity = item.MainQuantity;
                dynaProductTransactionRowModel.Entity.RowNumber = dynaProductTransactionRowModel.GetNextRowNumber(dbContext) + 1;
            }

            dbContext.ProductTransactionRows.Add(productTransactionRow);
            // Links the report row (item.Id) to the new return row as a reverted self-consumption.
            // OnCompleted reads this link back. The row and link are saved together in the one
            // SaveChanges call.
            dbContext.ProductTransactionRowLinks.Add(new ProductTransactionRowLink()
            {
                LinkType = LinkType.ProductionSelfConsumptionReverted,
                ProductTransactionRowId = item.Id,
                LinkedProductTransactionRow = productTransactionRow,
            });
            var savedRows = dbContext.SaveChanges();


            if (savedRows == -1)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Errore generico in salvataggio riga", NotificationType.Error);

                return string.Empty;
            }

            return productTransaction.DocumentNumber;
        }

        /// <summary>
        /// Adds a priced purchase row for the supplier and links it to the report row. The header
        /// is looked up first with the return's document number, then without it. A new header is
        /// created, numbered with documentNumber, only when neither lookup finds one. It returns
        /// the saved row, or null on a failed save.
        /// </summary>
        private async Task<ProductTransactionRow> _generateProductTransactions(GetTrayAssemblySelfConsumptionProductTransactionsResult item, ProductTransactionRow inboundProductTransactionRow, string documentNumber, int supplierId, ErpDatabaseContainer dbContext)
        {
            var productTransaction = await dbContext.ProductTransactions.Where(x => x.TransactionTypeId == PurchaseTransactionTypeId && x.SupplierId == supplierId && x.DepositId == inboundProductTransactionRow.ProductTransaction.DepositId && x.DocumentDate == item.DocumentDate && x.DocumentNumber == documentNumber && !x.IsDeleted)
               .Include(x => x.ProductTransactionRows)
               .FirstOrDefaultAsync();

            if (productTransaction is null)
            {
                // Fallback lookup: any live purchase header with the same type, supplier, deposit
                // and date is reused, even if its document number differs from the return's.
                productTransaction = await dbContext.ProductTransactions.Where(x => x.TransactionTypeId == PurchaseTransactionTypeId && x.SupplierId == supplierId && x.DepositId == inboundProductTransactionRow.ProductTransaction.DepositId && x.DocumentDate == item.DocumentDate && !x.IsDeleted)
               .Include(x => x.ProductTransactionRows)
               .FirstOrDefaultAsync();
            }

            if (productTransaction is null)
            {
                productTransaction = new ProductTransaction();
                productTransaction.TransactionTypeId = PurchaseTransactionTypeId;

                // A new header gets the return's document number, the supplier, the inbound
                // deposit, and the report row's date as both document and issue date.
                using (var dynaProductTransactionModel = new DynaInboundProductTransactionModel(productTransaction, true))
                {
                    dynaProductTransactionModel.Entity.DocumentNumber = documentNumber;
                    dynaProductTransactionModel.SupplierId = supplierId;
                    dynaProductTransactionModel.DepositId = inboundProductTransactionRow.ProductTransaction.DepositId;
                    dynaProductTransactionModel.Entity.DocumentDate = item.DocumentDate;
                    dynaProductTransactionModel.Entity.IssueDate = item.DocumentDate;

                    var returnProductTransaction = dynaProductTransactionModel.Save(dbContext);
                    if (returnProductTransaction is null)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Errore generico in salvataggio testata", NotificationType.Error);

                        return null;
                    }
                }
            }

            // The same untracked copy technique as the return row. The delivery row is cloned, and
            // it becomes a new insert once Id is 0.
            var productTransactionRow = await dbContext.ProductTransactionRows
                    .Where(x => x.Id == inboundProductTransactionRow.Id)
                    .AsNoTracking()
                    .FirstAsync();

            productTransactionRow.LinkedProductTransactionRowId = null;
            productTransactionRow.Id = 0;
            productTransactionRow.ProductTransactionId = productTransaction.Id;
            productTransactionRow.ProductTransaction = productTransaction;
            productTransactionRow.PurchaseOrderRowId = null;

            using (DynaInboundProductTransactionRowModel dynaProductTransactionRowModel = new DynaInboundProductTransactionRowModel(productTransactionRow))
            {
                dynaProductTransactionRowModel.MainQuantity = item.MainQuantity;
                // The row number comes from the model's async next-number helper, with no extra
                // offset here.
                dynaProductTransactionRowModel.Entity.RowNumber = await dynaProductTransactionRowModel.GetNextRowNumberAsync(dbContext);

                // Prices the row from the supplier catalog at the header date, for this product,
                // quantity and currency. A header with no currency passes 0. SupplierId.Value is
                // read from the header, whether it was found or created above.
                var price = PurchaseCatalogRowHelper.GetCatalogPrice(productTransactionRow.ProductTransaction.DocumentDate,
                    productTransactionRow.ProductTransaction.DocumentDate,
                    productTransactionRow.ProductTransaction.SupplierId.Value,
                    0,
                    productTransactionRow.ProductId,
                    productTransactionRow.MainQuantity,
                    productTransactionRow.ProductTransaction.CurrencyId.GetValueOrDefault(0)
                    );

                // A missing catalog price is only a warning. ValuePerUnit is not set here, and the
                // row is still saved.
                if (price is null)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Listino fornitore non trovato", NotificationType.Warning);
                }
                else
                {
                    dynaProductTransactionRowModel.ValuePerUnit = price.CurrentValuePerUnit;
                }
            }

            dbContext.ProductTransactionRows.Add(productTransactionRow);
            // Links the report row to the new purchase row as ProductionSelfConsumption, the link
            // kind OnCompleted lists alongside the reverted one.
            dbContext.ProductTransactionRowLinks.Add(new ProductTransactionRowLink()
            {
                LinkType = LinkType.ProductionSelfConsumption,
                ProductTransactionRowId = item.Id,
                LinkedProductTransactionRow = productTransactionRow,
            });

            var savedRows = await dbContext.SaveChangesAsync();

            if (savedRows == -1)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, $"Errore generico in salvataggio riga", NotificationType.Error);

                return null;
            }

            return productTransactionRow;
        }

        /// <summary>
        /// Resets the filters to their initial state, with IsLinked false as on first load. It
        /// unchecks all rows before emptying Items, drops the dynamic list and clears a stuck busy
        /// flag. Both commands are then re-evaluated, and with no items the generate command
        /// becomes disabled.
        /// </summary>
        public async Task ClearFilters()
        {
            StartDate = null;
            EndDate = null;
            IsLinked = false;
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
            GenerateProductTransactionsCommand.RaiseCanExecuteChanged();
        }
    }
}
