/*
 * Builds a paper-prevision report from the user's filters and lets the user export it or turn
 * flagged rows into purchase requirements. CreateReport loads matching non-deleted products, with
 * their paper-type ranges, group and deposit, through one database context. A background task then
 * either gives each product the report parameters, or groups the products into synthetic rows per
 * paper type and height. The results go to ProductModels and to a dynamic list that is created on
 * the UI dispatcher. ExportExcel and CreateRequirements read ProductModels afterwards. Changing
 * the product, group or either consumption date re-evaluates whether the create command can run.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductsReports.DynamicList;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

#endregion

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over Product entities wrapped in ProductModel. StartReport, StopReport,
    /// DynamicList, Window and ExportExcelCommand are inherited and used below.
    /// </summary>
    public class PaperPrevisionsProductsReportViewModel : BaseReportViewModel<ProductModel,Product>
    {
        #region Fields
        
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Combo dictionaries are filled from the database on first read and cached for the life of
        /// the view model, so later database changes don't appear until a new instance is made.
        /// </summary>
        private Dictionary<int, string> _paperTypesComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _paperPrevisionsElaborationComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// A null or zero filter id means that field is not filtered on when the report is built.
        /// </summary>
        private int? _productId;
        private int? _productGroupId;
        private int? _supplierId;
        private DateTime? _purchaseOrdersFromDate;
        private DateTime? _purchaseOrdersUntilDate;
        private DateTime? _consumptionsFromDate;
        private DateTime? _consumptionsUntilDate;
        /// <summary>
        /// Consumption, prevision and margin values are copied into each row on report creation,
        /// with null taken as 0.
        /// </summary>
        private decimal? _consumptionDays;
        private decimal? _previsionDays;
        private decimal? _previsionMarginPercentage;
        /// <summary>
        /// The setter never stores zero or null; see the Divisor property.
        /// </summary>
        private decimal? _divisor;
        private int? _elaborationComboBoxId;
        private DelegateCommand _createReportCommand;
        private ObservableCollection<ProductModel> _productModels;
        
        #endregion
        
        #region Properties

        /// <summary>
        /// Created on first access and bound to the hosting Window.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel => _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window));
        
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Only non-deleted paper types are listed, with the key as the id and the
                        // code as the shown text.
                        _paperTypesComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _paperTypesComboItems;
            }
        }
        
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }
        
        public Dictionary<int, string> PaperPrevisionsElaborationComboItems
        {
            get
            {
                if (_paperPrevisionsElaborationComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only the items whose owning ComboBox has this description, and
                        // shows each one as a localized resource string. IsElaboratingByProduct
                        // and PaperTypeFilterVisibility compare the chosen id against a configured
                        // item id.
                        _paperPrevisionsElaborationComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaperPrevisionsElaborations",new List<string> { "ComboBox"}).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _paperPrevisionsElaborationComboItems;
            }
        }
        
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Connects the group/category selector to ProductGroupId and ProductId through
                    // setter and getter delegates. The getters pass null on as 0, so the selector
                    // sees 0 when nothing is chosen.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { ProductGroupId = value; },
                        () => ProductGroupId ?? default,
                        null,
                        null,
                        value => { ProductId = value; },
                        () => ProductId ?? default,
                        false,
                        true,
                        true,
                        true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }
        
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                // Re-evaluates the create command at once, so the button state follows the new
                // selection.
                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged();
            }
        }
        
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged();
            }
        }
        
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                // The can-execute state is not re-evaluated here, because CanCreateReport in this
                // class doesn't read SupplierId.
                NotifyPropertyChanged();
            }
        }
        
        public DateTime? PurchaseOrdersFromDate
        {
            get
            {
                return _purchaseOrdersFromDate;
            }
            set
            {
                _purchaseOrdersFromDate = value;
                NotifyPropertyChanged();
            }
        }
        
        public DateTime? PurchaseOrdersUntilDate
        {
            get
            {
                return _purchaseOrdersUntilDate;
            }
            set
            {
                _purchaseOrdersUntilDate = value;
                NotifyPropertyChanged();
            }
        }
        
        public DateTime? ConsumptionsFromDate
        {
            get
            {
                return _consumptionsFromDate;
            }
            set
            {
                _consumptionsFromDate = value;
                
                // ConsumptionDays is recomputed only when both ends are set. Clearing either date
                // leaves the last computed value in place.
                if (_consumptionsFromDate.HasValue)
                {
                    if (ConsumptionsUntilDate.HasValue)
                    {
                        ConsumptionDays = Utility.GetBusinessDays(_consumptionsFromDate.Value,ConsumptionsUntilDate.Value);
                    }
                }

                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged();
            }
        }
        
        public DateTime? ConsumptionsUntilDate
        {
            get
            {
                return _consumptionsUntilDate;
            }
            set
            {
                _consumptionsUntilDate = value;

                if (ConsumptionsFromDate.HasValue && _consumptionsUntilDate.HasValue)
                {
                    // Mirrors the check in ConsumptionsFromDate, so the day count is refreshed
                    // whichever date is set second.
                    ConsumptionDays = Utility.GetBusinessDays(_consumptionsFromDate.Value,ConsumptionsUntilDate.Value);
                }
                
                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>
        /// Can also be edited directly, but the next change of either consumption date overwrites
        /// it with the business-day count.
        /// </summary>
        public decimal? ConsumptionDays
        {
            get
            {
                return _consumptionDays;
            }
            set
            {
                _consumptionDays = value;
                NotifyPropertyChanged();
            }
        }
        
        public decimal? PrevisionDays
        {
            get
            {
                return _previsionDays;
            }
            set
            {
                _previsionDays = value;
                NotifyPropertyChanged();
            }
        }
        
        public decimal? PrevisionMarginPercentage
        {
            get
            {
                return _previsionMarginPercentage;
            }
            set
            {
                _previsionMarginPercentage = value;
                NotifyPropertyChanged();
            }
        }

        public decimal? Divisor
        {
            get => _divisor;
            set
            {
                // Null or zero is stored as 1, so a divisor of 0 entered by the user becomes 1 and
                // a value of 2.5 stays 2.5. The field is null only until the setter first runs.
                _divisor = !value.IsNullOrZero() ? value : 1;
                NotifyPropertyChanged();
            }
        }
        
        public int? ElaborationComboBoxId
        {
            get => _elaborationComboBoxId;
            set
            {
                _elaborationComboBoxId = value;
                NotifyPropertyChanged();
                // PaperTypeFilterVisibility is computed from this id, so the binding is told to
                // refresh it as well.
                NotifyPropertyChanged(nameof(PaperTypeFilterVisibility));
            }
        }

        public bool IsElaboratingByProduct
        {
            get
            {
                // No elaboration chosen (null or 0) counts as elaborating by product. Otherwise
                // the chosen id must equal the configured product item id.
                if (!ElaborationComboBoxId.IsNullOrZero())
                {
                    return ElaborationComboBoxId ==
                           AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaperPrevisionsElaborations:Product");
                }

                return true;
            }
        }
        
        /// <summary>
        /// Each label is built from the day bounds passed in: 0–6, 7–13, 14–20, 21–27, and 28 with
        /// a null, open upper bound.
        /// </summary>
        public string PurchaseOrdersIn7DaysLabel => ProductModel.GetDateSpanLabel(0,6);
        public string PurchaseOrdersIn14DaysLabel => ProductModel.GetDateSpanLabel(7,13);
        public string PurchaseOrdersIn21DaysLabel => ProductModel.GetDateSpanLabel(14,20);
        public string PurchaseOrdersIn28DaysLabel => ProductModel.GetDateSpanLabel(21,27);
        public string PurchaseOrdersOver28DaysLabel => ProductModel.GetDateSpanLabel(28,null);

        /// <summary>
        /// Used only in grouped mode, where a value above 0 restricts the report to that paper type
        /// and 0 keeps all types.
        /// </summary>
        public int PaperTypeId { get; set; }

        /// <summary>
        /// A null id compares unequal to the configured product id, so the paper-type filter is
        /// visible until an elaboration is chosen.
        /// </summary>
        public Visibility PaperTypeFilterVisibility => ElaborationComboBoxId !=
                                                       AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaperPrevisionsElaborations:Product")
            ? Visibility.Visible
            : Visibility.Collapsed;
        
        /// <summary>
        /// Created lazily. It runs CreateReport, and its can-execute state comes from
        /// CanCreateReport.
        /// </summary>
        public DelegateCommand CreateReportCommand => _createReportCommand ?? (_createReportCommand = new DelegateCommand(a => CreateReport(), a => CanCreateReport()));
        
        public ObservableCollection<ProductModel> ProductModels
        {
            get => _productModels;
            set
            {
                _productModels = value;
                NotifyPropertyChanged();
            }
        }
        
        #endregion

        #region Methods
        
        public override bool CanCreateReport()
        {
            // Both consumption dates are needed on top of the base conditions, because every row
            // copies them.
            return base.CanCreateReport() && ConsumptionsFromDate != null && ConsumptionsUntilDate != null;
        }

        public override void CreateReport()
        {
            // Clears the shown list first, so old results are not displayed while the new report
            // loads.
            DynamicList = null;
            
            Mouse.OverrideCursor = Cursors.Wait;
            
            // StartReport is matched by StopReport on both the success path and the fault
            // continuation.
            StartReport();

            // The filters are collected as expressions and applied as successive Where calls,
            // which combine as AND. Non-deleted is always required.
            List<Expression<Func<Product, bool>>> expressions = new List<Expression<Func<Product, bool>>>
            {
                x => !x.IsDeleted
            };
            
            // Zero counts as no filter, the same as null.
            if (ProductGroupId != null && !ProductGroupId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductGroupId == ProductGroupId);
            }
            
            if (ProductId != null && !ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.Id == ProductId);
            }
            
            if (SupplierId != null && !SupplierId.IsNullOrZero())
            {
                // Keeps products that have at least one non-deleted supplier reference for the
                // chosen supplier.
                expressions.Add(x => x.ProductSupplierReferences.Any(y => !y.IsDeleted && y.SupplierId == SupplierId));
            }
            
            ObservableCollection<ProductModel> productModels = new ObservableCollection<ProductModel>();
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The includes are loaded eagerly, so the paper-type ranges, their paper types and
                // products, the group and the deposit can still be read after this context is
                // disposed. The background task depends on them.
                List<string> includes = new List<string>()
                {
                    nameof(Product.PaperTypeProductRanges),
                    $"{nameof(Product.PaperTypeProductRanges)}.{nameof(Database.PaperTypeProductRange.PaperType)}",
                    $"{nameof(Product.PaperTypeProductRanges)}.{nameof(Database.PaperTypeProductRange.Product)}",
                    nameof(Product.ProductGroup),
                    nameof(Product.DepositLocation),
                    $"{nameof(Product.DepositLocation)}.{nameof(Database.DepositLocation.Deposit)}"
                };

                IQueryable<Product> query = db.Products;
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }

                foreach (Expression<Func<Product,bool>> expression in expressions)
                {
                    query = query.Where(expression);
                }
                
                // The query runs here, on the calling thread, and each entity is wrapped in a
                // ProductModel.
                foreach (Product product in query)
                {
                    ProductModel productModel = new ProductModel(product);
                    productModels.Add(productModel);
                }
            }
            
            // The result list is filled on the background task and is handed to ProductModels only
            // once it is complete.
            ObservableCollection<ProductModel> newProductModels = new ObservableCollection<ProductModel>();
            
            // Both elaboration modes run off the UI thread and read the view model's filter
            // properties from that thread.
            Task.Run(() =>
            {
                // In product mode (no elaboration, or the configured product id), the loaded
                // products are ordered by Code and each one gets the report parameters. Null
                // numeric parameters become 0.
                if (ElaborationComboBoxId.IsNullOrZero() || ElaborationComboBoxId ==
                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaperPrevisionsElaborations:Product"))
                {
                    foreach (ProductModel productModel in productModels.OrderBy(x => x.Entity.Code))
                    {
                        productModel.ConsumptionsFromDate = ConsumptionsFromDate;
                        productModel.ConsumptionsUntilDate = ConsumptionsUntilDate;
                        productModel.PurchaseOrdersFromDate = PurchaseOrdersFromDate;
                        productModel.PurchaseOrdersUntilDate = PurchaseOrdersUntilDate;
                        productModel.ConsumptionDays = ConsumptionDays ?? 0;
                        productModel.PrevisionDays = PrevisionDays ?? 0;
                        productModel.PrevisionMarginPercentage = PrevisionMarginPercentage ?? 0;
                        // The divisor falls back to 1 for null or zero, so the row never receives
                        // 0.
                        productModel.Divisor = Divisor.IsNullOrZero() ? 1 : Divisor ?? 1;
                        
                        // Ordered stock is calculated only when an end date for purchase orders is
                        // set.
                        if (PurchaseOrdersUntilDate != null)
                        {
                            productModel.SetPurchaseOrderedStock(PurchaseOrdersUntilDate);
                        }

                        newProductModels.Add(productModel);
                    }
                }
                else
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;

                        // For each loaded product with a non-deleted paper-type range, takes the
                        // paper type of its first such range. Distinct removes repeats, since one
                        // context returns one instance per entity. The list is then narrowed to
                        // PaperTypeId when that is above 0.
                        List<PaperType> papers = productModels.Where(x => x.Entity.PaperTypeProductRanges.Any(a => !a.IsDeleted)).Select(x => x.Entity.PaperTypeProductRanges.First(a => !a.IsDeleted).PaperType).Distinct().Where(x => PaperTypeId > 0 ? x.Id == PaperTypeId : true).ToList();

                        foreach (PaperType paper in papers)
                        {
                            // Each distinct Dimension1 among the type's non-deleted range products
                            // becomes a height. For example, ranges whose products have heights
                            // 70, 70 and 100 give two rows, for 70 and 100.
                            foreach (int heigth in paper.PaperTypeProductRanges.Where(x => !x.IsDeleted).Select(xx => xx.Product.Dimension1).Distinct())
                            {
                                // The synthetic row wraps an empty new Product and carries the
                                // same parameters as a row in product mode, plus the height and
                                // paper type that identify it.
                                ProductModel dp = new ProductModel(new Product())
                                {
                                    Heigth = heigth,
                                    PaperType = paper,
                                    ConsumptionsFromDate = ConsumptionsFromDate,
                                    ConsumptionsUntilDate = ConsumptionsUntilDate,
                                    PurchaseOrdersFromDate = PurchaseOrdersFromDate,
                                    PurchaseOrdersUntilDate = PurchaseOrdersUntilDate,
                                    ConsumptionDays = ConsumptionDays ?? 0,
                                    PrevisionDays = PrevisionDays ?? 0,
                                    PrevisionMarginPercentage = PrevisionMarginPercentage ?? 0,
                                    Divisor = Divisor.IsNullOrZero() ? 1 : Divisor ?? 1
                                };
                                
                                if (PurchaseOrdersUntilDate != null)
                                {
                                    dp.SetPurchaseOrderedStock(PurchaseOrdersUntilDate);
                                }
                                
                                // Collects the products of this paper type whose Dimension1 equals
                                // the current height.
                                List<Product> productsPerPaperType = paper.PaperTypeProductRanges.Where(x => !x.IsDeleted && x.Product.Dimension1 == heigth).Select(xx => xx.Product).ToList();
                                dp.PaperTypeProductModels = new List<ProductModel>();
                                // Only product models loaded by the filtered query become
                                // children, so products excluded by the group, product or supplier
                                // filters are left out.
                                dp.PaperTypeProductModels.AddRange(productModels.Where(xx => productsPerPaperType.Select(x => x.Id).Contains(xx.Entity.Id)));
                                newProductModels.Add(dp);
                            }
                        }
                    }
                }

                // Assigned from the background thread, so the property-changed notification is
                // raised there too.
                ProductModels = newProductModels;
                
                StopReport();
                
                // The list is a WPF control, so it must be created on the UI thread. The export
                // command is re-evaluated because ProductModels now holds the results.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    DynamicList = new PaperPrevisionsProductsReportDynamicList { DataContext = newProductModels };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                }));
            }).ContinueWith(t =>
            {
                // Runs only when the task faults. It ends the report, restores the cursor and
                // shows the innermost exception message on the UI thread.
                StopReport();

                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(t.Exception?.GetBaseException().Message);
                }));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public override bool CanExportExcel()
        {
            // Export is allowed only after a report has produced at least one row.
            return ProductModels != null && ProductModels.Count > 0;
        }

        public override async void ExportExcel()
        {
            DynaExportWindow window;
            // The export view model is chosen with the same mode test as the report, so
            // per-product and grouped rows are exported differently.
            if (IsElaboratingByProduct)
            {
                window = new DynaExportWindow(new PaperPrevisionsByProductsReportExportViewModel(ProductModels));
            }
            else
            {
                window = new DynaExportWindow(new PaperPrevisionsProductsReportExportViewModel(ProductModels));
            }
            
            // Opened as a dialog owned by this view model's Window.
            WindowsManager.OpenWindowDialog(window,Window,"EXPORT EXCEL");
        }

        /// <summary>
        /// Requires a finished report with a shown list, and at least one row flagged as needing a
        /// requirement.
        /// </summary>
        public bool CanCreateRequirements()
        {
            if (ProductModels != null)
            {
                if (DynamicList != null)
                {
                    return ProductModels.Any(x => x.NeedsRequirement);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Adds one Requirement per flagged row through one context and saves them all with a
        /// single SaveChanges. The flags are then cleared.
        /// </summary>
        public void CreateRequirements()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (ProductModel productModel in ProductModels.Where(x => x.NeedsRequirement))
                {
                    // The delivery date is today plus the product's supplying days, with null as
                    // 0; 5 days gives today + 5. The requested quantity falls back to 0 when
                    // RequirementQuantity is null.
                    Requirement requirement = new Requirement
                    {
                        ProductionOrderRowId = null,
                        ProductId = productModel.Entity.Id,
                        DeliveryDate = DateTime.Today.AddDays(decimal.ToDouble(productModel.Entity.SupplingDays ?? 0)),
                        StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"),
                        RequestedQuantity = productModel.RequirementQuantity ?? 0
                    };

                    // The main quantity equals the requested quantity; the alternative and invoice
                    // quantities are derived from it below.
                    requirement.MainQuantity = requirement.RequestedQuantity;
                    requirement.MainMeasureUnitId = productModel.Entity.MainMeasureUnitId;
                    requirement.AlternativeMeasureUnitId = productModel.Entity.AlternativeMeasureUnitId;
                    // The invoice unit is the main unit when both units match, and otherwise the
                    // alternative unit.
                    if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.InvoiceMeasureUnitId = requirement.MainMeasureUnitId.GetValueOrDefault();
                    }
                    else
                    {
                        requirement.InvoiceMeasureUnitId = requirement.AlternativeMeasureUnitId;
                    }

                    // With matching units the quantity is copied. Otherwise it is converted using
                    // the product's dimensions and grammage, with nulls as 0. If the conversion
                    // fails, AlternativeQuantity keeps its default.
                    if (requirement.MainMeasureUnitId == requirement.AlternativeMeasureUnitId)
                    {
                        requirement.AlternativeQuantity = requirement.MainQuantity;
                    }
                    else
                    {
                        if (MeasureUnitsHelpers.TryConvert(
                                productModel.Entity.Id,
                                productModel.Entity.MainMeasureUnitId,
                                productModel.Entity.AlternativeMeasureUnitId,
                                productModel.Entity.Dimension1 ?? 0,
                                productModel.Entity.Dimension2 ?? 0,
                                productModel.Entity.Grammage ?? 0,
                                requirement.MainQuantity,
                                out decimal convertedValue))
                        {
                            // Rounded to the product group's decimal count, so 12.3456 with 2
                            // decimals becomes 12.35.
                            requirement.AlternativeQuantity = Math.Round(convertedValue,productModel.Entity.ProductGroup.DecimalsNumber);
                        }
                    }

                    // The invoice quantity follows whichever unit was picked as the invoice unit
                    // above.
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
                    // The supplier comes from the product's first non-deleted supplier reference,
                    // read fresh from the database. It is null when there is none.
                    requirement.SupplierId = dbContext.Products.Include(nameof(Product.ProductSupplierReferences)).FirstOrDefault(x => x.Id == productModel.Entity.Id).ProductSupplierReferences.Where(x => !x.IsDeleted).FirstOrDefault()?.SupplierId;
                    
                    // The unit price is taken from the catalog row with the smallest quantity
                    // above ReOrderQuantity for this product and supplier. For example, rows at
                    // 100, 500 and 1000 with a reorder quantity of 200 use the 500 row. When no
                    // row qualifies, ValuePerUnit stays unset.
                    if (dbContext.PurchaseCatalogRows.Any(x => x.PurchaseCatalog.ProductId == productModel.Entity.Id && x.PurchaseCatalog.SupplierId == requirement.SupplierId && x.Quantity > productModel.Entity.ReOrderQuantity))
                    {
                        requirement.ValuePerUnit = dbContext.PurchaseCatalogRows.Where(x => x.PurchaseCatalog.ProductId == productModel.Entity.Id && x.PurchaseCatalog.SupplierId == requirement.SupplierId && x.Quantity > productModel.Entity.ReOrderQuantity).First(x => x.Quantity == dbContext.PurchaseCatalogRows.Where(xx => xx.PurchaseCatalog.ProductId == productModel.Entity.Id && xx.PurchaseCatalog.SupplierId == requirement.SupplierId && xx.Quantity > productModel.Entity.ReOrderQuantity).Select(xxx => xxx.Quantity).Min()).ValuePerUnit;
                    }
                    
                    // New requirements start with no discounts.
                    requirement.Discount1 = 0;
                    requirement.Discount2 = 0;
                    
                    dbContext.Requirements.Add(requirement);
                }

                // All requirements are inserted in one save, after the loop has added every one to
                // the context.
                dbContext.SaveChanges();
            }

            // Clears the quantity and flag, so the same rows are not requested again and
            // CanCreateRequirements turns false until rows are flagged again.
            foreach (ProductModel m in ProductModels.Where(x => x.NeedsRequirement))
            {
                m.RequirementsQuantity = null;
                m.NeedsRequirement = false;
            }

            // Confirms creation with a localized snackbar message.
            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("ComboBoxes.AlarmStocksReportFilter.RequirementsCreated.Box"));
        }
        
        #endregion
    }
}
