/*
 * Loads a semicolon-separated CSV file or the first table of an Excel workbook into a list of
 * ImportedSheetsCatalog rows and saves the valid rows as sheet catalogs. When the window loads,
 * ReadFile converts the file into a DataTable and checks every row, adding lookups and error
 * messages to each one. Later, ImportCommand runs Import, which calls _importCatalog. That method
 * groups the rows without errors by customer, ends older overlapping catalogs and adds one
 * SheetsCatalog per customer, with quality rows and sheet formats, to the shared DbContext before
 * a single SaveChanges.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.ViewModels;
using System.Globalization;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.Properties;

namespace ERP.Core.ViewSheetsCatalogItems
{
    public class SheetsCatalogImporterViewModel : BaseViewModel
    {
        #region ENUM

        /// <summary>
        /// Column positions inside each DataRow.ItemArray, so the file must keep this column order.
        /// There are 24 positions, which matches the A to X range read from Excel. ReadFile does
        /// not read every position, for example IsRenewed, the Old and Future prices, RebateCost
        /// and AmountVa.
        /// </summary>
        public enum SheetsCatalogFields
        {
            IsRenewed = 0,
            CustomerCode = 1,
            CustomerName1 = 2,
            EffectiveDate = 3,
            ExpirationDate = 4,
            Description = 5,
            QualityCode = 6,
            QualityDescription = 7,
            Quantity = 8,
            QuantityMU = 9,
            SheetWidth = 10,
            SheetLength = 11,
            OldGrossPrice = 12,
            OldDiscount = 13,
            OldNetPrice = 14,
            FutureGrossPrice = 15,
            FutureDiscount = 16,
            FutureNetPrice = 17,
            RebateCost = 18,
            GrossPrice = 19,
            Discount = 20,
            NetPrice = 21,
            AmountVa = 22,
            InvoiceMU = 23
        }
        #endregion

        #region COMMAND

        /// <summary>
        /// Created on first use by ImportCommand and reused after that.
        /// </summary>
        private DelegateCommand _importCommand;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// The command runs Import without waiting for it. Results and errors come back through the
        /// snackbar, a notification, or the window closing.
        /// </summary>
        public DelegateCommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(param =>
        {
            Import();
        }));

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first access, bound to the same Window, and disposed in Dispose.
                return _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));
            }
        }

        public string FileName { get; set; }

        private ObservableCollection<ImportedSheetsCatalog> _importedSheetsCatalogItems;
        /// <summary>
        /// Created on first access. ReadFile fills it, _importCatalog reads it, and the catch in
        /// ReadFile empties it.
        /// </summary>
        public ObservableCollection<ImportedSheetsCatalog> ImportedSheetsCatalogItems => _importedSheetsCatalogItems ?? (_importedSheetsCatalogItems = new ObservableCollection<ImportedSheetsCatalog>());


        private CancellationTokenSource _cancellationTokenSource;

        public CancellationTokenSource CancellationTokenSource
        {
            get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
            set => _cancellationTokenSource = value;
        }

        bool _isLoading = false;
        public bool IsLoading
        {
            // Raises a change notification on every set, even when the value does not change.
            get => _isLoading; set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        #endregion

        private bool disposedValue;

        private CancellationToken _currentCancellationToken = CancellationToken.None;

        /// <summary>
        /// DbContext holds the entities that _importCatalog changes and saves. ReadFile uses its
        /// own short-lived contexts for lookups instead.
        /// </summary>
        public SheetsCatalogImporterViewModel(string fileName, ErpDatabaseContainer dbContext) : base(true)
        {
            FileName = fileName;
            DbContext = dbContext;
        }

        /// <summary>
        /// ReadFile's task is not awaited. The two converters contain no await, so their tasks are
        /// already complete and ReadFile runs to its end before base.OnAfterWindowLoaded is called.
        /// </summary>
        public async override void OnAfterWindowLoaded()
        {
            ReadFile();

            base.OnAfterWindowLoaded();
        }

        public async override Task OnValidationTickElapsed()
        {
            await base.OnValidationTickElapsed();
        }

        #region METHODS
        /// <summary>
        /// Returns false for an empty list. Otherwise it needs every row to have a Customer and a
        /// Quality. It does not look at error messages; _importCatalog filters those rows out.
        /// </summary>
        public bool CanImport()
        {
            if (ImportedSheetsCatalogItems != null && ImportedSheetsCatalogItems.Any())
            {
                return ImportedSheetsCatalogItems.All(x => x.Customer != null && x.Quality != null);
            }
            return false;
        }

        /// <summary>
        /// On success it queues the success message on the main window's snackbar through the
        /// dispatcher and then closes this window. On failure the window stays open, and
        /// _importCatalog has already sent the error notification.
        /// </summary>
        public async void Import()
        {
            var result = await _importCatalog();
            if (result)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRows.SuccessfulImport.Label"));
                });
                Window.Close();
            }
        }

        private async Task<bool> _importCatalog()
        {
            // The indeterminate progress dialog stays open for the whole save and is closed on
            // every exit path below.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                // Rows that have error messages are left out. Each remaining customer produces
                // exactly one SheetsCatalog, keyed by Customer.Id.
                foreach (var customerGroup in ImportedSheetsCatalogItems.Where(x => !x.HasErrorMessage).GroupBy(x => x.Customer.Id).ToList())
                {
                    var sc = new SheetsCatalog();
                    // Ascending quantity order makes the first row, the one with the smallest
                    // quantity, the row that supplies the header fields below.
                    List<ImportedSheetsCatalog> customerRows = customerGroup.OrderBy(x => x.Quantity).ToList();
                    foreach (var importedSheetsCatalog in customerRows)
                    {

                        // Finds this customer's catalogs that are not deleted, use the same
                        // quantity unit, and expire on or after the new effective date. Each one
                        // gets its expiration set to the day before the new effective date, so a
                        // catalog expiring after date D now ends at D minus one day. These
                        // entities are only tracked here and are written by the SaveChanges below.
                        var oldSheetsCatalogs = DbContext.SheetsCatalogs.Where(x => !x.IsDeleted && x.CustomerId == importedSheetsCatalog.Customer.Id && x.QuantityMeasureUnitId == importedSheetsCatalog.QuantityMU.Id && x.ExpirationDate >= importedSheetsCatalog.EffectiveDate).ToList();
                        if (oldSheetsCatalogs.Any())
                        {
                            foreach (var oldSheetsCatalog in oldSheetsCatalogs)
                            {
                                oldSheetsCatalog.ExpirationDate = importedSheetsCatalog.EffectiveDate.AddDays(-1);
                            }
                        }

                        sc.CustomerId = importedSheetsCatalog.Customer.Id;
                        sc.ExpirationDate = importedSheetsCatalog.ExpirationDate;
                        sc.EffectiveDate = importedSheetsCatalog.EffectiveDate;
                        sc.Description = importedSheetsCatalog.Description;
                        // Uses 0 when no default currency is returned.
                        sc.CurrencyId = CurrencyModel.GetDefaultCurrency()?.Id ?? 0;
                        sc.QuantityMeasureUnitId = importedSheetsCatalog.QuantityMU.Id;
                        sc.PriceMeasureUnitId = importedSheetsCatalog.InvoiceMU.Id;
                        sc.CostId = CostModel.CostAId;

                        // Every imported price, discount and net price is divided by this setting.
                        // For example, a gross price of 120 with a setting of 100 is stored as
                        // 1.2. A setting of 0 raises DivideByZeroException, which the catch below
                        // reports.
                        var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                        foreach (var qualityGroup in customerRows.GroupBy(x => x.Quality.Id))
                        {
                            // Quantity and prices come from the first row in the quality group
                            // that has no sheet length. A group made only of rows with a length
                            // makes First throw InvalidOperationException, which the catch
                            // reports, and nothing is saved.
                            var sheetsCatalogRow = new SheetsCatalogRow
                            {
                                SheetsCatalog = sc,
                                EffectiveDate = sc.EffectiveDate,
                                ExpirationDate = sc.ExpirationDate,
                                QualityId = qualityGroup.Key,
                                Quantity = qualityGroup.First(x => x.SheetLength.IsNullOrZero()).Quantity,
                                Price = qualityGroup.First(x => x.SheetLength.IsNullOrZero()).GrossPrice / priceManagement,
                                Discount = qualityGroup.First(x => x.SheetLength.IsNullOrZero()).Discount / priceManagement,
                                NetPrice = qualityGroup.First(x => x.SheetLength.IsNullOrZero()).NetPrice / priceManagement,

                            };
                            // Costs are worked out from the quality of the group's first row, for
                            // this customer and the cost read from CostModel.CostAId.
                            Core.Helpers.SheetsCatalogRowHelper.CalculateCosts(DbContext, qualityGroup.First().Quality, sheetsCatalogRow, sc.CustomerId, sc.CostId);

                            // Rows with a length become formats of the quality row. Rows without
                            // one supply the quantity and prices of the quality row.
                            foreach (var item in qualityGroup.Where(x => !x.SheetLength.IsNullOrZero()))
                            {
                                // A format row requires SheetWidth. SheetWidth.Value throws when
                                // the file left the width blank. RebateCost is computed from the
                                // undivided net price, while the stored prices are divided by the
                                // price setting.
                                var sheetsCatalogRowFormat = new SheetsCatalogRowFormat
                                {
                                    SheetsCatalogRow = sheetsCatalogRow,
                                    SheetWidth = item.SheetWidth.Value,
                                    SheetLength = (int)item.SheetLength,
                                    Price = item.GrossPrice / priceManagement,
                                    Discount = item.Discount / priceManagement,
                                    NetPrice = item.NetPrice / priceManagement,
                                    RebateCost = Helpers.SheetsCatalogRowHelper.CalculateRebateCost(item.NetPrice, sc.CustomerId, DbContext)
                                };
                                sheetsCatalogRow.SheetsCatalogRowFormats.Add(sheetsCatalogRowFormat);
                            }
                            sc.SheetsCatalogRows.Add(sheetsCatalogRow);
                        }
                        // Only the first row of each customer, sorted by ascending quantity,
                        // drives the header and the expiry of old catalogs. The
                        // quality groups below already cover all rows of the customer, so the loop
                        // never reaches a second row.
                        break;
                    }
                    // The catalog is only added to the context here. Nothing reaches the database
                    // until SaveChanges runs after every customer has been processed.
                    DbContext.SheetsCatalogs.Add(sc);
                }
                // A single SaveChanges writes the new catalogs and the shortened expirations
                // together. The exception thrown in the else branch is caught by the catch below,
                // which turns it into a notification and a false result.
                if (DbContext.SaveChanges() != -1)
                {
                    await loader.CloseAsync();
                    return true;
                }
                else
                {
                    await loader.CloseAsync();
                    throw new Exception(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                }
            }
            catch (Exception e)
            {
                // Any failure, whether from a lookup, a division, a First call or the save, ends
                // here. The dialog is closed, the message is shown, and Import keeps the window
                // open.
                await loader.CloseAsync();
                NotificationAlert.NotificationAlertManager.Send("Error", e.Message, Notification.Wpf.NotificationType.Error);
                return false;
            }
        }

        /// <summary>
        /// Each DataRow becomes one ImportedSheetsCatalog. Problems do not stop the read: each one
        /// adds a line to ErrorMessage made of the row label, the row counter and the field label,
        /// and the row is still added to the list.
        /// </summary>
        public async Task ReadFile()
        {
            var fileInfo = new FileInfo(FileName);
            DataTable dt = new DataTable();

            // A missing file returns quietly and leaves the list empty, so CanImport stays false.
            if (!fileInfo.Exists) return;

            // Extension includes the leading dot. The comparison ignores case, so ".CSV" is
            // also read as CSV.
            if (string.Equals(fileInfo.Extension, ".csv", StringComparison.OrdinalIgnoreCase))
            {
                var csv = await ConvertCSVToDataTable(FileName);
                dt = csv;

            }
            else
            {
                var xlsx = await ConvertXLSXToDataTable(FileName);
                dt = xlsx;
            }

            // Both converters return null after any exception, such as the file being open
            // elsewhere, having no data rows, or a CSV line with fewer fields than the header.
            // Every such case shows the file-locked message.
            if (dt is null)
            {
                NotificationAlert.NotificationAlertManager.Send("", Resources.SheetsCatalogImporter_FileIsLocked_Text, Notification.Wpf.NotificationType.Error);
                return;
            }


            try
            {
                // A 1-based row number used only in messages. The format ### prints 1 as "1" and
                // 12 as "12", with no padding.
                int counter = 1;
                foreach (DataRow row in dt.Rows)
                {
                    // A new context is opened for each row, with the selected connection string,
                    // for the unit lookups and is disposed when that row is done.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var currentImport = new ImportedSheetsCatalog();

                        currentImport.CustomerString = row.ItemArray[(int)SheetsCatalogFields.CustomerCode].ToString();

                        // Both dates must be non-blank. If either is blank, one combined message
                        // names both fields. If both are present, each is parsed on its own with
                        // the current culture, and a failure adds a message only for that date.
                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.EffectiveDate].ToString()) && !string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.ExpirationDate].ToString()))
                        {
                            if (DateTime.TryParse(row.ItemArray[(int)SheetsCatalogFields.EffectiveDate].ToString(), out var effective))
                                currentImport.EffectiveDate = effective;
                            else
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label}" + "\n";

                            if (DateTime.TryParse(row.ItemArray[(int)SheetsCatalogFields.ExpirationDate].ToString(), out var expiration))
                                currentImport.ExpirationDate = expiration;
                            else
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}:{Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}:{Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label}/{Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label}" + "\n";

                        currentImport.Description = row.ItemArray[(int)SheetsCatalogFields.Description].ToString();

                        // The quality code is used when present, and the description is used only
                        // when the code is blank. Quality is read after QualityFullName is
                        // assigned, and a null value adds the not-found message. If both cells are
                        // blank, a plain quality message is added instead.
                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.QualityCode].ToString()) || !string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.QualityDescription].ToString()))
                        {
                            if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.QualityCode].ToString()))
                            {
                                currentImport.QualityFullName = row.ItemArray[(int)SheetsCatalogFields.QualityCode].ToString();
                            }
                            else
                            {
                                currentImport.QualityFullName = row.ItemArray[(int)SheetsCatalogFields.QualityDescription].ToString();
                            }

                            if (currentImport.Quality is null)
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}:{Resources.EntityTypes_Quality_Label} {Resources.Entities_SalesCatalogRows_NotInDynaPack_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}:{Resources.EntityTypes_Quality_Label}" + "\n";

                        // Commas are turned into dots before an invariant-culture parse, so
                        // "12,50" becomes "12.50" and then 12.5. Quantity must be greater than
                        // zero.
                        if (decimal.TryParse(row.ItemArray[(int)SheetsCatalogFields.Quantity].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal quantity))
                        {
                            currentImport.Quantity = quantity;
                            if (currentImport.Quantity <= 0)
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_Default_Properties_Quantity_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_Default_Properties_Quantity_Label}" + "\n";

                        // Units are matched by exact Code among units that are not deleted. A
                        // blank cell or a code with no match both leave QuantityMU null and add
                        // the not-found message.
                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.QuantityMU].ToString()))
                        {
                            string code = row.ItemArray[(int)SheetsCatalogFields.QuantityMU].ToString();
                            currentImport.QuantityMU = dbContext.MeasureUnits.Where(x => !x.IsDeleted && x.Code == code).FirstOrDefault();
                        }

                        if (currentImport.QuantityMU is null)
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_Default_Properties_ShortMeasureUnit_Label} {Resources.Entities_SalesCatalogRows_NotInDynaPack_Label}" + "\n";


                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.InvoiceMU].ToString()))
                        {
                            string code = row.ItemArray[(int)SheetsCatalogFields.InvoiceMU].ToString();
                            currentImport.InvoiceMU = dbContext.MeasureUnits.Where(x => !x.IsDeleted && x.Code == code).FirstOrDefault();
                        }

                        if (currentImport.InvoiceMU is null)
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label} {Resources.Entities_SalesCatalogRows_NotInDynaPack_Label}" + "\n";

                        // Width and length are optional, and a blank cell leaves them unset with
                        // no message. NumberStyles.Any allows a decimal point, so "1200,0" parses
                        // to 1200, while "1200,5" fails the integer parse and is reported. A
                        // parsed value must be greater than zero.
                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.SheetWidth].ToString()))
                        {
                            if (int.TryParse(row.ItemArray[(int)SheetsCatalogFields.SheetWidth].ToString().Replace(",", "."), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out int sheetWidth))
                            {
                                currentImport.SheetWidth = sheetWidth;
                                if (currentImport.SheetWidth <= 0)
                                    currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_BomDetail_Properties_SheetWidth_Label}" + "\n";
                            }
                            else
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_BomDetail_Properties_SheetWidth_Label}" + "\n";
                        }

                        if (!string.IsNullOrWhiteSpace(row.ItemArray[(int)SheetsCatalogFields.SheetLength].ToString()))
                        {
                            if (int.TryParse(row.ItemArray[(int)SheetsCatalogFields.SheetLength].ToString().Replace(",", "."), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out int sheetLength))
                            {
                                currentImport.SheetLength = sheetLength;
                                if (currentImport.SheetLength <= 0)
                                    currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_BomDetail_Properties_SheetLength_Label}" + "\n";
                            }
                            else
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_BomDetail_Properties_SheetLength_Label}" + "\n";
                        }

                        // Gross and net price must be greater than zero. Discount may be zero but
                        // not negative.
                        if (decimal.TryParse(row.ItemArray[(int)SheetsCatalogFields.GrossPrice].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal grossPrice))
                        {
                            currentImport.GrossPrice = grossPrice;
                            if (currentImport.GrossPrice <= 0)
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_ProductionOrderRow_Properties_Price_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_ProductionOrderRow_Properties_Price_Label}" + "\n";

                        if (decimal.TryParse(row.ItemArray[(int)SheetsCatalogFields.Discount].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal discount))
                        {
                            currentImport.Discount = discount;
                            if (currentImport.Discount < 0)
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_ProductTransactionRow_Properties_DiscountAmount_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_ProductTransactionRow_Properties_DiscountAmount_Label}" + "\n";

                        if (decimal.TryParse(row.ItemArray[(int)SheetsCatalogFields.NetPrice].ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal netPrice))
                        {
                            currentImport.NetPrice = netPrice;
                            if (currentImport.NetPrice <= 0)
                                currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_SheetsCatalogRow_Properties_NetPrice_Label}" + "\n";
                        }
                        else
                            currentImport.ErrorMessage += $" {Resources.Entities_Default_Properties_Row_Label} {counter:###}: {Resources.Entities_SheetsCatalogRow_Properties_NetPrice_Label}" + "\n";

                        ImportedSheetsCatalogItems.Add(currentImport);
                        counter++;
                    }
                }
                // Raised once after the loop, in addition to the collection's own notifications
                // for each Add.
                NotifyPropertyChanged(nameof(ImportedSheetsCatalogItems));
            }
            catch (Exception ex)
            {
                // Clearing the list keeps a half-read file from being imported, since CanImport is
                // false for an empty list.
                ImportedSheetsCatalogItems.Clear();
                NotificationAlert.NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), ex.Message, Notification.Wpf.NotificationType.Error);
            }

        }

        private async Task<DataTable> ConvertXLSXToDataTable(string excelFilePath)
        {
            try
            {
                DataTable sheet1 = new DataTable();
                var connectionStringBuilder = new OleDbConnectionStringBuilder();
                connectionStringBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                connectionStringBuilder.DataSource = excelFilePath;
                // HDR=YES makes the first sheet row the column names, and IMEX=1 reads columns
                // with mixed content as text.
                connectionStringBuilder.Add("Extended Properties", "Excel 12.0 Xml;IMEX=1;HDR=YES;MAXSCANROWS=0");

                using (OleDbConnection conn = new OleDbConnection(connectionStringBuilder.ConnectionString))
                {
                    conn.Open();
                    // The first table in the schema result is the one that gets read. The query
                    // limits the read to columns A to X, the 24 positions of SheetsCatalogFields,
                    // and to rows up to 10000.
                    DataTable dtSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    var selectQuery = $"SELECT * FROM [{dtSchema.Rows[0]["TABLE_NAME"].ToString()}A1:X10000]";
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(selectQuery, conn))
                        adapter.Fill(sheet1);
                    conn.Close();

                    // Rows whose cells are all DBNull are dropped. When no rows remain,
                    // CopyToDataTable throws InvalidOperationException, and the method returns
                    // null through the catch.
                    return sheet1.Rows.Cast<DataRow>().Where(row => !row.ItemArray.All(field => field is System.DBNull)).CopyToDataTable();
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Window.Snackbar.MessageQueue.Enqueue(ex.Message);
                });
            }

            return null;
        }
        private async Task<DataTable> ConvertCSVToDataTable(string excelFilePath)
        {
            try
            {
                DataTable dt = new DataTable();
                using (var reader = new StreamReader(excelFilePath))
                {
                    // The first line holds the column names. Blank header entries are dropped, so
                    // the number of non-blank headers sets how many values are read from each
                    // line. An empty file makes ReadLine return null, and the resulting exception
                    // leads to a null result.
                    var headers = reader.ReadLine().Split(';').Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();

                    foreach (var header in headers)
                    {
                        dt.Columns.Add(header);
                    }
                    while (!reader.EndOfStream)

                    {
                        // Values are copied by position up to the header count, and extra fields
                        // are ignored. A line with fewer fields throws IndexOutOfRangeException,
                        // so the whole file yields null.
                        var values = reader.ReadLine().Split(';');
                        DataRow dr = dt.NewRow();
                        for (int i = 0; i < headers.Length; i++)
                        {
                            dr[i] = values[i];
                        }

                        dt.Rows.Add(dr);
                    }
                    // Rows in which every field is DBNull or blank text are dropped. As in the
                    // Excel path, no remaining rows makes CopyToDataTable throw, and the result is
                    // null.
                    return dt.Rows.Cast<DataRow>().Where(row => !row.ItemArray.All(field => field is System.DBNull || string.IsNullOrWhiteSpace(field as string))).CopyToDataTable();
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Window.Snackbar.MessageQueue.Enqueue(ex.Message);
                });
            }

            return null;
        }
        #endregion

        #region DISPOSE

        /// <summary>
        /// The base class is disposed first. disposedValue makes sure the customer search view
        /// model is disposed and released only once, even if Dispose is called repeatedly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;
                }
                disposedValue = true;
            }
        }
        #endregion

    }

}
