/*
 * Imports order rows from csv, xls or xlsx files that the user picks. Each valid row becomes a
 * saved outbound product transaction with one row and a delivery against an existing sales order
 * row. The view model keeps the picked files in Excels, along with the header values that every
 * generated transaction copies: deposit, document date, transport date and time, and transaction
 * type. Save runs the steps in a fixed order: read all files, create missing customer
 * destinations, build the transaction entities, then save them and collect the new document ids.
 * Each database step opens its own ErpDatabaseContainer, so destinations must be saved before
 * generation can find them.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Core.Components.ProductsValues;
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.CSharp.RuntimeBinder;
using MiniExcelLibs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public class ExcelToProductTransactionsViewModel : BaseViewModel
    {
        #region MEMBERS
        Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Zero means no deposit has been chosen, and Save then stops without a message.
        /// </summary>
        int _depositId;
        DateTime _documentDate;
        DateTime _transportDateTime;
        #endregion MEMBERS

        #region PROPERTIES
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Loaded once and cached. It lists the active deposits that are not
                    // UDC-handled.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(additionalExpression: x => !x.IsUdcHandled);
                }
                return _depositsComboItems;
            }
        }
        public int DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }
        /// <summary>
        /// One day after ProductsValues.LastDate, with the same time of day as LastDate because
        /// AddDays keeps it.
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return ProductsValues.LastDate.AddDays(1);
            }
        }
        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set
            {
                _documentDate = value;
                NotifyPropertyChanged(nameof(DocumentDate));
            }
        }
        /// <summary>
        /// Setting a different value also raises change notifications for both part properties,
        /// which read and write through this one value. Setting an equal value raises nothing.
        /// </summary>
        public DateTime TransportDateTime
        {
            get { return _transportDateTime; }
            set
            {
                if (_transportDateTime != value)
                {
                    _transportDateTime = value;
                    NotifyPropertyChanged(nameof(TransportDateTime));
                    NotifyPropertyChanged(nameof(TransportDateDatePart));
                    NotifyPropertyChanged(nameof(TransportDateTimePart));
                }
            }
        }

        /// <summary>
        /// Returns the full value. The setter replaces only year, month and day and keeps hour,
        /// minute and second, so picking another day for 14:30:15 keeps 14:30:15. Milliseconds are
        /// dropped, and a value on the same day is ignored even when its time differs.
        /// </summary>
        public DateTime TransportDateDatePart
        {
            get { return TransportDateTime; }
            set
            {
                if (TransportDateTime.Date != value.Date)
                {
                    TransportDateTime = new DateTime(value.Year, value.Month, value.Day, TransportDateTime.Hour, TransportDateTime.Minute, TransportDateTime.Second);
                }
            }
        }

        /// <summary>
        /// The setter keeps the date and replaces hour, minute and second. It compares the whole
        /// TimeOfDay, so a value differing only in milliseconds still rebuilds the value, which
        /// then has zero milliseconds.
        /// </summary>
        public DateTime TransportDateTimePart
        {
            get { return TransportDateTime; }
            set
            {
                if (TransportDateTime.TimeOfDay != value.TimeOfDay)
                {
                    TransportDateTime = new DateTime(TransportDateTime.Year, TransportDateTime.Month, TransportDateTime.Day, value.Hour, value.Minute, value.Second);
                }
            }
        }

        /// <summary>
        /// Set by the constructor and copied into every generated transaction and delivery. It also
        /// selects the type model for the result list.
        /// </summary>
        public int TransactionTypeId { get; set; }

        /// <summary>
        /// Created on first access. AddExcel appends to it, RemoveExcel removes from it, and
        /// _processFiles reads it in order when saving.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<System.IO.FileInfo> Excels
        {
            get
            {
                if (_excels == null)
                {
                    _excels = new System.Collections.ObjectModel.ObservableCollection<System.IO.FileInfo>();
                }
                return _excels;
        }
    }
    #endregion PROPERTIES

    #region COMMANDS
    System.Collections.ObjectModel.ObservableCollection<System.IO.FileInfo> _excels;

    DelegateCommand _addExcelCommand;
    public DelegateCommand AddExcelCommand
    {
        get
        {
            if (_addExcelCommand == null)
            {
                // The command parameter is ignored.
                _addExcelCommand = new DelegateCommand((param) => { AddExcel(); });
            }
            return _addExcelCommand;
        }
    }

    DelegateCommand _removeExcelCommand;
    public DelegateCommand RemoveExcelCommand
    {
        get
        {
            if (_removeExcelCommand == null)
            {
                // The parameter is cast to FileInfo, so the bound argument has to be one of the
                // Excels items. A null argument reaches RemoveExcel, which ignores it.
                _removeExcelCommand = new DelegateCommand((param) => { RemoveExcel((FileInfo)param); });
            }
            return _removeExcelCommand;
        }
    }

    DelegateCommand _saveCommand;
    public DelegateCommand SaveCommand
    {
        get
        {
            if (_saveCommand == null)
            {
                // Save is async void, so the command returns at the first await. Running it twice
                // at once is blocked by _isSaving instead.
                _saveCommand = new DelegateCommand((param) => { Save(); });
            }
            return _saveCommand;
        }
    }
    #endregion COMMANDS

    #region Constructor
    /// <summary>
    /// The document date starts at today's midnight and the transport time at the current moment,
    /// which passes the date check in Save.
    /// </summary>
    public ExcelToProductTransactionsViewModel(int transactionTypeId) : base(true)
    {
        TransactionTypeId = transactionTypeId;
        DocumentDate = DateTime.Today;
        TransportDateTime = DateTime.Now;
    }
    #endregion Constructor

    #region METHODS
    private void AddExcel()
    {
        using (OpenFileDialog dlg = new OpenFileDialog())
        {
            dlg.Filter = "csv files (*.csv)|*.csv|xls files (*.xls)|*.xls|xlsx files (*.xlsx)|*.xlsx";
            dlg.FilterIndex = 0;
            // Several files can be chosen at once, and each chosen path goes through the same
            // duplicate check.
            dlg.Multiselect = true;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (dlg.FileNames == null)
                {
                    return;
                }
                else
                {
                    foreach (string fileName in dlg.FileNames)
                    {
                        // Paths are compared with the full names already in Excels, including ones
                        // added earlier in this loop. A file already listed is reported and
                        // skipped rather than added again.
                        if (Excels.Select(x => x.FullName).Contains(fileName))
                        {
                            NotificationAlertManager.Send(title: "Già Inserito", string.Empty, Notification.Wpf.NotificationType.Error);
                            continue;
                        }
                        var fileInfo = new FileInfo(fileName);
                        if (fileInfo != null)
                        {
                            Excels.Add(fileInfo);
                        }
                    }
                }
            }
        }
    }

    private void RemoveExcel(FileInfo fileInfo)
    {
        if (fileInfo == null)
        {
            return;
        }
        // Remove matches by Equals, which FileInfo does not override, so only the very instance
        // held in Excels is removed.
        Excels.Remove(fileInfo);
    }

    bool _isSaving = false;
    /// <summary>
    /// Runs the whole import. A zero deposit, or a document date later than the transport date,
    /// ends it without a message. Each early return clears _isSaving so the command can run again.
    /// </summary>
    private async void Save()
    {
        // Blocks a second run while an earlier one is still awaiting.
        if (_isSaving)
        {
            return;
        }
        _isSaving = true;
        if (DepositId.IsNullOrZero())
        {
            _isSaving = false;
            return;
        }
        // Only the date parts are compared, so equal dates pass whatever the times are.
        if (DocumentDate.Date > TransportDateTime.Date)
        {
            _isSaving = false;
            return;
        }
        var productTransactionDatas = await _processFiles();
        NotificationAlertManager.Send($"Da Processare: {productTransactionDatas.Count}", string.Empty, Notification.Wpf.NotificationType.Information);
        // A failure here is only reported. Generation still runs and skips any row whose
        // destination was not created.
        var (destinationResult, createdDestination) = await _processDestinations(productTransactionDatas);
        if (!destinationResult)
        {
            NotificationAlertManager.Send("Errore", "Creazione Destini", Notification.Wpf.NotificationType.Error);
        }
        NotificationAlertManager.Send($"Destini Creati: {createdDestination}", string.Empty, Notification.Wpf.NotificationType.Information);
        var productTransactions = await _generateTransactions(productTransactionDatas);
        // When no row produced a transaction, nothing is saved and no window opens.
        if (!productTransactions.Any())
        {
            _isSaving = false;
            return;
        }
        NotificationAlertManager.Send($"Processate: {productTransactions.Count}", string.Empty, Notification.Wpf.NotificationType.Information);
        var savedDocumentIds = await _saveAndEnumerate(productTransactions);
        _isSaving = false;
        // The list shows only the ids just saved, with its filter fields cleared. Closing that
        // list window also closes this view model's Window.
        using (DynaTransactionTypeModel transactionTypeModel = new DynaTransactionTypeModel(TransactionTypeId, DbContext))
        {
            OutboundProductTransactionsViewList o = new OutboundProductTransactionsViewList();
            (o.DataContext as OutboundProductTransactionsViewListViewModel).TransactionTypeModel = transactionTypeModel;
            (o.DataContext as OutboundProductTransactionsViewListViewModel).FilterViewModel.FilterableFields.Clear();
            (o.DataContext as OutboundProductTransactionsViewListViewModel).SetPageLimit(0);
            (o.DataContext as OutboundProductTransactionsViewListViewModel).DefaultWhereExpressions.Add(x => savedDocumentIds.Contains(x.Id));
            (o.DataContext as OutboundProductTransactionsViewListViewModel).BuildList();
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(o)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual },
                transactionTypeModel.Entity.Description,
                onClosed: () =>
                {
                    Window.Close();
                });
        }
    }

    /// <summary>
    /// One parsed spreadsheet row. OrderNumber drops the last three characters of Order.
    /// OrderRowNumber parses the last two and subtracts one, so an Order ending in 03 is matched to
    /// sales order row number 2. A non-numeric ending makes OrderRowNumber throw when it is read.
    /// </summary>
    class ProductTransactionData
    {
        public string Order { get; set; }
        public string OrderNumber { get => Order.Left(Order.Length - 3); }
        public string CustomerCode { get; set; }
        public string Sap { get; set; }
        public string DestinationName1 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Cap { get; set; }
        public string PhoneNumber { get; set; }
        public int OrderRowNumber { get => int.Parse(Order.Right(2)) - 1; }
        public decimal MainQuantity { get; set; }
    }

    /// <summary>
    /// Reads every file in Excels in order and concatenates their rows. A file that throws is
    /// reported with its name and the exception message and contributes no rows. The remaining
    /// files are still read.
    /// </summary>
    private async Task<List<ProductTransactionData>> _processFiles()
    {
        List<ProductTransactionData> productTransactionDatas = new List<ProductTransactionData>();
        foreach (var fileInfo in Excels)
        {
            try
            {
                var productTransactionData = await _processFile(fileInfo.FullName);
                if (productTransactionData.Any())
                {
                    productTransactionDatas.AddRange(productTransactionData);
                }
            }
            catch (Exception ex)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    NotificationAlertManager.Send($"Errore: {fileInfo.Name}", ex.Message, Notification.Wpf.NotificationType.Error);
                });
            }
        }

        return productTransactionDatas;
    }

    /// <summary>
    /// Reads one file on a worker thread. Without a header row, MiniExcel returns each row as a
    /// dictionary keyed by column letter, A, B and so on.
    /// </summary>
    private async Task<List<ProductTransactionData>> _processFile(string path)
    {
        var data = await Task.Run(() =>
        {
            List<ProductTransactionData> productTransactionDatas = new List<ProductTransactionData>();
            // ExcelType.UNKNOWN leaves format detection to MiniExcel, and the whole result is
            // materialized into a list.
            var enumerable = MiniExcel.Query(path, excelType: ExcelType.UNKNOWN).ToList();
            // The first row is skipped as a header.
            foreach (var row in enumerable.Skip(1))
            {
                IDictionary<string, object> rowData = (IDictionary<string, object>)row;
                // A row with any null cell value is dropped before parsing.
                if (rowData.Values.Any(x => x == null))
                {
                    continue;
                }
                // A row without column B is treated as one semicolon-separated cell and split into
                // the nine fields A to I. Fewer than nine parts throws IndexOutOfRangeException,
                // which fails the whole file in _processFiles. Parts beyond the ninth are ignored.
                if (!rowData.ContainsKey("B"))
                {
                    string[] arr = rowData["A"].ToString().Split(';').ToList().ToArray();
                    rowData = new Dictionary<string, object>();
                    rowData.Add("A", arr[0]);
                    rowData.Add("B", arr[1]);
                    rowData.Add("C", arr[2]);
                    rowData.Add("D", arr[3]);
                    rowData.Add("E", arr[4]);
                    rowData.Add("F", arr[5]);
                    rowData.Add("G", arr[6]);
                    rowData.Add("H", arr[7]);
                    rowData.Add("I", arr[8]);
                }
                var productTransactionData = new ProductTransactionData
                {
                    Order = rowData["A"].ToString(),
                    CustomerCode = rowData["B"].ToString(),
                    Sap = rowData["C"].ToString(),
                    DestinationName1 = rowData["D"].ToString(),
                    Address = rowData["E"].ToString(),
                    City = rowData["F"].ToString(),
                    Cap = rowData["G"].ToString(),
                    PhoneNumber = rowData["H"].ToString()
                };
                if (decimal.TryParse(rowData["I"].ToString(), out decimal getdecimal))
                {
                    productTransactionData.MainQuantity = getdecimal;
                    productTransactionDatas.Add(productTransactionData);
                }
            }

            return productTransactionDatas;
        });
        return data;
    }

    /// <summary>
    /// Returns a success flag and the number of destinations added. Rows are grouped by customer
    /// code, then by Sap code within each customer. All new destinations go into one context and
    /// are written by a single SaveChangesAsync, so a failure there discards every one of them.
    /// </summary>
    private async Task<(bool, int)> _processDestinations(List<ProductTransactionData> productTransactionDatas)
    {
        int createdDestinations = 0;
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
            foreach (var groupedCustomer in productTransactionDatas.GroupBy(x => x.CustomerCode))
            {
                var customerCode = groupedCustomer.Key;
                // A missing or deleted customer skips its whole group. _generateTransactions
                // reports those rows again one by one.
                var customer = await dbContext.Customers.Where(x => x.Code == customerCode && !x.IsDeleted).FirstOrDefaultAsync();
                if (customer == null)
                {
                    NotificationAlertManager.Send($"Errore: {customerCode}", "Cliente Mancante", Notification.Wpf.NotificationType.Error);
                    continue;
                }
                foreach (var groupedDestination in groupedCustomer.GroupBy(x => x.Sap))
                {
                    var destinationCode = groupedDestination.Key;
                    // An existing non-deleted link between this customer and a destination with
                    // the same code means nothing is created for this group.
                    var customerDestination = await dbContext.CustomersDestinations.Where(x => x.CustomerId == customer.Id && x.Destination.Code == destinationCode && !x.IsDeleted).FirstOrDefaultAsync();
                    if (customerDestination == null)
                    {
                        // Name, address, city and postal code come from the first row of the
                        // group. Different values in later rows with the same Sap code are not
                        // used.
                        var destinationData = groupedDestination.First();
                        // CityId is the id of the first non-deleted city whose name equals the
                        // row's city, or 0 when none matches.
                        Destination destination = new Destination()
                        {
                            Code = destinationCode,
                            ExternalCode = destinationCode,
                            Name1 = destinationData.DestinationName1,
                            Address = destinationData.Address,
                            CityId = await dbContext.Cities.Where(x => x.Name == destinationData.City && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync(),
                            Cap = destinationData.Cap,
                            PalletServiceFallBacksToDefault = true,
                        };
                        customerDestination = new CustomerDestination()
                        {
                            CustomerId = customer.Id,
                            Destination = destination,
                            IsDefault = false
                        };
                        dbContext.CustomersDestinations.Add(customerDestination);
                        // Counts destinations added to the context, before the save confirms them.
                        createdDestinations++;
                    }
                }
            }
            int changes;
            try
            {
                changes = await dbContext.SaveChangesAsync();
            }
            catch (Exception)
            {
                return (false, 0);
            }
            // The flag is false when SaveChangesAsync throws or returns -1. Any other count,
            // including 0, counts as success.
            if (changes != -1)
            {
                return (true, createdDestinations);
            }
            else
            {
                return (false, 0);
            }
        }
    }

    /// <summary>
    /// Builds one unsaved transaction with a single row for each parsed row, without writing
    /// anything. It uses a fresh context that sees the destinations saved earlier. Rows missing a
    /// customer, destination or sales order row are reported and skipped, while a progress dialog
    /// is shown on Window.
    /// </summary>
    private async Task<List<(ProductTransaction, ProductTransactionRow)>> _generateTransactions(List<ProductTransactionData> productTransactionDatas)
    {
        var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
        loader.SetIndeterminate();
        int index = 0;
        List<(ProductTransaction, ProductTransactionRow)> productTransactions = new List<(ProductTransaction, ProductTransactionRow)>();
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
            foreach (var productTransactionData in productTransactionDatas)
            {
                // index counts every row, skipped or not, so the progress bar jumps past skipped
                // rows at the next success.
                index++;
                // UserId falls back to 0 when there is no session, and the transaction starts in
                // the editing state.
                var productTransaction = new ProductTransaction()
                {
                    TransactionTypeId = TransactionTypeId,
                    DocumentNumber = "#######",
                    DepositId = DepositId,
                    DocumentDate = DocumentDate,
                    PaymentDate = DocumentDate,
                    TransportDateTime = TransportDateTime,
                    UserId = SessionHandler.CurrentSession?.UserId ?? 0,
                    StateId = DynaOutboundProductTransactionModel.EditingStateId
                };
                using (DynaOutboundProductTransactionModel productTransactionModel = new DynaOutboundProductTransactionModel(productTransaction, false, false))
                {
                    // Rows whose customer was reported missing earlier, or whose destination was
                    // not created, are reported and produce no document.
                    var customerId = await dbContext.Customers.Where(x => x.Code == productTransactionData.CustomerCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                    if (customerId == 0)
                    {
                        NotificationAlertManager.Send($"Errore: {productTransactionData.CustomerCode}", "Cliente Mancante", Notification.Wpf.NotificationType.Error);
                        continue;
                    }
                    if (!await dbContext.CustomersDestinations.Where(x => x.Destination.Code == productTransactionData.Sap && x.CustomerId == customerId && !x.IsDeleted).AnyAsync())
                    {
                        NotificationAlertManager.Send($"Errore: {productTransactionData.Sap}", "Destino Mancante", Notification.Wpf.NotificationType.Error);
                        continue;
                    }
                    productTransactionModel.CustomerId = customerId;
                    // Uses the same filter that AnyAsync just matched, so FirstAsync finds a link
                    // here.
                    var destinationId = await dbContext.CustomersDestinations.Where(x => x.Destination.Code == productTransactionData.Sap && x.CustomerId == customerId && !x.IsDeleted).Select(x => x.DestinationId).FirstAsync();
                    productTransactionModel.Entity.DestinationId = destinationId;
                    var productTransactionRow = new ProductTransactionRow()
                    {
                        ProductTransaction = productTransaction,
                        RowNumber = 1
                    };

                    // The sales order row is matched by the order document number and row number
                    // derived from Order. It is loaded with its Order and is not tracked by this
                    // context.
                    var salesOrderRow = await dbContext.SalesOrderRows.Where(x => x.Order.DocumentNumber == productTransactionData.OrderNumber && x.RowNumber == productTransactionData.OrderRowNumber && !x.IsDeleted).Include("Order").AsNoTracking().FirstOrDefaultAsync();
                    if (salesOrderRow == null)
                    {
                        NotificationAlertManager.Send($"Errore: {productTransactionData.Order}", "Ordine Mancante", Notification.Wpf.NotificationType.Error);
                        continue;
                    }
                    using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRow))
                    {
                        productTransactionRowModel.InitializeProperties();
                        // Sequence is one more than the highest non-deleted sequence already
                        // stored for the sales order row, or 1 when there is none, so stored
                        // sequences 1 and 2 give 3. Convert.ToInt32 rounds MainQuantity to the
                        // nearest integer with ties to even, so 2.5 ships 2 and 3.5 ships 4.
                        Database.Delivery delivery = new Delivery()
                        {
                            SalesOrderRowId = salesOrderRow.Id,
                            ShippingQuantity = Convert.ToInt32(productTransactionData.MainQuantity),
                            ShippingDate = DocumentDate,
                            DestinationId = destinationId,
                            TransactionTypeId = TransactionTypeId,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            Sequence = await dbContext.Deliveries.Where(x => x.SalesOrderRowId == salesOrderRow.Id && !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty(0).MaxAsync() + 1,
                            OriginalDate = DocumentDate,
                        };
                        // Holds the same values as the delivery above but references the
                        // SalesOrderRow object instead of its id. It is only passed to
                        // SetDeliveryidWithSalesOrderRow, then its reference is cleared. The
                        // delivery above is the one attached to the row.
                        var productTransactionRowModelDelivery = new Database.Delivery()
                        {
                            SalesOrderRow = salesOrderRow,
                            ShippingQuantity = Convert.ToInt32(productTransactionData.MainQuantity),
                            ShippingDate = DocumentDate,
                            DestinationId = destinationId,
                            TransactionTypeId = TransactionTypeId,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            Sequence = await dbContext.Deliveries.Where(x => x.SalesOrderRowId == salesOrderRow.Id && !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty(0).MaxAsync() + 1,
                            OriginalDate = DocumentDate,
                        };
                        productTransactionRowModel.SetDeliveryidWithSalesOrderRow(productTransactionRowModelDelivery, dbContext);
                        productTransactionRowModelDelivery.SalesOrderRow = null;
                        productTransactionRowModel.Entity.Delivery = delivery;
                        // The row keeps the exact decimal quantity, while the delivery holds the
                        // rounded integer.
                        productTransactionRowModel.MainQuantity = productTransactionData.MainQuantity;
                    }
                    // Only rows that reached this point are returned for saving.
                    productTransactions.Add((productTransaction, productTransactionRow));
                    loader.SetProgress(((double)index / productTransactionDatas.Count));
                }
            }
        }
        await loader.CloseAsync();
        return productTransactions;
    }

    /// <summary>
    /// Saves the prepared pairs one at a time through a single shared context. On a worker thread,
    /// the transaction is added and its row is saved through the row model. SaveMany on the
    /// transaction model then writes the document. The ids of the returned documents are collected
    /// for the list that Save opens.
    /// </summary>
    private async Task<List<int>> _saveAndEnumerate(List<(ProductTransaction, ProductTransactionRow)> productTransactions)
    {
        var loader = await DialogManager.ShowProgressAsync(Window, "Salvataggio...", string.Empty);
        loader.SetIndeterminate();
        int index = 0;
        List<int> generatedIds = new List<int>();
        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
            foreach (var productTransaction in productTransactions)
            {
                index++;
                await Task.Run(() =>
                {
                    dbContext.ProductTransactions.Add(productTransaction.Item1);
                    using (DynaOutboundProductTransactionRowModel productTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransaction.Item2))
                    {
                        productTransactionRowModel.Save(dbContext);
                    }
                });
                using (DynaOutboundProductTransactionModel productTransactionModel = new DynaOutboundProductTransactionModel(productTransaction.Item1, false, false))
                {
                    // Product change management is turned off for these saves.
                    var savedDocuments = await productTransactionModel.SaveMany(dbContext, productChangesManagements: false);
                    generatedIds.AddRange(savedDocuments.Select(x => x.Id));
                }
                // The fraction counts saved pairs, so after 3 of 12 the bar shows 0.25.
                loader.SetProgress(((double)index / productTransactions.Count));
            }
        }
        await loader.CloseAsync();
        return generatedIds;
    }
    #endregion METHODS
}
}
