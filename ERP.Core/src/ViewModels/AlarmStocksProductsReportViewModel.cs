/*
 * Builds a stock alarm report of products and turns flagged rows into purchase or production
 * requirements. CreateReport collects filter predicates on the calling thread, then runs the
 * product query on a background task. There it computes per-product stock figures, applies the
 * remaining filters in memory, publishes ProductModels and builds the result list through the
 * dispatcher. CreateRequirements reads the same ProductModels, inserts one Requirement per row
 * with NeedsRequirement set, saves them together and clears the flags. Combo box dictionaries and
 * child view models are built lazily on first read and cached for the view model's lifetime.
 */
using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductsReports.DynamicList;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over Product entities wrapped in ProductModel rows; the base class
    /// supplies DynamicList, Window, StartReport/StopReport and the export command used below.
    /// </summary>
    public class AlarmStocksProductsReportViewModel : BaseReportViewModel<ProductModel, Product>
    {

        #region Base

        /// <summary>
        /// Both commands are created on first access; their can-execute predicates are re-queried
        /// explicitly, CreateRequirements on every validation tick and ExportExcel after each
        /// report.
        /// </summary>
        private DelegateCommand _createReportCommand;
        private DelegateCommand _createRequirementsCommand;

        /// <summary>
        /// Created on first read and bound to the base Window so its dialogs have an owner.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Each dictionary stays null until its property is first read, is then filled once from
        /// the database and is never reset by this class.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _alarmStocksReportFilterComboItems;
        private Dictionary<int, string> _productStatusComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private int? _productId;
        private int? _depositId;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _productStatusId;
        private int? _filtersComboBoxItemId;
        private DateTime? _purchaseOrdersUntilDate;
        private DateTime? _reservationRowsUntilDate;
        private ObservableCollection<ProductModel> _productModels;

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }
                return _createReportCommand;
            }
        }

        public DelegateCommand CreateRequirementsCommand
        {
            get
            {
                if (_createRequirementsCommand == null)
                {
                    _createRequirementsCommand = new DelegateCommand(param => CreateRequirements(), param => CanCreateRequirements());
                }
                return _createRequirementsCommand;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Deleted deposits are skipped; keys are ids, so ToDictionary cannot meet
                        // duplicate keys, and the label joins code and description with " - ".
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> AlarmStocksReportFilterComboItems
        {
            get
            {
                if (_alarmStocksReportFilterComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items belonging to the combo box described as
                        // AlarmStocksReportFilter are kept; the ComboBox navigation is included by
                        // name.
                        var comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "AlarmStocksReportFilter", new List<string> { "ComboBox" });
                        // Keys are combo item ids and labels come from the resource table through
                        // each item's NameResourceKey, so the text follows the UI language.
                        _alarmStocksReportFilterComboItems = comboBoxItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _alarmStocksReportFilterComboItems;
            }
        }

        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (var productStatusModel = new ProductStatusModel())
                    {
                        // The resource lookup key is the composite "Code - Description" string,
                        // not a single column.
                        _productStatusComboItems = productStatusModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.Code + " - " + x.Description));
                    }
                }
                return _productStatusComboItems;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The nested view model gets setter and getter delegates, so selections made
                    // there write straight into this view model's group, category and product ids;
                    // the getters report a missing id as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(productGroupId => { ProductGroupId = productGroupId; },
                                                                       () => ProductGroupId ?? default(int),
                                                                       productCategoryId => { ProductCategoryId = productCategoryId; },
                                                                       () => ProductCategoryId ?? default(int),
                                                                       productId => { ProductId = productId; },
                                                                       () => ProductId ?? default(int),
                                                                       false, true, true, true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Like the other filter properties, the setter raises change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductStatusId
        {
            get { return _productStatusId; }
            set
            {
                _productStatusId = value;
                NotifyPropertyChanged(nameof(ProductStatusId));
            }
        }

        public int? FiltersComboBoxItemId
        {
            get { return _filtersComboBoxItemId; }
            set
            {
                _filtersComboBoxItemId = value;
                NotifyPropertyChanged(nameof(FiltersComboBoxItemId));
            }
        }

        public DateTime? PurchaseOrdersUntilDate
        {
            get { return _purchaseOrdersUntilDate; }
            set
            {
                _purchaseOrdersUntilDate = value;
                NotifyPropertyChanged(nameof(PurchaseOrdersUntilDate));
            }
        }

        public DateTime? ReservationRowsUntilDate
        {
            get { return _reservationRowsUntilDate; }
            set
            {
                _reservationRowsUntilDate = value;
                NotifyPropertyChanged(nameof(ReservationRowsUntilDate));
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Nothing is set up here; every dependency is created lazily by its property.
        /// </summary>
        public AlarmStocksProductsReportViewModel()
        {
        }

        #endregion


        #region Properties


        /// <summary>
        /// Stays null until the first report finishes; assigned from the background task, not from
        /// the UI thread.
        /// </summary>
        public ObservableCollection<ProductModel> ProductModels
        {
            get { return _productModels; }
            set
            {
                _productModels = value;
                NotifyPropertyChanged(nameof(ProductModels));
            }
        }

        #endregion


        #region Public Methods

        public override void CreateReport()
        {
            // Clearing the list first also makes CanCreateRequirements false while a report runs,
            // because it checks DynamicList before ProductModels.
            DynamicList = null;
            // The wait cursor is reset only in the dispatcher callbacks of the success path or the
            // fault continuation.
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            // Each predicate is later applied as a separate Where, so all of them must hold
            // (logical AND); the deleted-product filter is always present.
            var expressions = new List<System.Linq.Expressions.Expression<Func<Product, bool>>>();
            expressions.Add(x => !x.IsDeleted);

            if (!ProductId.IsNullOrZero())
            {
                // The lambda reads the property through this, not a copied value, so the query
                // uses whatever ProductId holds when the background task runs the query.
                expressions.Add(x => x.Id == ProductId);
            }
            if (!ProductGroupId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductGroupId == ProductGroupId);
            }
            if (!ProductCategoryId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductCategoryId == ProductCategoryId);
            }
            // ProductStatusId is tested by hand for a value other than null and 0 instead of
            // through IsNullOrZero.
            if (ProductStatusId.HasValue && ProductStatusId != 0)
            {
                expressions.Add(x => x.StatusId == ProductStatusId);
            }
            if (!FiltersComboBoxItemId.IsNullOrZero())
            {
                // The UnderStockHandled filter is the only one translated into SQL; the other
                // filter choices are applied after loading, because they rely on stock values
                // computed per ProductModel.
                if (FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderStockHandled"))
                {
                    // Keeps products with a positive MinimumStock or AlarmStock; when a deposit is
                    // chosen it also requires a non-deleted alarm stock row for that deposit,
                    // otherwise the deposit part is simply true.
                    expressions.Add(x => (x.MinimumStock.HasValue && x.MinimumStock > 0 || x.AlarmStock.HasValue && x.AlarmStock > 0) && (DepositId != null ? x.ProductDepositAlarmStocks.Any(y => !y.IsDeleted && y.DepositId == DepositId.Value) : true));
                }
            }

            // Filled entirely on the background task and handed to the UI only after filtering is
            // finished.
            var productModels = new ObservableCollection<ProductModel>();
            // Any exception thrown inside this body skips the success path and reaches the
            // OnlyOnFaulted continuation below.
            Task.Run(() =>
            {
                // A fresh context per run, disposed before the in-memory filters run, so those
                // filters must not need lazy loading.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var includes = new List<string>
                    {
                        "ProductDepositAlarmStocks",
                        "ProductGroup"
                    };
                    // ProductDepositAlarmStocks and ProductGroup are eager-loaded; requirement
                    // creation later reads Entity.ProductGroup.DecimalsNumber.
                    var products = dbContext.Products.AsQueryable();
                    foreach (var includedEntity in includes)
                    {
                        products = products.Include(includedEntity);
                    }

                    foreach (var expression in expressions)
                    {
                        products = products.Where(expression);
                    }
                    // Sorting by Code, then Description1, gives the list a stable order between
                    // runs.
                    products = products.OrderBy(x => x.Code).ThenBy(x => x.Description1);
                    foreach (var product in products)
                    {
                        var productModel = new ProductModel(product);
                        // With a deposit, the model gets the deposit and the purchase-order
                        // cut-off (which may be null); without one, purchase-ordered stock is set
                        // only when a cut-off date exists.
                        if (DepositId.HasValue)
                        {
                            productModel.DepositId = DepositId.Value;
                            productModel.ReportPurchaseOrdersUntilDate = PurchaseOrdersUntilDate;
                        }
                        else
                        {
                            if (PurchaseOrdersUntilDate.HasValue)
                                productModel.SetPurchaseOrderedStock(PurchaseOrdersUntilDate);
                        }
                        // Reserved stock is applied independently of the deposit choice and only
                        // when a cut-off date is given.
                        if (ReservationRowsUntilDate.HasValue)
                        {
                            productModel.SetReservationRowsStock(ReservationRowsUntilDate);
                        }
                        productModels.Add(productModel);
                    }
                }

                // The filter id is compared again against configured combo item ids; an id
                // matching none of them leaves every loaded row in place.
                if (!FiltersComboBoxItemId.IsNullOrZero())
                {
                    if (FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderStockHandled"))
                    {
                        //Done in query
                    }
                    else
                    {
                        if (FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderAlarmStock"))
                        {
                            // Iterating a ToList snapshot lets rows be removed from the collection
                            // without breaking the enumeration.
                            foreach (var productModel in productModels.ToList())
                            {
                                if (!productModel.ParsedIsUnderAlarmStock)
                                    productModels.Remove(productModel);
                            }
                        }
                        else if (FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderMinimumStock"))
                        {
                            foreach (var productModel in productModels.ToList())
                            {
                                if (!productModel.ParsedIsUnderMinimumStock)
                                    productModels.Remove(productModel);
                            }
                        }
                        else if (FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:Unavailable"))
                        {
                            // Unavailable keeps only rows with negative available stock: a row at
                            // -2 stays, a row at 0 is removed.
                            foreach (var productModel in productModels.ToList())
                            {
                                if (productModel.ParsedAvailableStock >= 0)
                                    productModels.Remove(productModel);
                            }
                        }
                    }
                }

                // ProductModels is set before DynamicList is rebuilt, so whenever DynamicList is
                // non-null ProductModels is non-null too.
                ProductModels = productModels;

                StopReport();

                // Invoke blocks the task until the UI thread has built the list control, which
                // must be created on that thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DynamicList = new AlarmStocksReportDynamicList
                    {
                        DataContext = productModels
                    };
                    // ProductModels changed, so the export button re-evaluates CanExportExcel.
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                }
                ));
            }).ContinueWith(t =>
            {
                StopReport();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                    MainWindow.Snackbar.MessageQueue.Enqueue(t.Exception?.GetBaseException().Message);
                }
                ));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion


        #region Commands

        /// <summary>
        /// Export is allowed only after a report that produced at least one row.
        /// </summary>
        public override bool CanExportExcel()
        {
            return ProductModels != null && ProductModels.Count > 0;
        }

        /// <summary>
        /// Opens the export dialog modally over this window with the current report rows.
        /// </summary>
        public override async void ExportExcel()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var window = new DynaExportWindow(new AlarmStocksProductsReportExportViewModel(ProductModels));
                WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// DynamicList is checked first so ProductModels is never read while still null.
        /// </summary>
        public bool CanCreateRequirements()
        {
            return DynamicList != null && ProductModels.Any(x => x.NeedsRequirement);
        }

        /// <summary>
        /// Creates a requirement for each product that needs it
        /// </summary>
        public void CreateRequirements()
        {
            // One context serves every row and SaveChanges runs once at the end, so a failure
            // stores no requirement and leaves every flag set.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var productModel in ProductModels.Where(x => x.NeedsRequirement))
                {
                    var requirement = new Requirement()
                    {
                        ProductionOrderRowId = null,
                        ProductId = productModel.Entity.Id,
                        DeliveryDate = DateTime.Today.AddDays(decimal.ToDouble(productModel.Entity.SupplingDays ?? 0)),
                        StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"),
                        RequestedQuantity = productModel.RequirementQuantity ?? 0,
                    };

                    requirement.MainQuantity = requirement.RequestedQuantity;
                    requirement.MainMeasureUnitId = productModel.Entity.MainMeasureUnitId;
                    requirement.AlternativeMeasureUnitId = productModel.Entity.AlternativeMeasureUnitId;
                    // With equal units the invoice unit is the main unit (0 when that is null);
                    // otherwise it is the alternative unit.
                    if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.InvoiceMeasureUnitId = requirement.MainMeasureUnitId.GetValueOrDefault();
                    }
                    else
                    {
                        requirement.InvoiceMeasureUnitId = requirement.AlternativeMeasureUnitId;
                    }

                    if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.AlternativeQuantity = requirement.MainQuantity;
                    }
                    else
                    {
                        // Conversion uses the product's dimensions and grammage, with nulls read
                        // as 0; if TryConvert fails, AlternativeQuantity keeps its default.
                        if (MeasureUnitsHelpers.TryConvert(productModel.Entity.Id,
                                                           productModel.Entity.MainMeasureUnitId,
                                                           productModel.Entity.AlternativeMeasureUnitId,
                                                           productModel.Entity.Dimension1 ?? 0,
                                                           productModel.Entity.Dimension2 ?? 0,
                                                           productModel.Entity.Grammage ?? 0,
                                                           requirement.MainQuantity,
                                                           out decimal convertedAlternativeQuantity
                                                           ))
                        {
                            // Rounded to the product group's decimal count; 12.3456 with two
                            // decimals becomes 12.35.
                            requirement.AlternativeQuantity = Math.Round(convertedAlternativeQuantity, productModel.Entity.ProductGroup.DecimalsNumber);
                        }
                    }

                    // The invoice quantity follows whichever unit was chosen as the invoice unit;
                    // if it matches neither, InvoiceQuantity is left unset.
                    if (requirement.InvoiceMeasureUnitId == requirement.MainMeasureUnitId)
                    {
                        requirement.InvoiceQuantity = requirement.MainQuantity;
                    }
                    else if (requirement.InvoiceMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.InvoiceQuantity = requirement.AlternativeQuantity;
                    }

                    requirement.ApplicantUserId = SessionHandler.CurrentSession.UserId;
                    requirement.GrantingUserId = null;
                    // The supplier is the first non-deleted supplier reference, reloaded through
                    // this context; it is null when no reference exists, and First throws if the
                    // product row is gone.
                    requirement.SupplierId = dbContext.Products.Include("ProductSupplierReferences").First(x => x.Id == productModel.Entity.Id).ProductSupplierReferences.FirstOrDefault(x => !x.IsDeleted)?.SupplierId;

                    // Among catalog rows for this product and supplier whose quantity exceeds
                    // ReOrderQuantity, the price comes from the row with the smallest quantity:
                    // with reorder 20 and rows at 10, 50 and 100, the row at 50 is used. Without
                    // such rows ValuePerUnit is left unset.
                    if (dbContext.PurchaseCatalogRows.Any(x => x.PurchaseCatalog.ProductId == productModel.Entity.Id && x.PurchaseCatalog.SupplierId == requirement.SupplierId && x.Quantity > productModel.Entity.ReOrderQuantity))
                    {
                        requirement.ValuePerUnit = dbContext.PurchaseCatalogRows.Where(x => x.PurchaseCatalog.ProductId == productModel.Entity.Id && x.PurchaseCatalog.SupplierId == requirement.SupplierId && x.Quantity > productModel.Entity.ReOrderQuantity).First(x => x.Quantity == dbContext.PurchaseCatalogRows.Where(xx => xx.PurchaseCatalog.ProductId == productModel.Entity.Id && xx.PurchaseCatalog.SupplierId == requirement.SupplierId && xx.Quantity > productModel.Entity.ReOrderQuantity).Select(xxx => xxx.Quantity).Min()).ValuePerUnit;
                    }
                    requirement.Discount1 = 0;
                    requirement.Discount2 = 0;
                    // External is the default; only finished goods can become internal below.
                    requirement.Type = RequirementTypeEnum.EXTERNAL;

                    var productTypeId = dbContext.ProductGroups.Where(x => x.Id == productModel.Entity.ProductGroupId).Select(x => x.Material.ProductTypeId).FirstOrDefault();
                    if (productTypeId == ProductGroupProductTypes.FinishedGood)
                    {
                        var marketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                        var machineIds = dbContext.Machines.Where(x => x.MachineGroupId == marketed && !x.IsDeleted).Select(x => x.Id).ToList();
                        var boms = dbContext.Boms.Where(x => x.ProductId == productModel.Entity.Id);
                        // A finished good counts as marketed only when its BOMs hold exactly one
                        // non-deleted routed component whose routing machine belongs to the
                        // Marketed machine group; two routed components, for example, make the
                        // requirement internal.
                        var isMarketed = boms.SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted)).Count() == 1
                                         && machineIds.Contains(boms.SelectMany(x => x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted)).Select(x => x.BomRouting.MachineId).First());
                        if (!isMarketed)
                        {
                            requirement.Type = RequirementTypeEnum.INTERNAL;
                        }
                    }

                    dbContext.Requirements.Add(requirement);
                }

                dbContext.SaveChanges();
            }

            // Flags are cleared only after a successful save, which also disables the command
            // until rows are flagged again.
            foreach (ProductModel productModel in ProductModels.Where(x => x.NeedsRequirement))
            {
                productModel.RequirementsQuantity = null;
                productModel.NeedsRequirement = false;
            }

            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("ComboBoxes.AlarmStocksReportFilter.RequirementsCreated.Box"));
        }

        /// <summary>
        /// Each validation tick re-queries CanCreateRequirements so the button follows changes to
        /// NeedsRequirement, then runs the base tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateRequirementsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion
    }
}
