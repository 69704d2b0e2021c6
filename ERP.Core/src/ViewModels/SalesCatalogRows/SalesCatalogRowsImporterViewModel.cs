/*
 * Loads price rows for sales catalogs from a spreadsheet or a semicolon-separated text file and
 * turns them into catalog rows with quantity lots in the database. The constructor stores the file
 * name and context and runs ReadFile, which converts the file into a DataTable, builds one
 * ImportedSalesCatalog per data row and rejects ambiguous multi-row groups. The user can then
 * adjust the customer, the dates and the error filter through bound properties, while a validation
 * tick re-evaluates CanImport. Import groups rows by resolved product and customer, cuts older
 * overlapping rows off at the day before the effective date, adds the new rows and saves them in
 * one call, reverting tracked catalog changes on failure.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class SalesCatalogRowsImporterViewModel : BaseViewModel
    {
        /// <summary>
        /// The defaults give a one-year validity starting now. The two date setters keep the
        /// effective date no later than the expiration date.
        /// </summary>
        private DateTime _expirationDate = DateTime.Now.AddYears(1);
        private DateTime _effectiveDate = DateTime.Now;
        private DelegateCommand _importCommand;
        public DelegateCommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                {
                    // Created once, so bindings keep the same command. CanImport is queried again
                    // on each validation tick through RaiseCanExecuteChanged.
                    _importCommand = new DelegateCommand(param => Import(), param => CanImport());
                }
                return _importCommand;
            }
        }
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built on first access with this view model's Window, then reused.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }
        private bool _showErrors;
        public bool ShowErrors
        {
            get => _showErrors;
            set
            {
                _showErrors = value;
                NotifyPropertyChanged(nameof(ShowErrors));
                // ImportedSalesCatalogs is raised too, because its getter returns a different list
                // when ShowErrors changes.
                NotifyPropertyChanged(nameof(ImportedSalesCatalogs));
            }
        }
        private int? _customerId;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                if (ImportedSalesCatalogs != null)
                {
                    // A null id leaves the rows' customers as they are. A non-null id is looked up
                    // once per row and gives null if no customer has it, which then marks every
                    // row as an error. The loop goes through the getter, so with ShowErrors on,
                    // only the rows listed as errors get the customer.
                    if (_customerId != null)
                    {
                        foreach (ImportedSalesCatalog importedSalesCatalog in ImportedSalesCatalogs)
                        {
                            importedSalesCatalog.Customer = DbContext.Customers.Where(x => x.Id == _customerId).FirstOrDefault();
                        }
                    }
                    NotifyPropertyChanged(nameof(ImportedSalesCatalogs));
                }
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public DateTime ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
            set
            {
                // A value before EffectiveDate is ignored, but the change is still announced, so a
                // bound picker falls back to the stored date. For example, choosing the day before
                // the effective date as expiration keeps the previous expiration. Equal dates are
                // accepted.
                if (value < (EffectiveDate))
                {

                }
                else
                {
                    _expirationDate = value;
                }
                NotifyPropertyChanged("ExpirationDate");
            }
        }
        public DateTime EffectiveDate
        {
            get
            {
                return _effectiveDate;
            }
            set
            {
                // The same rule mirrored: an effective date after ExpirationDate is dropped, and
                // equal dates are accepted.
                if (value > (ExpirationDate))
                {

                }
                else
                {
                    _effectiveDate = value;
                }
                NotifyPropertyChanged("EffectiveDate");
            }
        }
        /// <summary>
        /// Backing store for every row read. The getter may hand out a filtered copy instead, so
        /// adding to or clearing its result only changes this list while ShowErrors is off.
        /// </summary>
        private List<ImportedSalesCatalog> _importedSalesCatalogs;
        public List<ImportedSalesCatalog> ImportedSalesCatalogs
        {
            get
            {
                if (_importedSalesCatalogs == null)
                {
                    _importedSalesCatalogs = new List<ImportedSalesCatalog>();
                }

                // With ShowErrors on, a new list of the rows missing a resolved customer, product
                // or currency is returned. An empty store is returned as itself, whatever
                // ShowErrors is.
                if (_importedSalesCatalogs.Any() && ShowErrors)
                {
                    return _importedSalesCatalogs.Where(x => x.Customer == null || x.Product == null || x.Currency == null).ToList();
                }
                else
                {
                    return _importedSalesCatalogs;
                }
            }
            set
            {
                _importedSalesCatalogs = value;
                NotifyPropertyChanged(nameof(ImportedSalesCatalogs));
            }
        }

        public string FileName { get; set; }

        public SalesCatalogRowsImporterViewModel(string fileName, ERP.Database.ErpDatabaseContainer dbContext) : base(true)
        {
            FileName = fileName;
            DbContext = dbContext;
            // ReadFile is not awaited. Its conversion helpers contain no await, so the whole read
            // finishes synchronously before the constructor returns.
            ReadFile();
        }

        public bool CanImport()
        {
            if (ImportedSalesCatalogs != null && ImportedSalesCatalogs.Any())
            {
                // Import needs at least one row, and every listed row must be fully resolved.
                // Because the getter filters while ShowErrors is on, this gives false in that
                // mode: the filtered list is either empty or made only of rows with a missing
                // part.
                return ImportedSalesCatalogs.All(x => x.Customer != null && x.Product != null && x.Currency != null);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Declared async void, so the caller is not told the outcome. Failures are reported inside
        /// _importCatalog, and the window only closes after a successful save.
        /// </summary>
        public async void Import()
        {
            if (await _importCatalog())
            {
                // The success message goes to the main window's snackbar through the dispatcher,
                // before this window closes.
                Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRows.SuccessfulImport.Label")));
                Window.Close();
            }
        }
        private async Task<bool> _importCatalog()
        {
            try
            {
                // Grouping uses resolved ids, so it relies on CanImport having confirmed that
                // every row has a customer and a product. One SalesCatalogRow is created per
                // product-customer pair.
                foreach (var group in ImportedSalesCatalogs.GroupBy(x => new
                {
                    ProductId = x.Product.Id,
                    CustomerId = x.Customer.Id
                }).ToList())
                {
                    var salesCatalogRow = new ERP.Database.SalesCatalogRow();
                    // Sorted by ascending quantity, so lots are added from the smallest quantity
                    // up. First and Last below therefore mean the smallest and the largest
                    // quantities.
                    var groupedRows = group.ToList().OrderBy(x => x.Quantity).ToList();
                    // This loop runs once: the break at its end stops it after the first row. That
                    // row supplies the customer, product and currency for the whole group, while
                    // the inner loop builds the lots from all rows.
                    foreach (var importedSalesCatalog in groupedRows)
                    {
                        List<SalesCatalogRow> alreadyExistingRows = DbContext.SalesCatalogRows.Where(x => !x.IsDeleted
                        && x.CustomerId == importedSalesCatalog.Customer.Id
                        && x.ProductId == importedSalesCatalog.Product.Id
                        && x.ExpirationDate >= EffectiveDate).ToList();
                        // Hides all the previous existing sales catalog rows which customer and product are the same and its expiration date is after the effective date
                        if (alreadyExistingRows.Any())
                        {
                            foreach (var alreadyExistingRow in alreadyExistingRows)
                            {
                                // For example, an existing row still valid on the effective date
                                // gets its expiration set to the day before it, so old and new
                                // rows do not overlap. Rows that expired before the effective date
                                // are not selected and stay as they are.
                                alreadyExistingRow.ExpirationDate = EffectiveDate.AddDays(-1);
                            }
                        }

                        salesCatalogRow.Destination = null;
                        salesCatalogRow.CustomerId = importedSalesCatalog.Customer.Id;
                        salesCatalogRow.ProductId = importedSalesCatalog.Product.Id;
                        salesCatalogRow.Description1 = null;
                        salesCatalogRow.Description2 = null;
                        salesCatalogRow.Description3 = null;
                        salesCatalogRow.IsDeleted = false;
                        salesCatalogRow.ExpirationDate = ExpirationDate;

                        salesCatalogRow.EffectiveDate = EffectiveDate;
                        // Falls back from the row's currency to the default currency, then to 0 if
                        // neither exists.
                        salesCatalogRow.CurrencyId = importedSalesCatalog.Currency?.Id ?? CurrencyModel.GetDefaultCurrency()?.Id ?? 0;

                        // Both settings are read once per group. The first picks how quantity lots
                        // are laid out; the second gives the integer divisor applied to every
                        // imported price.
                        bool shouldHandleSalesCatalogRowLotsQuantityFromTo = Domain.Components.AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");

                        var priceManagement = Domain.Components.AppSettings.GetValue<EManufacturingInformationPriceManagement>("ManufacturingInformations.PriceManagement");
                        foreach (ImportedSalesCatalog row in groupedRows)
                        {
                            // Worked case with rows at quantities 10, 50 and 100. With the setting
                            // off, 10 and 50 are added here with their own quantities and 100 is
                            // handled below. With it on, 50 and 100 are added here and the row at
                            // 10 is handled below.
                            if ((!shouldHandleSalesCatalogRowLotsQuantityFromTo && groupedRows.Last() != row) || (shouldHandleSalesCatalogRowLotsQuantityFromTo && groupedRows.First() != row))
                            {
                                salesCatalogRow.SalesCatalogRowLots.Add(new SalesCatalogRowLot()
                                {
                                    EstimateId = null,
                                    SalesCatalogRow = salesCatalogRow,
                                    Quantity = row.Quantity,
                                    Price = row.Price / (int)priceManagement,
                                    IsDeleted = false
                                });
                            }

                            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo && groupedRows.Last() == row)
                            {
                                //The last one
                                decimal lastQuantity;
                                // The largest quantity keeps its own value. If IsNullOrZero flags
                                // it, the lot gets 999999999 instead, so a lone row without a
                                // quantity still produces an open-ended lot.
                                if (!Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(row.Quantity))
                                {
                                    lastQuantity = row.Quantity;
                                }
                                else
                                {
                                    lastQuantity = 999999999;
                                }

                                salesCatalogRow.SalesCatalogRowLots.Add(new SalesCatalogRowLot()
                                {
                                    EstimateId = null,
                                    SalesCatalogRow = salesCatalogRow,
                                    Quantity = lastQuantity,
                                    Price = row.Price / (int)priceManagement,
                                    IsDeleted = false
                                });
                            }

                            if (shouldHandleSalesCatalogRowLotsQuantityFromTo && groupedRows.First() == row)
                            {
                                // In from-to mode the smallest-quantity row becomes the opening
                                // lot at quantity 1 with its own price, whatever quantity it had.
                                // For 10, 50 and 100 the lots are 1, 50 and 100.
                                salesCatalogRow.SalesCatalogRowLots.Add(new SalesCatalogRowLot()
                                {
                                    EstimateId = null,
                                    SalesCatalogRow = salesCatalogRow,
                                    Quantity = 1,
                                    Price = row.Price / (int)priceManagement,
                                    IsDeleted = false
                                });
                            }
                        }
                        break;
                    }
                    // Only added to the context here; nothing reaches the database until
                    // SaveChanges below.
                    DbContext.SalesCatalogRows.Add(salesCatalogRow);
                }

                // Everything is saved in one call, so the expired older rows and the new rows are
                // committed together. Any failure is reported and leaves the window open, with the
                // rows added and the expiry dates changed by this attempt dropped from the shared
                // context, so a new attempt does not add them twice.
                if (DbContext.SaveChanges() != -1)
                {
                    return true;
                }
                else
                {
                    throw new Exception(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                }
            }
            catch (Exception ex)
            {
                // Only catalog rows and lots are rolled back; other tracked entities keep their
                // state. The entries are copied with ToList first, because changing a state alters
                // the tracker's set during enumeration. Added entries are detached, and modified
                // ones, such as the expiry dates cut above, get their original values back.
                foreach (var entry in DbContext.ChangeTracker.Entries().Where(x => x.Entity is SalesCatalogRow || x.Entity is SalesCatalogRowLot).ToList())
                {
                    if (entry.State == System.Data.Entity.EntityState.Added)
                    {
                        entry.State = System.Data.Entity.EntityState.Detached;
                    }
                    else if (entry.State == System.Data.Entity.EntityState.Modified)
                    {
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                    }
                }
                // The exception text is shown as is. Returning false keeps Import from closing the
                // window.
                NotificationAlertManager.Send("Error", ex.Message, NotificationType.Error);
                return false;
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanImport on every tick, since changes to rows, CustomerId or
            // ShowErrors do not raise it here.
            ImportCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public async Task ReadFile()
        {
            FileInfo file = new FileInfo(FileName);
            DataTable dataTable = new DataTable();
            // Only an existing file with the extension "csv", in any case, is read as text. Everything
            // else, including a missing file, goes through the spreadsheet reader.
            if (file.Exists && string.Equals(file.Extension, ".csv", StringComparison.OrdinalIgnoreCase))
            {
                // Either converter returns null after showing its own message. The foreach below
                // then throws inside the try, and the catch clears the list and shows a second
                // error.
                dataTable = await ConvertCSVToDataTable(FileName);
            }
            else
            {
                dataTable = await ConvertXLSXToDataTable(FileName);
            }

            try
            {
                // Fetched once and given to every row whose currency column is missing or blank.
                var defaultCurrency = CurrencyModel.GetDefaultCurrency();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    using (new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ImportedSalesCatalog importedSalesCatalog = new ImportedSalesCatalog();
                        // Columns are read by position, whatever their headers say: 0 customer, 1
                        // product, 2 fallback product, 3 price, 4 quantity and an optional 5
                        // currency. A table with fewer than five columns makes the index throw,
                        // which the catch turns into an error and an empty list. Empty spreadsheet
                        // cells are DBNull, whose text is empty, so they count as blank.
                        importedSalesCatalog.CustomerString = dataRow.ItemArray[0].ToString();

                        if (string.IsNullOrWhiteSpace(dataRow.ItemArray[1].ToString()) && string.IsNullOrWhiteSpace(dataRow.ItemArray[2].ToString()))
                        {
                            throw new Exception(App.Resources.GetByKey("Entities.SalesCatalogRows.MissingProductsInImport.Label"));
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(dataRow.ItemArray[1].ToString()))
                            {
                                importedSalesCatalog.ProductString = dataRow.ItemArray[1].ToString();
                            }
                            else
                            {
                                importedSalesCatalog.ProductString = dataRow.ItemArray[2].ToString();
                            }
                        }

                        // Commas become dots before an invariant parse, so 12,50 reads as 12.50. A
                        // blank or unreadable price aborts the whole file.
                        if (!decimal.TryParse(dataRow.ItemArray[3].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal price))
                        {
                            throw new Exception(App.Resources.GetByKey("Entities.SalesCatalogRows.MissingPriceInImport.Label"));
                        }
                        else
                        {
                            importedSalesCatalog.Price = price;
                        }

                        // Quantity gets the same comma replacement and may stay unset. A blank or
                        // unparsable quantity is only rejected later if its group has several
                        // rows.
                        if (!string.IsNullOrWhiteSpace(dataRow.ItemArray[4].ToString())
                            && decimal.TryParse(dataRow.ItemArray[4].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal quantity))
                        {
                            importedSalesCatalog.Quantity = quantity;
                        }

                        // Column 5 is optional. A blank value gets the default currency object
                        // directly; otherwise only the text is stored in CurrencyString.
                        var currency = dataRow.ItemArray.Length > 5 ? dataRow.ItemArray[5].ToString() : null;
                        if (string.IsNullOrWhiteSpace(currency))
                        {
                            importedSalesCatalog.Currency = defaultCurrency;
                        }
                        else
                        {
                            importedSalesCatalog.CurrencyString = currency;
                        }

                        ImportedSalesCatalogs.Add(importedSalesCatalog);
                    }
                }

                // Groups by the raw customer and product text, before any resolution. A group of
                // one row may lack a quantity, but in a larger group any row that IsNullOrZero
                // flags rejects the whole file. For example, two rows for the same customer and
                // product, one with a blank quantity, fail here.
                foreach (var group in ImportedSalesCatalogs.GroupBy(x => new
                {
                    x.ProductString,
                    x.CustomerString
                }).ToList())
                {
                    var groupedRows = group.ToList();

                    if (groupedRows.Count() > 1)
                    {
                        if (groupedRows.Where(x => Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(x.Quantity)).Any())
                        {
                            throw new Exception(App.Resources.GetByKey("Entities.SalesCatalogRows.MissingQuantityOnMultipleRowsSalesCatalogImport.Label"));

                        }
                    }
                }
                NotifyPropertyChanged(nameof(ImportedSalesCatalogs));
            }
            catch (Exception ex)
            {
                // Any failure discards every row read so far, so a partly read file is neither
                // shown nor imported.
                ImportedSalesCatalogs.Clear();
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), ex.Message, NotificationType.Error);
            }

        }

        private async Task<DataTable> ConvertXLSXToDataTable(string excelFilePath)
        {
            try
            {
                DataTable dataTable = new DataTable();
                OleDbConnectionStringBuilder stringBuilder = new OleDbConnectionStringBuilder();
                // Reading goes through the ACE OLE DB provider, which must be installed. HDR=YES
                // makes the first row the column names, so data starts at row 2.
                stringBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                stringBuilder.DataSource = excelFilePath;
                stringBuilder.Add("Extended Properties", "Excel 12.0 Xml;IMEX=1;HDR=YES;MAXSCANROWS=0");

                using (OleDbConnection cn = new OleDbConnection(stringBuilder.ConnectionString))
                {
                    cn.Open();
                    DataTable sheets = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

                    // Reads only the first table the schema lists, limited to the range A1:F10000.
                    // With the header row, that is at most six columns and 9999 data rows.
                    string query = "SELECT * FROM [" + sheets.Rows[0]["TABLE_NAME"].ToString() + "A1:F10000]";

                    using (OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(query, cn))
                    {
                        oleDbDataAdapter.Fill(dataTable);
                    }
                    cn.Close();

                    // Rows whose every cell is DBNull are dropped. If none remain, CopyToDataTable
                    // throws, and the catch shows the message on this window and returns null.
                    return dataTable.Rows.Cast<DataRow>().Where(row => !row.ItemArray.All(field => field is DBNull)).CopyToDataTable();
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() => Window.Snackbar.MessageQueue.Enqueue(ex.Message));
            }
            return null;
        }

        private async Task<DataTable> ConvertCSVToDataTable(string excelFilePath)
        {
            try
            {
                DataTable dataTable = new DataTable();
                using (var csvReader = new StreamReader(excelFilePath))
                {
                    // The first line holds semicolon-separated headers, and blank names are
                    // skipped, so the column count comes only from non-blank headers. An empty
                    // file gives a null line here, and a repeated header name makes Columns.Add
                    // throw; both end in the catch.
                    string[] columnNamesList = csvReader.ReadLine().Split(';').Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
                    

                    foreach (string columnName in columnNamesList)
                    {
                        dataTable.Columns.Add(columnName);
                    }

                    while (!csvReader.EndOfStream)
                    {
                        string[] rowValue = csvReader.ReadLine().Split(';');

                        DataRow dataRow = dataTable.NewRow();
                        // Each line is cut or padded to the header count: extra fields are ignored
                        // and missing ones become empty strings. For example, with five headers,
                        // the line a;b;c fills the last two columns with empty text.
                        for (int i = 0; i < columnNamesList.Length; i++)
                        {
                            dataRow[i] = i < rowValue.Length ? rowValue[i] : String.Empty;
                        }
                        dataTable.Rows.Add(dataRow);

                    }
                }

                // Lines whose fields are all blank, such as a trailing empty line, are dropped.
                // With none left, CopyToDataTable throws, and null is returned after the snackbar
                // message.
                return dataTable.Rows.Cast<DataRow>().Where(row => !row.ItemArray.All(field => field is DBNull || string.IsNullOrWhiteSpace(field as string))).CopyToDataTable();
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() => Window.Snackbar.MessageQueue.Enqueue(ex.Message));
                return null;
            }
        }
    }
}
