/*
 * Turns PaperPerSupplierStockItem rows into a DataTable for export through DynaReportsManager. The
 * columns are paper type and supplier, then a stock column and a UDC column for each height, then
 * the two total columns. _getFieldsMapping fixes the column names and order from the heights list.
 * _buildDataTable creates those columns and fills each row by looking cells up by name, using
 * _checkAndFormatValue to turn values into culture-formatted strings. Both methods clean height
 * names with the same punctuation-and-symbol regex, so the names written into rows match the
 * columns that were created.
 */
namespace ERP.Core.ViewModels.UtilityDynaReport.ProductStockPerDeposit
{
    using DynaReports;
    using Infralution.Localization.Wpf;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using ViewModels.Base;

    using static Domain.Components.NotificationAlert.NotificationAlertManager;

    public class PaperPerSupplierStockReportExportViewModel : BaseViewExportViewModel<PaperPerSupplierStockItem>
    {
        public PaperPerSupplierStockReportExportViewModel(ObservableCollection<PaperPerSupplierStockItem> itemsCollection) : base(itemsCollection)
        {
            PageLimit = 0;

            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The heights list sets the order of the per-height column pairs and must be the same list
        /// used for every item. The table is built on the calling thread, and only the export path
        /// lookup runs on the thread pool. A null or empty path shows no snackbar.
        /// </summary>
        public static async Task CustomExport(IEnumerable<PaperPerSupplierStockItem> dataSource, List<string> heights)
        {
            DataTable dataTable = _buildDataTable(dataSource, heights);

            string resultingFilePath = await Task.Run(() => { return DynaReportsManager.GetExportFilePath(dataTable); });
            if (!string.IsNullOrEmpty(resultingFilePath))
            {
                Send(string.Empty, App.Resources.GetByKey("Default.Messages.FileGenerated.Snackbar"), notificationType: Notification.Wpf.NotificationType.Warning, areaName: "MainWindowArea");
            }
        }

        #region Helpers

        private static DataTable _buildDataTable(IEnumerable<PaperPerSupplierStockItem> dataSource, List<string> heights)
        {
            DataTable result = new DataTable();

            List<DataTableColumn> fieldsMapping = _getFieldsMapping(heights);
            // Columns are added in mapping order, which becomes the exported column order.
            // Duplicate heights, or two heights that clean to the same name, make Columns.Add
            // throw a DuplicateNameException. The mapping's Format travels in the column's
            // Namespace property.
            foreach (DataTableColumn fieldMapping in fieldsMapping)
            {
                result.Columns.Add(new DataColumn(fieldMapping.Name) { Namespace = fieldMapping.Format });
            }

            // Each run of punctuation or symbol characters becomes a single space, as in
            // _getFieldsMapping, so the height "70/100" addresses the column "70 100".
            Regex regex = new Regex(@"[\p{P}\p{S}]+");

            foreach (PaperPerSupplierStockItem item in dataSource)
            {
                DataRow row = result.NewRow();

                row[Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label] = _checkAndFormatValue(item.PaperTypeFullName, string.Empty);
                row[Resources.Entities_Product_Properties_Supplier_Label] = _checkAndFormatValue(item.HolderFullName, string.Empty);

                // A height missing from StockPerHeight or UdcPerHeight leaves that cell unset
                // (DBNull) instead of writing zero.
                foreach (string height in heights)
                {
                    if (item.StockPerHeight.TryGetValue(height, out decimal stock))
                    {
                        row[regex.Replace(height, " ")] = _checkAndFormatValue(stock, "N0");
                    }
                    if (item.UdcPerHeight.TryGetValue(height, out int udc))
                    {
                        row[regex.Replace(height + " " + Resources.Entities_Default_Properties_Udc_Label, " ")] = _checkAndFormatValue(udc, "N0");
                    }
                }

                row[Resources.Entities_ProductValues_Properties_Stock_Label] = _checkAndFormatValue(item.TotalStockPerHeight, "N0");
                row[Resources.Entities_ProductValues_Properties_Stock_Label + " " + Resources.Entities_Default_Properties_Udc_Label] = _checkAndFormatValue(item.TotalUdcPerHeight, "N0");

                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Builds the column layout: paper type at index 0, supplier at 1, then a stock/UDC pair
        /// per height from index 2, then the two totals. For heights ["70/100", "100/140"], the
        /// pairs take indices 2 to 5 and the totals take 6 and 7, giving eight columns.
        /// </summary>
        private static List<DataTableColumn> _getFieldsMapping(List<string> heights)
        {
            List<DataTableColumn> fieldsMapping = new List<DataTableColumn>();
            fieldsMapping.Add(_getNewDataTableColumn(0, Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label));
            fieldsMapping.Add(_getNewDataTableColumn(1, Resources.Entities_Product_Properties_Supplier_Label));

            int stockIndex = 2;
            Regex regex = new Regex(@"[\p{P}\p{S}]+");

            foreach (string height in heights)
            {
                fieldsMapping.Add(_getNewDataTableColumn(stockIndex, regex.Replace(height, " ")));
                stockIndex++;
                fieldsMapping.Add(_getNewDataTableColumn(stockIndex, regex.Replace(height + " " + Resources.Entities_Default_Properties_Udc_Label, " ")));
                stockIndex++;
            }
            fieldsMapping.Add(_getNewDataTableColumn(stockIndex, Resources.Entities_ProductValues_Properties_Stock_Label));
            stockIndex++;
            fieldsMapping.Add(_getNewDataTableColumn(stockIndex, Resources.Entities_ProductValues_Properties_Stock_Label + " " + Resources.Entities_Default_Properties_Udc_Label));

            return fieldsMapping;
        }

        /// <summary>
        /// Every name goes through the regex here, including the fixed resource labels, not only
        /// the height names.
        /// </summary>
        private static DataTableColumn _getNewDataTableColumn(int index, string name)
        {
            Regex regex = new Regex(@"[\p{P}\p{S}]+");
            return new DataTableColumn
            {
                Index = index,
                Name = regex.Replace(name, " ")
            };
        }

        /// <summary>
        /// Checks run in a fixed order. Null gives an empty string. A string resource key with no
        /// format is localized. A null format or any string is converted as is. An IFormattable
        /// uses the UI culture, so 1234m with "N0" gives "1,234" under en-US. Any other value
        /// yields an empty string.
        /// </summary>
        private static string _checkAndFormatValue(object value, string format, bool isResourceKey = false)
        {
            if (value is null)
            {
                return string.Empty;
            }
            if (isResourceKey && value is string && format is null)
            {
                return App.Resources.GetByKey(Convert.ToString(value));
            }

            if (format is null || value is string)
            {
                return Convert.ToString(value);
            }
            else if (value is IFormattable formattableValue)
            {
                return formattableValue.ToString(format, CultureManager.UICulture);
            }

            return string.Empty;
        }

        /// <summary>
        /// Describes one export column: its position, its cleaned display name and an optional
        /// format.
        /// </summary>
        private class DataTableColumn
        {
            public int Index { get; set; }

            public string Name { get; set; }

            public string Format { get; set; }

            public bool ForceStringConvertion { get; set; }

            public bool IsResourceKey { get; set; }
        }

        #endregion
    }
}
