using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using MiniExcelLibs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory
{
    /// <summary>
    /// Takes the counted stock of a no-UDC inventory's rows from an Excel or CSV file: column A the
    /// product code, column B the counted quantity, the first row a header.
    /// </summary>
    public class ExcelToNoUdcInventoryViewModel : BaseViewModel
    {
        public enum NoUdcInventoryImportResults
        {
            /// <summary>The counted stock comes from the file.</summary>
            Imported,
            /// <summary>The file has no line for the row: its counted stock is left as it was.</summary>
            NotInFile
        }

        private string _filePath;
        private DelegateCommand _selectFileCommand;
        private DelegateCommand _importCommand;

        /// <summary>The inventory rows the file's counts go to.</summary>
        public List<NoUdcInventoryItem> Items { get; set; } = new List<NoUdcInventoryItem>();

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                NotifyPropertyChanged(nameof(FilePath));
                ImportCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand SelectFileCommand => _selectFileCommand ?? (_selectFileCommand = new DelegateCommand(param => SelectFile()));

        public DelegateCommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(param => Import(), param => !string.IsNullOrEmpty(FilePath)));

        public ExcelToNoUdcInventoryViewModel() : base(true)
        {
        }

        private void SelectFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "xlsx files (*.xlsx)|*.xlsx|csv files (*.csv)|*.csv";
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FilePath = dlg.FileName;
                }
            }
        }

        private async void Import()
        {
            try
            {
                var lines = await Task.Run(() => ReadLines(FilePath));
                var codes = lines.Select(x => x.ProductCode).Distinct().ToList();
                Dictionary<string, int> productIds;
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    productIds = await dbContext.Products.Where(x => codes.Contains(x.Code) && !x.IsDeleted)
                                                        .Select(x => new { x.Code, x.Id })
                                                        .ToDictionaryAsync(x => x.Code, x => x.Id);
                }

                foreach (var code in Apply(lines, productIds, Items))
                {
                    NotificationAlertManager.Send($"Errore: {code}", string.Empty, Notification.Wpf.NotificationType.Error);
                }
                Window.Close();
            }
            catch (Exception ex)
            {
                NotificationAlertManager.Send("Errore", ex.Message, Notification.Wpf.NotificationType.Error);
            }
        }

        /// <summary>
        /// The file's lines as product code and quantity. A semicolon-separated CSV comes as one
        /// column and is split; lines with an empty code or a quantity that is no number are skipped.
        /// </summary>
        public static List<(string ProductCode, decimal Quantity)> ReadLines(string path)
        {
            var lines = new List<(string, decimal)>();
            foreach (IDictionary<string, object> row in MiniExcel.Query(path, excelType: ExcelType.UNKNOWN).Skip(1))
            {
                var cells = row.ContainsKey("B") ? new[] { row["A"]?.ToString(), row["B"]?.ToString() } : (row["A"]?.ToString() ?? string.Empty).Split(';');
                if (cells.Length < 2 || string.IsNullOrWhiteSpace(cells[0]) || !decimal.TryParse(cells[1], out decimal quantity))
                {
                    continue;
                }
                lines.Add((cells[0].Trim(), quantity));
            }
            return lines;
        }

        /// <summary>
        /// Sets each row's counted stock to the quantities the file gives its product (summed over its
        /// lines) and marks it imported; rows the file does not name are marked so and keep their
        /// count. Returns the codes that could not go to exactly one row: unknown products, products
        /// not in the inventory, or products on several rows (one per production order row).
        /// </summary>
        public static List<string> Apply(IEnumerable<(string ProductCode, decimal Quantity)> lines, IDictionary<string, int> productIds, IEnumerable<NoUdcInventoryItem> items)
        {
            var itemsByProduct = items.ToLookup(x => x.Result.ProductId);
            var notImported = new List<string>();
            var imported = new HashSet<NoUdcInventoryItem>();

            foreach (var group in lines.GroupBy(x => x.ProductCode))
            {
                if (!productIds.TryGetValue(group.Key, out int productId) || itemsByProduct[productId].Count() != 1)
                {
                    notImported.Add(group.Key);
                    continue;
                }
                var item = itemsByProduct[productId].Single();
                item.CurrentStock = group.Sum(x => x.Quantity);
                item.ImportResult = NoUdcInventoryImportResults.Imported;
                imported.Add(item);
            }

            foreach (var item in items.Where(x => !imported.Contains(x)))
            {
                item.ImportResult = NoUdcInventoryImportResults.NotInFile;
            }

            return notImported;
        }
    }
}
