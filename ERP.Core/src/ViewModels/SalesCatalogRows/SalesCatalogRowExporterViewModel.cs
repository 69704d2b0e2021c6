/*
 * Load queries the non-deleted catalogue rows with their customer and product lookups included,
 * optionally narrowed to one customer and to a date. It reads the customers' product references
 * and builds one ExporterFileItem per customer, ordered by customer code, with rows grouped by
 * GroupType. Selecting a file shows its rows in a row list control. Export writes every file into
 * FolderPath through GroupedSalesCatalogRowModel.Write. The export command needs a loaded file and
 * a folder, so both Load and SelectFolder re-raise its can-execute.
 */
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    /// <summary>
    /// View model of the sales catalog export window: it reads through the context of the list
    /// that opens it, builds one file per customer with the customer's catalogue rows (valid on
    /// a date, and the next ones if asked), grouped by their dates, and writes the files to a folder.
    /// </summary>
    public class SalesCatalogRowExporterViewModel : BaseViewModel
    {
        private DelegateCommand _loadCommand;
        private DelegateCommand _exportCommand;
        private DelegateCommand _selectFolderCommand;
        private ExporterFileItem _selectedExporterFileItem;
        private UserControl _rowList;
        private CustomersSearchListViewModel _customersSearchListViewModel;

        public SalesCatalogRowExporterViewModel(ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;
        }

        /// <summary>
        /// Created lazily on first access with the current Window.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ??= new CustomersSearchListViewModel(Window);

        /// <summary>
        /// The customer whose file is built; every customer with catalogue rows when none.
        /// </summary>
        public int? CustomerId { get; set; }

        /// <summary>
        /// Feeds the grouping combo box; the keys are the values GroupType can take, mapped to
        /// their localized labels.
        /// </summary>
        public Dictionary<SalesCatalogRowExporterGroupType, string> GroupTypeComboItems { get; } = new Dictionary<SalesCatalogRowExporterGroupType, string>
        {
            [SalesCatalogRowExporterGroupType.None] = Resources.SalesCatalogRowExporter_GroupType_None,
            [SalesCatalogRowExporterGroupType.EffectiveDate] = Resources.SalesCatalogRowExporter_GroupType_EffectiveDate,
            [SalesCatalogRowExporterGroupType.ExpirationDate] = Resources.SalesCatalogRowExporter_GroupType_ExpirationDate,
            [SalesCatalogRowExporterGroupType.EffectiveDateAndExpirationDate] = Resources.SalesCatalogRowExporter_GroupType_EffectiveDateAndExpirationDate,
        };

        public SalesCatalogRowExporterGroupType GroupType { get; set; }

        /// <summary>
        /// Only the rows valid on Date (and, with ShowNextValidSalesCatalog, those valid after it).
        /// </summary>
        public bool FilterByDates { get; set; } = true;

        public DateTime Date { get; set; } = DateTime.Today;

        public bool ShowNextValidSalesCatalog { get; set; }

        public bool ShouldPrintEffectiveAndExpiringDate { get; set; }

        public string FolderPath { get; set; }

        public ObservableCollection<ExporterFileItem> ExporterFileItems { get; } = new ObservableCollection<ExporterFileItem>();

        /// <summary>
        /// The file whose rows are shown to be put in order before the export.
        /// </summary>
        public ExporterFileItem SelectedExporterFileItem
        {
            get => _selectedExporterFileItem;
            set
            {
                _selectedExporterFileItem = value;
                // Each selection change builds a new row list control over the file's items; a
                // null selection clears the control.
                RowList = value == null ? null : new SalesCatalogRowExporterRowList(value.Items);
                NotifyPropertyChanged(nameof(SelectedExporterFileItem));
            }
        }

        public UserControl RowList
        {
            get => _rowList;
            private set
            {
                _rowList = value;
                NotifyPropertyChanged(nameof(RowList));
            }
        }

        public DelegateCommand SelectFolderCommand => _selectFolderCommand ??= new DelegateCommand(param => SelectFolder());

        public DelegateCommand LoadCommand => _loadCommand ??= new DelegateCommand(param => Load());

        /// <summary>
        /// Enabled only once Load has produced at least one file and a non-blank folder has been
        /// chosen.
        /// </summary>
        public DelegateCommand ExportCommand => _exportCommand ??= new DelegateCommand(param => Export(), param => ExporterFileItems.Any() && !string.IsNullOrWhiteSpace(FolderPath));

        private void SelectFolder()
        {
            // The dialog opens on the current folder; on cancel FolderPath is left unchanged.
            var dialog = new Microsoft.Win32.OpenFolderDialog { InitialDirectory = FolderPath };
            if (dialog.ShowDialog() == true)
            {
                FolderPath = dialog.FolderName;
                NotifyPropertyChanged(nameof(FolderPath));
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        private void Load()
        {
            IQueryable<SalesCatalogRow> query = DbContext.SalesCatalogRows
                .Include(x => x.Customer.City.Province).Include(x => x.Customer.PaymentMethod).Include(x => x.Customer.SalesAgent)
                .Include(x => x.Customer.SalesAgent2).Include(x => x.Customer.CarriageType).Include(x => x.Customer.TransportType)
                .Include(x => x.Customer.Deadline).Include(x => x.Customer.Commercial).Include(x => x.Customer.Commercial2).Include(x => x.Customer.Commercial3)
                .Include(x => x.Product.ProductGroup).Include(x => x.Product.MainMeasureUnit).Include(x => x.SalesCatalogRowLots)
                .Where(x => !x.IsDeleted);

            if (CustomerId.HasValue)
            {
                query = query.Where(x => x.CustomerId == CustomerId);
            }

            if (FilterByDates)
            {
                // The time is stripped from Date. Rows valid on that day have EffectiveDate up to
                // it and ExpirationDate from it on. With ShowNextValidSalesCatalog the start bound
                // is dropped, so rows beginning later are kept too.
                DateTime date = Date.Date;
                query = ShowNextValidSalesCatalog
                    ? query.Where(x => x.ExpirationDate >= date)
                    : query.Where(x => x.EffectiveDate <= date && x.ExpirationDate >= date);
            }

            List<SalesCatalogRow> rows = query.ToList();
            // References are read only for the customers whose rows were found.
            List<int> customerIds = rows.Select(x => x.CustomerId).Distinct().ToList();
            // Keyed by customer and product. When several references share a key, the first one in
            // the group is kept; a missing key leaves the item's reference null.
            Dictionary<(int, int?), string> references = DbContext.ProductCustomerReferences
                .Where(x => !x.IsDeleted && customerIds.Contains(x.CustomerId))
                .ToList()
                .GroupBy(x => (x.CustomerId, x.ProductId))
                .ToDictionary(x => x.Key, x => x.First().Reference);

            // Cleared first so that loading again replaces the files instead of adding duplicates.
            ExporterFileItems.Clear();
            // The context returns one Customer instance per customer id, so grouping on the entity
            // gives one group per customer.
            foreach (var customerRows in rows.GroupBy(x => x.Customer).OrderBy(x => x.Key.Code))
            {
                Customer customer = customerRows.Key;
                // Only non-deleted lots are passed, smallest quantity first; price decimals fall
                // back to 0 when the product or its group is missing.
                var items = customerRows.Select(x => new SalesCatalogRowExporterItem(
                    customer, x, customer.City?.Name, customer.City?.Province?.Code, customer.PaymentMethod?.Description,
                    customer.SalesAgent?.Code, customer.SalesAgent?.Description, customer.SalesAgent2?.Description,
                    customer.CarriageType?.Description, customer.TransportType?.Description, customer.Deadline?.Description,
                    customer.Commercial?.Description, customer.Commercial2?.Description, customer.Commercial3?.Description,
                    x.Product, x.Product?.ProductGroup?.PriceDecimalsNumber ?? 0, x.Product?.MainMeasureUnit?.Code,
                    references.TryGetValue((customer.Id, x.ProductId), out string reference) ? reference : null,
                    x.SalesCatalogRowLots.Where(y => !y.IsDeleted).OrderBy(y => y.Quantity).ToList()));

                // Code and name joined by "_", with blank parts left out: code "C01" and name
                // "Alpha" give "C01_Alpha.xlsx", and a blank name gives "C01.xlsx".
                string fileName = string.Join("_", new[] { customer.Code, customer.Name1 }.Where(x => !string.IsNullOrWhiteSpace(x))) + ".xlsx";
                // Splitting on the invalid characters and joining again removes them: "A/B.xlsx"
                // becomes "AB.xlsx".
                fileName = string.Concat(fileName.Split(Path.GetInvalidFileNameChars()));
                // The path stored now is only the bare file name when no folder has been chosen
                // yet; Export sets it again.
                ExporterFileItems.Add(new ExporterFileItem(customer.Name1, fileName, FolderPath == null ? fileName : Path.Combine(FolderPath, fileName), customer.Id,
                    GroupedSalesCatalogRowModel.Group(items, GroupType)));
            }

            // The first file is selected so its rows show straight after loading.
            SelectedExporterFileItem = ExporterFileItems.FirstOrDefault();
            ExportCommand.RaiseCanExecuteChanged();
        }

        private void Export()
        {
            foreach (ExporterFileItem file in ExporterFileItems)
            {
                // The path is recomputed because the folder may have been chosen or changed after
                // Load.
                file.FilePath = Path.Combine(FolderPath, file.FileName);
                // FileMode.Create replaces any file already at the path, including one written
                // earlier in this loop under the same name.
                using (var stream = new FileStream(file.FilePath, FileMode.Create, FileAccess.Write))
                {
                    GroupedSalesCatalogRowModel.Write(stream, file.Items, ShouldPrintEffectiveAndExpiringDate);
                }
            }
        }
    }
}
