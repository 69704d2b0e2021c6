/*
 * Holds the filter for an unloaded paper rolls report and turns it into SQL conditions appended to
 * the report's base query. It also opens a Crystal viewer that receives the same filter values
 * directly. Combo lists for paper types, machines and deposits load once, on first read, from
 * non-deleted rows; the unload type list is a fixed three-entry map. The product group, category
 * and product picker writes into ProductGroupId, ProductCategoryId and ProductId through
 * delegates, and it only offers paper roll product types, plus folding cartons in one customised
 * case. The date setters stop the start from falling after the end.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;
using ERP.Core.SolmelioReports.UnloadedPalletProductTransactionRowsReport;

namespace ERP.Core.ViewModels
{
    public class UnloadedPaperRollsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Lazily filled combo lists and sub view models; each stays null until first read and is
        /// never reset.
        /// </summary>
        private Dictionary<int, string> _paperTypeComboItems;
        private Dictionary<int, string> _unloadTypeComboItems;
        private Dictionary<int, string> _machineComboItems;
        private Dictionary<int, string> _depositComboItems;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Filter values read by GetCustomQuery. A null or zero id adds no condition, while
        /// UnloadTypeId uses 2 to mean all.
        /// </summary>
        private int? _unloadTypeId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _supplierId;
        private int? _paperTypeId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _machineId;
        private int? _depositId;

        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                if (_paperTypeComboItems == null)
                {
                    using (var context = new Core.Models.PaperTypeModel())
                    {
                        // Display text joins code and description with " - ", so code A1 with
                        // description Kraft shows as "A1 - Kraft". ToDictionary throws if two rows
                        // share an id.
                        _paperTypeComboItems = context.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypeComboItems;
            }
        }

        public Dictionary<int, string> UnloadTypeComboItems
        {
            get
            {
                if (_unloadTypeComboItems == null)
                {
                    // Keys are the values GetCustomQuery tests: 0 and 1 add an unload type
                    // condition, and 2 adds none. A missing resource string shows as empty text.
                    _unloadTypeComboItems = new Dictionary<int, string>();
                    _unloadTypeComboItems.Add(0, Resources.ResourceManager.GetString("UnloadTypes.Consumed") ?? "");
                    _unloadTypeComboItems.Add(1, Resources.ResourceManager.GetString("UnloadTypes.Sold") ?? "");
                    _unloadTypeComboItems.Add(2, Resources.ResourceManager.GetString("UnloadTypes.All") ?? "");
                }

                return _unloadTypeComboItems;
            }
        }

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (var context = new Core.Models.MachineModel())
                    {
                        _machineComboItems = context.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineComboItems;
            }
        }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var context = new Core.Models.DepositModel())
                    {
                        _depositComboItems = context.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Built with the current Window on first read and reused afterwards.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Only paper roll products are offered, plus folding cartons when
                    // CustomizedCode.IsWELVIVIO() is true at first read.
                    List<int> productTypeIds = new List<int> { ProductGroupProductTypes.PaperRoll };
                    if (CustomizedCode.IsWELVIVIO())
                    {
                        productTypeIds.Add(ProductGroupProductTypes.FoldingCarton);
                    }

                    // The six delegates let the picker write and read the three filter properties
                    // directly; an unset value reads as 0 through GetValueOrDefault.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId.GetValueOrDefault(), value => ProductCategoryId = value, () => ProductCategoryId.GetValueOrDefault(), value => ProductId = value, () => ProductId.GetValueOrDefault(), false, true, true, true);
                    // Both searches capture the same productTypeIds list, so groups and products
                    // are limited to the same types. The two lines after this one turn off adding
                    // new products and categories from the picker.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => productTypeIds.Contains(x.ProductTypeId));
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => productTypeIds.Contains(x.ProductTypeId));
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public int? UnloadTypeId
        {
            get => _unloadTypeId;
            set
            {
                _unloadTypeId = value;

                NotifyPropertyChanged(nameof(UnloadTypeId));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start after the current end is stored as null. For example, with the end on
                // the 10th, picking the 12th leaves the start empty. With no end set, any start is
                // kept. The change is raised either way, so the control shows the stored value.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end before the current start is stored as null, and with
                // no start set any end is kept.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;

                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? PaperTypeId
        {
            get => _paperTypeId;
            set
            {
                _paperTypeId = value;

                NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;

                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;

                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;

                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Starts on 2, the All entry, so by default the query has no unload type condition.
        /// </summary>
        public UnloadedPaperRollsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            UnloadTypeId = 2;
        }

        public override string GetCustomQuery(string query)
        {
            // Each filter appends its own "AND ..." line after "WHERE 1 = 1", so any subset of
            // filters can be added without checking which one comes first.
            var queryStringBuilder = new StringBuilder();

            queryStringBuilder.AppendLine(query);
            queryStringBuilder.AppendLine("WHERE 1 = 1");

            if (StartDate != null)
            {
                // The date is written as day-month-year with hours and minutes, and SQL Server
                // reads it with CONVERT style 105 (dd-mm-yyyy). For example, 14:30 on the 5th of
                // March gives '05-03-<year> 14:30'.
                var startDate = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy HH:mm") ?? DateTime.Today.ToString("dd/MM/yyyy HH:mm")) + "', 105)";
                queryStringBuilder.AppendLine("AND FilterDate >= " + startDate);
            }

            if (EndDate != null)
            {
                // An end date picked without a time is midnight, so the range runs up to the start
                // of the following day to keep the whole chosen day.
                var endDate = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy HH:mm") ?? DateTime.Today.ToString("dd/MM/yyyy HH:mm")) + "', 105)";
                // An end that carries a time of day is an inclusive bound at that exact minute, so
                // 18:00 keeps rows up to 18:00 and nothing later.
                queryStringBuilder.AppendLine(EndDate.Value.TimeOfDay == TimeSpan.Zero ? "AND FilterDate < DATEADD(day, 1, " + endDate + ")" : "AND FilterDate <= " + endDate);
            }

            if (!ProductId.IsNullOrZero())
            {
                // The id is formatted into the SQL text as an integer; the check above skips it
                // when it is null or zero.
                queryStringBuilder.AppendLine($"AND ProductId = {ProductId}");
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND ProductGroupId = {ProductGroupId}");
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND ProductCategoryId = {ProductCategoryId}");
            }

            if (!PaperTypeId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND PaperTypeId = {PaperTypeId}");
            }

            if (!SupplierId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND SupplierId = {SupplierId}");
            }

            if (!MachineId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND MachineId = {MachineId}");
            }

            if (!DepositId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND DepositId = {DepositId}");
            }

            // Only 0 and 1 add a condition. The default 2, or any other value, leaves unload type
            // unfiltered.
            if (UnloadTypeId != null)
            {
                if (UnloadTypeId == 0)
                {
                    queryStringBuilder.AppendLine($"AND UnloadTypeId = {0}");
                }
                else if (UnloadTypeId == 1)
                {
                    queryStringBuilder.AppendLine($"AND UnloadTypeId = {1}");
                }
            }

            return queryStringBuilder.ToString();
        }

        public override bool CanExportCrystal()
        {
            // Crystal export is offered only when the report template file exists under the
            // client's Crystal templates path. Without it, export stays off whatever the filter
            // holds.
            if (!ZlpIOHelper.FileExists(ERP.Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\UnloadedPaperRollsReport\UnloadedPaperRollsCrystal.rpt"))
            {
                return false;
            }

            return ValidateFilter();
        }

        public override async void ExportCrystal()
        {
            // The viewer receives the filter values themselves, not the SQL built by
            // GetCustomQuery.
            var viewModel = new UnloadedPaperRollsReportCrystalViewerViewModel(StartDate, EndDate, ProductGroupId, ProductId, SupplierId, PaperTypeId, ProductCategoryId, UnloadTypeId, MachineId, DepositId);
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Maximized,
            }, "Views.MainWindow.Menu.Items.UnloadedPalletProductTransactionRows.Text");
        }

        /// <summary>
        /// No filter combination is rejected, so CanExportCrystal depends only on the template file
        /// being present.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
