/*
 * Turns stock-per-deposit search results into a DataTable and passes it to the report manager,
 * which produces an export file. CustomExport calls _buildDataTable, and _buildDataTable first
 * asks _getFieldsMapping for the column list. The columns are a fixed product block, an optional
 * block of product details, optional order and purchase-order columns, one column per deposit and
 * per deposit type, and a closing stock column. Every column name has runs of punctuation and
 * symbols turned into a single space. Row cells are then written by name, so the header text and
 * the cell keys must be built the same way.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaReports;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System.Data;
using System;
using System.Linq;
using Notification.Wpf;
using System.Text.RegularExpressions;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels.UtilityDynaReport.ProductStockPerDeposit
{
    public class ProductStockPerDepositExportViewModel : BaseViewExportViewModel<AdvancedStockPerDepositItem>
    {
        #region Class methods

        /// <summary>
        /// Sets PageLimit to 0 before loading the user's exportable fields through the base class.
        /// </summary>
        public ProductStockPerDepositExportViewModel(ObservableCollection<AdvancedStockPerDepositItem> itemsCollection) : base(itemsCollection)
        {
            PageLimit = 0;
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The table is built on the calling thread, and only the file-path step runs on the thread
        /// pool. The success snackbar is shown only when a non-empty path comes back, so an empty
        /// or null result gives no notification.
        /// </summary>
        public static async Task CustomExport(IEnumerable<AdvancedStockPerDepositItem> dataSource, List<string> depositDescriptions, List<string> depositTypeNames, bool showProductInformations)
        {
            var dataTable = _buildDataTable(dataSource, depositDescriptions, depositTypeNames, showProductInformations);
            string exportFilePath = await Task.Run(() => DynaReportsManager.GetExportFilePath(dataTable));
            if (!string.IsNullOrEmpty(exportFilePath))
            {
                NotificationAlertManager.Send(string.Empty, App.Resources.GetByKey("Default.Messages.FileGenerated.Snackbar"), 10, NotificationType.Success, "MainWindowArea");
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds DataTable from search results.
        /// </summary>
        private static DataTable _buildDataTable(IEnumerable<AdvancedStockPerDepositItem> dataSource, List<string> depositDescriptions, List<string> depositTypeNames, bool showProductInformations)
        {
            var dataTable = new DataTable();
            // The order column appears only if at least one item has a non-null, non-empty
            // OrderFullName. The purchase-order column appears only if at least one item has a
            // non-null, non-zero quantity. With an empty data source both are false.
            var showOrderColumn = dataSource.Any(x => x.Result.OrderFullName != null && x.Result.OrderFullName != string.Empty);
            var showPurchaseOrderColumn = dataSource.Any(x => x.Result.PurchaseOrderRowsUnevadedQuantity != null && x.Result.PurchaseOrderRowsUnevadedQuantity != 0);

            var columnsMapping = _getFieldsMapping(depositDescriptions, depositTypeNames, showOrderColumn, showPurchaseOrderColumn, showProductInformations);

            foreach (var column in columnsMapping)
            {
                // DataColumnCollection rejects a repeated name with DuplicateNameException. Two
                // deposit or type names that differ only in punctuation, such as "A-1" and "A.1",
                // both become "A 1" and make this add throw.
                dataTable.Columns.Add(new DataColumn(column.Name)
                {
                    Namespace = column.Format
                });
            }

            // Deposit and type names are cleaned with the same pattern used for the headers, so
            // the row keys below match the column names.
            var regex = new Regex(@"[\p{P}\p{S}]+");

            foreach (var stockPerDepositResult in dataSource)
            {
                var row = dataTable.NewRow();

                row[Resources.Entities_Product_Properties_ProductGroup_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductGroupDescription, string.Empty);
                row[Resources.ComboBoxes_AlarmStocksReportFilter_Product_Box] = _checkAndFormatValue(stockPerDepositResult.Result.ProductCode, string.Empty);
                row[Resources.Entities_Default_Properties_Description_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDescription, string.Empty);
                row[Resources.Entities_Product_Properties_ProductCategory_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductCategoryDescription, string.Empty);

                if (showProductInformations)
                {
                    row[Resources.Entities_Default_Properties_ExternalCode_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductExternalCode, string.Empty);
                    row[Resources.Entities_Default_Properties_Description_Label + " 2"] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDescription2, string.Empty);
                    row[Resources.Entities_Default_Properties_Description_Label + " 3"] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDescription3, string.Empty);
                    row[Resources.Entities_Default_Properties_BaseDimension1_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDimension1, "N0");
                    row[Resources.Entities_Default_Properties_BaseDimension2_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDimension2, "N0");
                    row[Resources.Entities_Default_Properties_BaseDimension3_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDimension3, "N0");
                    row[Resources.Entities_Product_Properties_Grammage_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductGrammage, "N0");
                    row[Resources.EntityTypes_PaperType_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductPaperTypeDescription, string.Empty);
                    row[Resources.Entities_Product_Properties_AlarmStock_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductAlarmStock, "N0");
                    row[Resources.Entities_Product_Properties_MinimumStock_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductMinimumStock, "N0");
                    row[Resources.Entities_Product_Properties_ReOrderQuantity_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductReorderQuantity, "N0");
                    row[Resources.Entities_Product_Properties_SupplingDays_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductSupplingDays, "N0");
                    row[Resources.Entities_Product_Properties_Certification_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductCertificationDescription, string.Empty);
                    row[Resources.Entities_Product_Properties_Declaration_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductDeclarationDescription, string.Empty);
                    row[Resources.Entities_ProductTransactionRow_Properties_ExpirationDate_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ExpirationDate, "dd/MM/yyyy");
                    row[Resources.Entities_DepositLocation_Properties_DepositLocation_Label] = _checkAndFormatValue(stockPerDepositResult.JoinedDepositLocationCode, string.Empty);
                    row[Resources.Entities_Product_Properties_Status_Label] = _checkAndFormatValue(stockPerDepositResult.Result.ProductStatusDescription, string.Empty);
                }

                row[Resources.EntityTypes_MeasureUnit_Label] = _checkAndFormatValue(stockPerDepositResult.Result.MeasureUnitCode, string.Empty);

                if (showOrderColumn)
                {
                    // OrderFullName is passed with "N0", but _checkAndFormatValue returns string
                    // values unchanged, so the order name is written as-is.
                    row[Resources.Entities_Default_Properties_Order_Label] = _checkAndFormatValue(stockPerDepositResult.Result.OrderFullName, "N0");
                }
                if (showPurchaseOrderColumn)
                {
                    row[Resources.Entities_Delivery_Properties_PendantOrderedQuantity_Label] = _checkAndFormatValue(stockPerDepositResult.Result.PurchaseOrderRowsUnevadedQuantity, "N0");
                }

                // A deposit that is missing from an item's StockPerDeposit dictionary is skipped.
                // Its cell keeps the DataRow default, DBNull, rather than an empty string.
                foreach (var fieldName in depositDescriptions)
                {
                    if (stockPerDepositResult.StockPerDeposit.TryGetValue(fieldName, out var value))
                    {
                        // Example: the deposit "Main/Store #2" is looked up with its raw name but
                        // written to column "Main Store 2".
                        row[regex.Replace(fieldName, " ")] = _checkAndFormatValue(value, "N0");
                    }
                }
                foreach (var fieldName in depositTypeNames)
                {
                    if (stockPerDepositResult.StockPerDepositType.TryGetValue(fieldName, out var value))
                    {
                        row[regex.Replace(fieldName, " ")] = _checkAndFormatValue(value, "N0");
                    }
                }

                // The stock total is always the last column and is formatted with thousands
                // separators and no decimals.
                row[Resources.Entities_ProductValues_Properties_Stock_Label] = _checkAndFormatValue(stockPerDepositResult.Stock, "N0");

                dataTable.Rows.Add(row);
            }

            return dataTable;
        }

        /// <summary>
        /// Returns the columns in the order they appear in the table, because _buildDataTable adds
        /// them in list order. Index stores a running position. Example: no product details, an
        /// order column, no purchase-order column, two deposits and one type give measure unit 4,
        /// order 5, deposits 6 and 7, type 8 and stock 9.
        /// </summary>
        private static List<DataTableColumn> _getFieldsMapping(List<string> depositDescriptions, List<string> depositTypeNames, bool showOrderColumn, bool showPurchaseOrderColumn, bool showProductColumns)
        {
            var datatableColumns = new List<DataTableColumn>();
            datatableColumns.Add(_getNewDataTableColumn(0, Resources.Entities_Product_Properties_ProductGroup_Label));
            datatableColumns.Add(_getNewDataTableColumn(1, Resources.ComboBoxes_AlarmStocksReportFilter_Product_Box));
            datatableColumns.Add(_getNewDataTableColumn(2, Resources.Entities_Default_Properties_Description_Label));
            datatableColumns.Add(_getNewDataTableColumn(3, Resources.Entities_Product_Properties_ProductCategory_Label));

            // The position counter starts after the four fixed columns. It jumps to 22 when the
            // product-detail block is included, and each optional or dynamic column that follows
            // moves it up by one.
            var dynamicColumnNumber = 4;
            if (showProductColumns)
            {
                datatableColumns.Add(_getNewDataTableColumn(4, Resources.Entities_Default_Properties_ExternalCode_Label));
                datatableColumns.Add(_getNewDataTableColumn(5, Resources.Entities_Default_Properties_Description_Label + " 2"));
                datatableColumns.Add(_getNewDataTableColumn(6, Resources.Entities_Default_Properties_Description_Label + " 3"));
                datatableColumns.Add(_getNewDataTableColumn(7, Resources.Entities_Default_Properties_BaseDimension1_Label));
                datatableColumns.Add(_getNewDataTableColumn(8, Resources.Entities_Default_Properties_BaseDimension2_Label));
                datatableColumns.Add(_getNewDataTableColumn(9, Resources.Entities_Default_Properties_BaseDimension3_Label));
                datatableColumns.Add(_getNewDataTableColumn(11, Resources.Entities_Product_Properties_Grammage_Label));
                datatableColumns.Add(_getNewDataTableColumn(12, Resources.EntityTypes_PaperType_Label));
                datatableColumns.Add(_getNewDataTableColumn(13, Resources.Entities_Product_Properties_AlarmStock_Label));
                datatableColumns.Add(_getNewDataTableColumn(14, Resources.Entities_Product_Properties_MinimumStock_Label));
                datatableColumns.Add(_getNewDataTableColumn(15, Resources.Entities_Product_Properties_ReOrderQuantity_Label));
                datatableColumns.Add(_getNewDataTableColumn(16, Resources.Entities_Product_Properties_SupplingDays_Label));
                datatableColumns.Add(_getNewDataTableColumn(17, Resources.Entities_Product_Properties_Certification_Label));
                datatableColumns.Add(_getNewDataTableColumn(18, Resources.Entities_Product_Properties_Declaration_Label));
                datatableColumns.Add(_getNewDataTableColumn(19, Resources.Entities_ProductTransactionRow_Properties_ExpirationDate_Label));
                datatableColumns.Add(_getNewDataTableColumn(20, Resources.Entities_DepositLocation_Properties_DepositLocation_Label));
                datatableColumns.Add(_getNewDataTableColumn(21, Resources.Entities_Product_Properties_Status_Label));

                dynamicColumnNumber = 22;
            }

            datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, Resources.EntityTypes_MeasureUnit_Label));
            dynamicColumnNumber++;

            if (showOrderColumn)
            {
                datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, Resources.Entities_Default_Properties_Order_Label));
                dynamicColumnNumber++;
            }

            if (showPurchaseOrderColumn)
            {
                datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, Resources.Entities_Delivery_Properties_PendantOrderedQuantity_Label));
                dynamicColumnNumber++;
            }

            var regex = new Regex(@"[\p{P}\p{S}]+");

            // Deposit names are cleaned here and cleaned again inside _getNewDataTableColumn. The
            // second pass changes nothing, because the space that replaces a run is neither
            // punctuation nor a symbol.
            foreach (var depositDescription in depositDescriptions)
            {
                datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, regex.Replace(depositDescription, " ")));
                dynamicColumnNumber++;
            }
            foreach (var depositTypeName in depositTypeNames)
            {
                datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, regex.Replace(depositTypeName, " ")));
                dynamicColumnNumber++;
            }

            datatableColumns.Add(_getNewDataTableColumn(dynamicColumnNumber, Resources.Entities_ProductValues_Properties_Stock_Label));

            return datatableColumns;
        }

        /// <summary>
        /// Builds a column entry whose Name has each run of Unicode punctuation or symbol
        /// characters replaced by one space. For example, "Qty. (pcs)" becomes "Qty pcs ", keeping
        /// a trailing space where the closing parenthesis was.
        /// </summary>
        private static DataTableColumn _getNewDataTableColumn(int index, string name)
        {
            var regex = new Regex(@"[\p{P}\p{S}]+");
            return new DataTableColumn
            {
                Index = index,
                Name = regex.Replace(name, " ")
            };
        }

        /// <summary>
        /// Converts a cell value to text. Null gives an empty string. Strings are returned
        /// unchanged whatever the format. Other values that implement IFormattable are formatted
        /// with the UI culture. Values that do not implement IFormattable but are given a non-null
        /// format also give an empty string.
        /// </summary>
        private static string _checkAndFormatValue(object value, string format, bool isResourceKey = false)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // Resource lookup happens only when the flag is set, the value is a string and the
            // format is null. No call in this class sets the flag.
            if (isResourceKey && value is string && format == null)
            {
                return App.Resources.GetByKey(Convert.ToString(value));
            }
            // An empty format string is still non-null, so a non-string value with format "" is
            // formatted with the general format of the UI culture.
            if (format != null && !(value is string))
            {
                if (!(value is IFormattable iFormattable))
                {
                    return string.Empty;
                }

                // Example: 1234.5 with "N0" gives "1,235" under en-US and "1.235" under it-IT,
                // because N0 rounds to a whole number. For dates, "dd/MM/yyyy" writes the
                // culture's own date separator in place of "/".
                return iFormattable.ToString(format, CultureManager.UICulture);
            }

            return Convert.ToString(value);
        }

        #endregion

        #region Class

        /// <summary>
        /// Carries one column's position and display name from _getFieldsMapping to
        /// _buildDataTable.
        /// </summary>
        private class DataTableColumn
        {
            public int Index { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Copied into DataColumn.Namespace when the table columns are created.
            /// </summary>
            public string Format { get; set; }

            public bool ForceStringConvertion { get; set; }

            public bool IsResourceKey { get; set; }
        }

        #endregion
    }
}
