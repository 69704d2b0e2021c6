/*
 * Machine readings report. Combo lookups, the exporter list and the category list are each loaded
 * once on first read and then cached. The filter properties feed CreateReport, which turns them
 * into Where conditions and reads matching readings on the calling thread. A background task then
 * groups those readings by product into MachineReadingPerProduct, and the result is handed back to
 * the dispatcher as a new DynamicList, with the export commands refreshed. The Excel export opens
 * a dialog over the flat reading list. The Crystal export opens a viewer for the date range and is
 * enabled only while its template file exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ERP.Core.Components;
using ERP.Core.DynaReports.MachineReadingsReport;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachineReadingReports.DynamicLists;
using ERP.Core.ViewModels.MachineReadings;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.Logs;
using ERP.Domain.Utilities.MathExtensions;
using Microsoft.Web.WebView2.Wpf;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class MachineReadingsReportViewModel : BaseReportViewModel<MachineReadingModel, MachineReading>
	{
		private ProductsSearchListViewModel _productsSearchListViewModel;
		private Dictionary<int, string> _productGroupComboItems;
		private Dictionary<int, string> _productCategoryComboItems;
		private Dictionary<int, string> _depositTypeComboItems;
		private Dictionary<int, string> _depositComboItems;
		private IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;
		private ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;
		private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
		private ObservableCollection<ProductCategoryModel> _productCategoryModels;
		private bool _selectAll;
		private bool _isMultipleProductCategorySelected;
		private int? _productCategoryId;
		private int? _productGroupId;
		private int? _productId;
		private int? _depositId;
		private DateTime? _startDate;
		private DateTime? _endDate;
		private DelegateCommand _createReportCommand;

		/// <summary>
		/// Filled by CreateReport with one entry per product; it is bound to the dynamic list and
		/// checked by CanExportExcel.
		/// </summary>
		private List<MachineReadingPerProduct> _machineReadingPerProduct;
		private List<MachineReadingModel> _machineReadingModels;

        #region PROPERTIES
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
	        get
	        {
		        // Created on first access with the current Window, so Window should be set before
		        // anything reads this property or the ProductCategoryId and ProductGroupId
		        // setters.
		        if (_productsSearchListViewModel == null)
		        {
			        _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
		        }

		        return _productsSearchListViewModel;
	        }
	        set
	        {
		        _productsSearchListViewModel = value;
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
						// Keyed by Id with "Code - Description" labels, in code order; deleted
						// groups and groups excluded from inventory are left out. Later database
						// changes are not seen while the cached dictionary is kept.
						_productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted&&!x.ExcludeFromInventory, null).OrderBy(x => x.Code)
							.Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _productGroupComboItems;
			}

		}

        public Dictionary<int, string> ProductCategoryComboItems
        {
	        get
	        {
		        if (_productCategoryComboItems == null)
		        {
			        using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
			        {
				        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted && !x.ExcludeFromInventory, null).OrderBy(x => x.Code)
					        .Select(x => new KeyValuePair<int, string>(x.Id, x.Description))
					        .ToDictionary(x => x.Key, x => x.Value);
			        }
		        }
		        return _productCategoryComboItems;
	        }
        }

        public Dictionary<int, string> DepositTypeComboItems
		{
			get
			{
				if (_depositTypeComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Only items whose parent ComboBox is described as "DepositTypes" are
						// used; the ComboBox navigation is included for that filter, and each
						// label is resolved from its resource key.
						_depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted&&x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" })
							.Select(x => new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _depositTypeComboItems;
			}

		}

		public Dictionary<int, string> DepositComboItems
		{
			get
			{
				if (_depositComboItems == null)
				{
					using (DepositModel depositModel = new DepositModel())
					{
						// Unlike the other lookups, deposits are not ordered, and only deleted
						// ones are filtered out.
						_depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Description))
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _depositComboItems;
			}
			set
			{
				_depositComboItems = value;
				NotifyPropertyChanged(nameof(DepositComboItems));
			}
		}

		public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
		{
			get
			{
				if (_selectedFormatExporter == null)
				{
					// Falls back to the first available exporter, which is the XLS one because it
					// is added first below.
					_selectedFormatExporter = AvailableFormatExporters.First();
				}

				return _selectedFormatExporter;
			}
            set
            {
	            _selectedFormatExporter = value;
	            NotifyPropertyChanged(nameof(SelectedFormatExporter));
            }
        }

		public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
		{
			get
			{
				if (_availableFormatExporters == null)
				{
					_availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>();
					_availableFormatExporters.Add(new XlsExporter<ProductTransactionRow>());
					_availableFormatExporters.Add(new PdfExporter<ProductTransactionRow>());
				}

				return _availableFormatExporters;
			}
			
		}

		public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
	        get
	        {
		        if (_productGroupsProductCategoriesViewModel == null)
		        {
			        // The selector gets getter and setter callbacks for group, category and
			        // product, with unset values reported to it as 0.
			        _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
				        value => { ProductGroupId = value; },
				        () => { return ProductGroupId ?? 0; },
				        value => { ProductCategoryId = value; },
				        () => { return ProductCategoryId ?? 0; },
				        value => { ProductId = value; },
				        () => { return ProductId ?? 0; },
				        false, true, true, true);
		        }
		        return _productGroupsProductCategoriesViewModel;
	        }
        }

		public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
	        get
	        {
		        if (_productCategoryModels == null)
		        {
			        // A separate short-lived context is used; ToList runs the query before Select,
			        // so the ProductCategoryModel wrappers are built in memory rather than inside
			        // the database query.
			        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			        {
				        ObservableCollection<ProductCategoryModel> productCategoryModels =
					        new ObservableCollection<ProductCategoryModel>(
						        dbContext.ProductCategories.Where(x => !x.IsDeleted&&!x.ExcludeFromInventory)
							        .OrderBy(x => x.Code).ToList()
							        .Select(x =>
								        new ProductCategoryModel(x)));
				        _productCategoryModels = productCategoryModels;
			        }
		        }
                return _productCategoryModels;
	        }
	        set
	        {
		        _productCategoryModels = value;
		        NotifyPropertyChanged(nameof(ProductCategoryModels));
	        }
        }

		public bool SelectAll
        {
	        get
	        {
		        return _selectAll;
	        }
	        set
	        {
		        _selectAll = value;
		        if (value)
		        {
			        // Setting SelectAll checks or unchecks every loaded category, but checking
			        // categories one by one never updates SelectAll.
			        ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
		        }
		        else
		        {
			        ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
		        }
		        NotifyPropertyChanged(nameof(SelectAll));
	        }
        }

		public bool IsMultipleProductCategorySelected
        {
	        get
	        {
		        return _isMultipleProductCategorySelected;
	        }
	        set
	        {
				_isMultipleProductCategorySelected = value;
				NotifyPropertyChanged(nameof(IsMultipleProductCategorySelected));
	        }
        }

		public int? ProductCategoryId
		{
			get { return _productCategoryId; }
			set
			{
				_productCategoryId = value;
				// Clearing the shared list also drops any group filter set by ProductGroupId, so
				// the last of the two setters to run decides the product search filter. For
				// example, setting group 3 and then category 7 leaves only the category 7
				// condition.
				ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
				if (value != null)
				{
					ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCategoryId == value);
				}
				NotifyPropertyChanged(nameof(ProductCategoryId));
			}
		}

		public int? ProductGroupId
        {
	        get { return _productGroupId; }
	        set
	        {
		        _productGroupId = value;
		        ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
		        if (value != null)
		        {
			        ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);

		        }
		        NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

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

        public DateTime? StartDate
        {
	        get { return _startDate; }
	        set
	        {
		        // A start later than the current end is stored as null instead of being swapped.
		        // For example, with the end on day 10, setting the start to day 12 clears the
		        // start.
		        _startDate = EndDate == null || (value <= EndDate) ? value : null;
		        NotifyPropertyChanged(nameof(StartDate));
	        }
        }

        public DateTime? EndDate
        {
	        get { return _endDate; }
	        set
	        {
		        // The mirror rule applies here: an end before the current start is stored as null.
		        _endDate = StartDate == null || (value >= StartDate) ? value : null;
		        NotifyPropertyChanged(nameof(EndDate));
	        }
        }

        public bool ShouldFENLELIOSee
        {
	        get { return CustomizedCode.IsFENLELIO(); }
        }

        public bool ShouldELRORIOSee
        {
	        get { return CustomizedCode.IsElrorio(); }
        }

        public DelegateCommand CreateReportCommand
        {
	        get
	        {
		        if (_createReportCommand == null)
		        {
			        // The command's enabled state comes from CanCreateReport and is refreshed by
			        // OnValidationTickElapsed.
			        _createReportCommand = new DelegateCommand(param => CreateReport(),
				        param => CanCreateReport());
		        }

		        return _createReportCommand;
	        }
        }
        #endregion
        public MachineReadingsReportViewModel()
        {

		}

		public List<MachineReadingPerProduct> MachineReadingPerProduct
        {
	        get
	        {
		        if (_machineReadingPerProduct == null)
		        {
			        _machineReadingPerProduct = new List<MachineReadingPerProduct>();

		        }
		        return _machineReadingPerProduct;
	        }
	        set
	        {
		        _machineReadingPerProduct = value;
		        NotifyPropertyChanged(nameof(MachineReadingPerProduct));
	        }
        }

        public List<MachineReadingModel> MachineReadingModels
        {
	        get
	        {
		        if (_machineReadingModels == null)
		        {
			        _machineReadingModels = new List<MachineReadingModel>();

		        }
		        return _machineReadingModels;
	        }
	        set
	        {
		        _machineReadingModels = value;
		        NotifyPropertyChanged(nameof(MachineReadingModels));
	        }
        }
        public override void CreateReport()
		{
			try
			{

				// The old list is removed first so stale results are not shown while the new query
				// runs.
				DynamicList = null;

				Mouse.OverrideCursor = Cursors.Wait;
                StartReport();


                // The conditions are collected as expression trees and later chained with
                // successive Where calls, so they all apply together.
                List<Expression<Func<MachineReading, bool>>> whereExpressions = new List<Expression<Func<MachineReading, bool>>>();

                whereExpressions.Add(x => !x.IsDeleted);
                // Only readings whose product belongs to the group with code "CDM" are ever
                // reported, whatever the other filters are.
                whereExpressions.Add(x=> x.Product.ProductGroup.Code == "CDM");

                if (StartDate != null)
                {
	                // The bounds are truncated to whole days. The end bound is the next midnight
	                // and is exclusive, so an end of 14:30 on some day still includes readings
	                // from 23:59 on that day.
	                DateTime startDate = StartDate.Value.Date;
	                whereExpressions.Add(x => x.Date >= startDate);
                }

                if (EndDate != null)
                {
	                DateTime endDateExclusive = EndDate.Value.Date.AddDays(1);
	                whereExpressions.Add(x => x.Date < endDateExclusive);
                }

                // A product id that is null or zero means no product filter.
                if (!ProductId.IsNullOrZero())
                {
	                whereExpressions.Add(x => x.ProductId == ProductId);
                }

                // In multi-select mode the checked category list is used and ProductCategoryId is
                // ignored; if no category is checked, no category condition is added at all.
                if (IsMultipleProductCategorySelected)
                {
	                List<int> productCategoryIds = ProductCategoryModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();

	                if (productCategoryIds.Count > 0)
	                {
		                whereExpressions.Add(x => productCategoryIds.Contains(x.Product.ProductCategoryId.Value));
	                }
                    
                }
                else 
                {
	                if (!ProductCategoryId.IsNullOrZero())
	                {
		                whereExpressions.Add(x => x.Product.ProductCategoryId == ProductCategoryId);
	                }
                }

                ObservableCollection<MachineReadingModel> machineReadingModels = new ObservableCollection<MachineReadingModel>();

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
	                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
	                // These Include paths load each reading's product, product group and category
	                // in the same query, so they are still readable after the context is disposed.
	                List<string> navigationProperties = new List<string>()
	                {
		                nameof(MachineReading.Product),
						$"{nameof(MachineReading.Product)}.{nameof(Product.ProductGroup)}",
						$"{nameof(MachineReading.Product)}.{nameof(Product.ProductCategory)}",

					};

						

					IQueryable<MachineReading> machineReadingsDb =  dbContext.MachineReadings;

					navigationProperties.ForEach(x =>
					{
						machineReadingsDb = machineReadingsDb.Include(x);
					});

					whereExpressions.ForEach(x =>
					{
						machineReadingsDb = machineReadingsDb.Where(x);
					});

                    // Enumerating the query runs it here, on the calling thread, while the wait
                    // cursor is shown.
                    foreach (MachineReading machineReading in machineReadingsDb)
                    {
	                    MachineReadingModel machineReadingModel = new MachineReadingModel(machineReading);
	                    machineReadingModels.Add(machineReadingModel);
                    }

                }

                // The task is not awaited, so CreateReport returns at once. Errors inside the task
                // are handled by its own catch, and the outer catch covers only the query building
                // and the database read.
                Task.Run(() =>
                {
                  try
                  {
	                // The property setters run on the background thread, so change notifications
	                // for MachineReadingModels are raised from there.
	                MachineReadingModels = machineReadingModels.ToList();

	                this.MachineReadingPerProduct.Clear();

                    // One MachineReadingPerProduct is built for each distinct ProductId. Each one
                    // re-filters the full list for its product and uses this view model's
                    // DbContext, not the query context disposed above.
                    foreach (int productId in MachineReadingModels.GroupBy(x => x.Entity.ProductId).ToList().Select(x => x.Key))
                    {
	                    this.MachineReadingPerProduct.Add(new MachineReadingPerProduct(MachineReadingModels.Where(x=> x.Entity.ProductId == productId).ToList(), this.DbContext));
                    }

                    this.StopReport();

                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
	                    // The DynamicList is a WPF control, so it is created on the dispatcher,
	                    // with the grouped list as its data source.
	                    DynamicList = new MachineReadingsReportDynamicList() { DataContext = this.MachineReadingPerProduct };


	                    ExportExcelCommand.RaiseCanExecuteChanged();
	                    ExportCrystalCommand.RaiseCanExecuteChanged();

	                    // The wait cursor is cleared here on success, or in either catch on
	                    // failure.
	                    Mouse.OverrideCursor = null;

                    });

                  }
                  catch (Exception ex)
                  {
                    this.StopReport();
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;
                        System.Windows.MessageBox.Show(ex.Message);
                    });
                  }
                });




            }
			catch (Exception ex)
			{
				Mouse.OverrideCursor = null;
				StopReport();
				System.Windows.MessageBox.Show(ex.Message);
			}
        }

        public async override Task OnValidationTickElapsed()
        {
	        // This is called on each validation tick. It refreshes the Crystal export state
	        // directly and the create-report state through the dispatcher.
	        ExportCrystalCommand.RaiseCanExecuteChanged();
	        System.Windows.Application.Current.Dispatcher.Invoke(() => { CreateReportCommand.RaiseCanExecuteChanged(); });
        }

		public override bool CanExportExcel()
		{

			// Excel export becomes available once the last report produced at least one product
			// group.
			if (this.MachineReadingPerProduct != null && this.MachineReadingPerProduct.Count > 0)
			{
				return true;
			}


			return false;
		}

		public async override void ExportExcel()
		{


			// The export dialog gets the flat reading list, not the per-product grouping.
			MachineReadingsReportExportViewModel machineReadingsReportExportViewModel =
				new MachineReadingsReportExportViewModel(this.MachineReadingModels);

			DynaExportWindow machineReadingDynaExportWindow = new DynaExportWindow(machineReadingsReportExportViewModel);

			WindowsManager.OpenWindowDialog(machineReadingDynaExportWindow, Window, "EXPORT EXCEL");



		}

		public override bool CanExportCrystal()
		{
			// The Crystal export is enabled only while the MachineReadingsCrystal.rpt template
			// exists under the client templates path; the file is checked again each time the
			// command asks.
			if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\MachineReadingsReport\\MachineReadingsCrystal.rpt"))
			{
				return false;
			}



			return true;
		}

		public async override void ExportCrystal()
		{
			// Only the date range is passed to the viewer; the product and category filters are
			// not.
			MachineReadingsReportCrystalViewerViewModel machineReadingsReportCrystalViewerViewModel =
				new MachineReadingsReportCrystalViewerViewModel(this.StartDate,this.EndDate);

			CrystalViewerWindow crystalViewerWindow =
				new CrystalViewerWindow(machineReadingsReportCrystalViewerViewModel)
				{
					SizeToContent = System.Windows.SizeToContent.Manual,
					WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
					WindowState = System.Windows.WindowState.Maximized
				};

            WindowsManager.OpenWindow(crystalViewerWindow, "Views.MainWindow.Menu.Items.MachineReadings.Text");
		}

    }

    /// <summary>
    /// Holds one product's readings ordered by date, together with the product record and a
    /// transaction row model taken from the earliest reading.
    /// </summary>
    public class MachineReadingPerProduct
    {
	    private List<MachineReadingModel> _machineReadingModels;
        public Product Product { get; set; }

        public List<MachineReadingModel> MachineReadingModels
        {
	        get
	        {
		        if (_machineReadingModels == null)
		        {
			        _machineReadingModels = new List<MachineReadingModel>();
		        }
				return _machineReadingModels;
	        }
	        set
	        {
		        _machineReadingModels = value;
	        }
        }

        public DynaOutboundProductTransactionRowModel ProductTransactionRowModel { get; set; }

        public ErpDatabaseContainer DbContext;

        public MachineReadingPerProduct(List<MachineReadingModel> machineReadingModels, ErpDatabaseContainer dbContext)
        {
	        DbContext = dbContext;

	        // Readings are sorted by Date in ascending order, so First below is the earliest
	        // reading.
	        MachineReadingModels = machineReadingModels.OrderBy(x=>x.Entity.Date).ToList();

	        // With an empty list, Product and ProductTransactionRowModel stay null.
	        if (MachineReadingModels.Any())
	        {
		        int? productId = MachineReadingModels.First().Entity.ProductId;

		        // The product is read through the supplied context and is null if it has been
		        // marked deleted.
		        Product = DbContext.Products.Where(x => x.Id == productId && !x.IsDeleted).FirstOrDefault();

		        // The row model is taken from the earliest reading's
		        // LastProductTransactionRowModel.
		        ProductTransactionRowModel = MachineReadingModels.First().LastProductTransactionRowModel;
	        }

        }



    }
}
