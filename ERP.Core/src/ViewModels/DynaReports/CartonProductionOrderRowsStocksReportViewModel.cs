/*
 * Holds the filter values for a carton stock report on production order rows, fills the report's
 * combo box lookups from the database, and passes the filters on both to a SQL query and to a
 * Crystal report viewer. The lookup dictionaries and the category list are each loaded on their
 * first get and then reused. Changing DepositTypeId reloads DepositComboItems. GetCustomQuery
 * writes the current filters into the query template by replacing its default SET lines as text.
 * ExportCrystal gives the same filters to a Crystal viewer, and CanExportCrystal allows that
 * export only when the template file exists and ValidateFilter passes.
 */
using ERP.Core.DynaReports;
using ERP.Core.DynaReports.ProductionOrderRowsStocksReport;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.DynaReports
{
	/// <summary>
	/// Most properties are plain filter fields that raise change notifications. Their values are
	/// read when GetCustomQuery or ExportCrystal runs, not when they are set.
	/// </summary>
	public class CartonProductionOrderRowsStocksReportViewModel : BaseDynaReportViewModel
	{
		#region Properties
		private CustomersSearchListViewModel _customersSearchListViewModel;
		/// <summary>
		/// Built on first access using the current Window, then reused, so every later access gets
		/// the same search list.
		/// </summary>
		public CustomersSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));

		private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
		public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel => _productionOrderRowsSearchListViewModel ?? (_productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window));

		/// <summary>
		/// Built once on first get and kept. Only three groupings are offered, and the chosen one
		/// reaches the Crystal viewer through the GroupType property.
		/// </summary>
		private Dictionary<GroupType, string> _groupTypeComboItems;
		public Dictionary<GroupType, string> GroupTypeComboItems
		{
			get
			{
				// Hay que tener en cuenta que no todos los tipos de agrupación pueden ser utilizados, depende del tipo de valor que hayamos seleccionado (comprobar el procedimiento spProductionOrderRowsStocks que es donde se utilizan).
				// El procedimiento que llama a este ViewModel (spCartonProductionOrderRowsStocks) es el mismo que se utiliza en la clase ProductionOrderRowsStocksReportViewModel,
				// pero en este procedimiento no agrupamos por cintas y tampoco por fórmula, por eso los pongo a parte.
				if (_groupTypeComboItems == null) _groupTypeComboItems = new Dictionary<GroupType, string>
				{
					{GroupType.Quality, Resources.Entities_GroupType_Properties_Quality_Label},
					{GroupType.QualityFormat, Resources.Entities_GroupType_Properties_QualityFormat_Label},
					{GroupType.QualityFormatScores, Resources.Entities_GroupType_Properties_QualityFormatScores_Label}
				};
				return _groupTypeComboItems;
			}
		}

		private Dictionary<int, string> _depositTypeComboItems;
		public Dictionary<int, string> DepositTypeComboItems
		{
			get
			{
				if (_depositTypeComboItems == null)
				{
					using (var comboBoxItemModel = new ComboBoxItemModel())
					{
						// Passing "ComboBox" as an include list loads the related ComboBox, which
						// the Description filter reads. Only items of the "DepositTypes" combo box
						// are kept.
						var comboBoxItems = comboBoxItemModel
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" });

						// Display text is looked up through each item's resource key. ToDictionary
						// throws if two items share an Id.
						_depositTypeComboItems = comboBoxItems.Select(x => new { Id = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				return _depositTypeComboItems;
			}
		}

		private Dictionary<int, string> _depositComboItems;
		public Dictionary<int, string> DepositComboItems
		{
			get
			{
				if (_depositComboItems == null)
				{
					using (var depositModel = new DepositModel())
					{
						// The first load holds every non-deleted deposit. The setter below lets
						// DepositTypeId replace this list with a narrower one.
						_depositComboItems = depositModel
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { Id = x.Id, Value = x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}

				return _depositComboItems;
			}
			set
			{
				_depositComboItems = value;
				// Raising the notification makes a bound combo box pick up a list that
				// DepositTypeId has rebuilt.
				NotifyPropertyChanged("DepositComboItems");
			}
		}

		private Dictionary<int, string> _orderTypeComboItems;
		public Dictionary<int, string> OrderTypeComboItems
		{
			get
			{
				if (_orderTypeComboItems == null)
				{
					using (var comboBoxItemModel = new ComboBoxItemModel())
					{
						// Reads one order type id from settings so that it can be left out of the
						// list below.
						var foldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");

						var comboBoxItems = comboBoxItemModel
							.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != foldingCartonBoxes, new List<string> { "ComboBox" });

						_orderTypeComboItems = comboBoxItems.Select(x => new { Id = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}

				return _orderTypeComboItems;
			}
		}

		private Dictionary<int, string> _salesAgentsComboItems;
		public Dictionary<int, string> SalesAgentsComboItems
		{
			get
			{
				if (_salesAgentsComboItems == null)
				{
					using (var commercialsModel = new SalesAgentModel())
					{
						// Each label is the code and description joined, for example code "A1" and
						// description "North" become "A1 - North".
						_salesAgentsComboItems = commercialsModel
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { Id = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}

				return _salesAgentsComboItems;
			}
		}

		private Dictionary<int, string> _commercialComboItems;
		public Dictionary<int, string> CommercialComboItems
		{
			get
			{
				if (_commercialComboItems == null)
				{
					using (var commercialsModel = new CommercialModel())
					{
						// Gives the same "Code - Description" label as the sales agents, but
						// builds it directly in ToDictionary without an anonymous projection.
						_commercialComboItems = commercialsModel
							.GetEntities(x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}

				return _commercialComboItems;
			}
		}

		private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
		public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
		{
			get
			{
				if (_productGroupsProductCategoriesViewModel == null)
				{
					// Read into a local once, so both where-expressions below compare against the
					// same product type.
					var cartonBody = ProductGroupProductTypes.CorrugatedSheet;

					// The setter and getter pairs link the selector to ProductGroupId,
					// ProductCategoryId and ProductId. What the user picks there is what
					// GetCustomQuery and ExportCrystal read.
					_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId,
						value => ProductCategoryId = value, () => ProductCategoryId, value => ProductId = value, () => ProductId, false, true, true, true);

					// Restricts both the group search and the product search to CorrugatedSheet
					// products.
					_productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == cartonBody);
					_productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == cartonBody);
				}

				return _productGroupsProductCategoriesViewModel;
			}
		}

		private bool _selectAll;
		public bool SelectAll
		{
			get { return _selectAll; }
			set
			{
				_selectAll = value;
				// Reading ProductCategoryModels here loads the categories if they are not loaded
				// yet. ToList is called so that ForEach can run over every model.
				if (value)
					ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
				else
					ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);

				NotifyPropertyChanged("SelectAll");
			}
		}

		private ObservableCollection<ProductCategoryModel> _productCategoryModels;
		public ObservableCollection<ProductCategoryModel> ProductCategoryModels {
			get
			{
				if (_productCategoryModels == null)
				{
					// Uses a short-lived context on the selected connection string, which is
					// disposed once the list is built.
					using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Keeps only non-deleted categories, ordered by Code. ToList runs the
						// query before the context is disposed, so the ProductCategoryModel
						// wrappers are created in memory. The checked models feed both the query's
						// category insert and the Crystal export.
						var productCategories = new ObservableCollection<ProductCategoryModel>(context.ProductCategories.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList().Select(x => new ProductCategoryModel(x)));
						_productCategoryModels = productCategories;
					}
				}
				return _productCategoryModels;
			}
			set
			{
				_productCategoryModels = value;
				NotifyPropertyChanged("ProductCategoryModels");
			}
		}

		private bool _isMultipleProductCategorySelected;
		public bool IsMultipleProductCategorySelected
		{
			get { return _isMultipleProductCategorySelected; }
			set
			{
				_isMultipleProductCategorySelected = value;
				NotifyPropertyChanged("IsMultipleProductCategorySelected");
			}
		}

		private GroupType _groupType;
		public GroupType GroupType
		{
			get { return _groupType; }
			set
			{
				_groupType = value;
				NotifyPropertyChanged("GroupType");
			}
		}

		private int? _orderTypeId;
		public int? OrderTypeId
		{
			get { return _orderTypeId; }
			set
			{
				_orderTypeId = value;
				NotifyPropertyChanged("OrderTypeId");
			}
		}

		private int? _customerId;
		public int? CustomerId
		{
			get { return _customerId; }
			set
			{
				_customerId = value;
				NotifyPropertyChanged("CustomerId");
			}
		}

		private int? _productId;
		public int? ProductId
		{
			get { return _productId; }
			set
			{
				_productId = value;
				NotifyPropertyChanged("ProductId");
			}
		}

		private int? _productCategoryId;
		public int? ProductCategoryId
		{
			get { return _productCategoryId; }
			set
			{
				// A zero from the selector is stored as null, so the query receives NULL (no
				// category filter) instead of the id 0.
				_productCategoryId = value == 0 ? null : value;
				NotifyPropertyChanged("ProductCategoryId");
			}
		}

		private int? _productGroupId;
		public int? ProductGroupId
		{
			get { return _productGroupId; }
			set
			{
				_productGroupId = value;
				NotifyPropertyChanged("ProductGroupId");
			}
		}

		private int? _depositTypeId;
		public int? DepositTypeId
		{
			get { return _depositTypeId; }
			set
			{
				_depositTypeId = value;
				// Every set runs a new database query, even when the value has not changed.
				using (var depositModel = new DepositModel())
				{
					// With a type selected, only that type's deposits are listed. Clearing the
					// type lists all non-deleted deposits again. Both cases go through the
					// DepositComboItems setter, which raises its notification.
					if (value.HasValue)
					{
						DepositComboItems = depositModel
							.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
							.Select(x => new { Id = x.Id, Value = x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
					else
					{
						DepositComboItems = depositModel
							.GetEntities(x => !x.IsDeleted)
							.Select(x => new { Id = x.Id, Value = x.Description })
							.ToDictionary(x => x.Id, x => x.Value);
					}
				}
				NotifyPropertyChanged("DepositTypeId");
			}
		}

		private int? _depositId;
		public int? DepositId
		{
			get { return _depositId; }
			set
			{
				_depositId = value;
				NotifyPropertyChanged("DepositId");
			}
		}

		private DateTime? _situationAtDate;
		public DateTime? SituationAtDate
		{
			get { return _situationAtDate; }
			set
			{
				_situationAtDate = value;
				NotifyPropertyChanged("SituationAtDate");
			}
		}

		private decimal _decreasePercentage;
		public decimal DecreasePercentage
		{
			get { return _decreasePercentage; }
			set
			{
				_decreasePercentage = value;
				// Clamps the value to 0–100 by setting the property again. For example, 150 is
				// stored, then the recursive call stores 100 and notifies, and the outer call
				// notifies once more, leaving 100.
				if (value < 0)
					DecreasePercentage = 0;
				else if (value > 100)
					DecreasePercentage = 100;

				NotifyPropertyChanged("DecreasePercentage");
			}
		}

		private int? _productionOrderRowId;
		public int? ProductionOrderRowId
		{
			get { return _productionOrderRowId; }
			set
			{
				_productionOrderRowId = value;
				NotifyPropertyChanged("ProductionOrderRowId");
			}
		}

		private bool _isFiscal;
		public bool IsFiscal
		{
			get { return _isFiscal; }
			set
			{
				_isFiscal = value;
				NotifyPropertyChanged("IsFiscal");
			}
		}

		private bool _isManagement;
		public bool IsManagement
		{
			get { return _isManagement; }
			set
			{
				_isManagement = value;
				NotifyPropertyChanged("IsManagement");
			}
		}

		/// <summary>
		/// Settings ids for the value types. ExportCrystal compares the selected id with
		/// ValueTypeSalesOrderRowPrice.
		/// </summary>
		public int ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
		public int ValueTypeAveragePurchasePriceOrLastPurchasePrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice");

		/// <summary>
		/// The field initializer selects the sales-order-row-price value type by default.
		/// </summary>
		private int? _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
		public int? ProductionOrderRowsStocksValueTypeId
		{
			get { return _productionOrderRowsStocksValueTypeId; }
			set
			{
				_productionOrderRowsStocksValueTypeId = value;
				NotifyPropertyChanged("ProductionOrderRowsStocksValueTypeId");
			}
		}

		private int? _commercialId;
		public int? CommercialId
		{
			get { return _commercialId; }
			set
			{
				_commercialId = value;
				NotifyPropertyChanged("CommercialId");
			}
		}

		private int? _salesAgentId;
		public int? SalesAgentId
		{
			get { return _salesAgentId; }
			set
			{
				_salesAgentId = value;
				NotifyPropertyChanged("SalesAgentId");
			}
		}

		private DelegateCommand _changeRadioButtonSelectedIndexCommand;
		public DelegateCommand ChangeRadioButtonSelectedIndexCommand
		{
			get
			{
				if (_changeRadioButtonSelectedIndexCommand == null)
					_changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param));
				return _changeRadioButtonSelectedIndexCommand;
			}
		}

		/// <summary>
		/// The parameter must not be null, because ToString is called on it. "0" selects
		/// management, "1" selects fiscal, and any other value changes neither flag.
		/// </summary>
		private void ChangeRadioButtonSelectedIndex(object param)
		{
			// Both flags start as false and remain false until this command runs, so the query
			// then gets 0 for both IsFiscal and IsManagement.
			if (param.ToString() == "0")
			{
				IsManagement = true;
				IsFiscal = false;
			}
			if (param.ToString() == "1")
			{
				IsManagement = false;
				IsFiscal = true;
			}
		}
		#endregion

		/// <summary>
		/// Passes the report name to the base view model.
		/// </summary>
		public CartonProductionOrderRowsStocksReportViewModel(string dynaReportName) : base(dynaReportName) { }

		public override Task OnValidationTickElapsed()
		{
			// On each validation tick the export command's CanExecute is evaluated again, so the
			// button follows the filter state and whether the template file exists.
			ExportCrystalCommand.RaiseCanExecuteChanged();
			return base.OnValidationTickElapsed();
		}

		public override string GetCustomQuery(string query)
		{
			// Each Replace only works if the template contains that exact default text; if it does
			// not, the parameter silently keeps its default. The date is formatted as dd-MM-yyyy
			// to match SQL Server CONVERT style 105, and a null date falls back to today.
			query = query.Replace("SET @AtDate = NULL", "SET @AtDate = CONVERT(datetime, '" + (SituationAtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)");
			query = query.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
			query = query.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
			query = query.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));
			// Boolean filters are written as 1 or 0 whatever default the template line had.
			query = query.Replace("SET @IsFiscal = 0", $"SET @IsFiscal = {(IsFiscal ? 1 : 0)}");
			query = query.Replace("SET @IsManagement = 1", $"SET @IsManagement = {(IsManagement ? 1 : 0)}");
			query = query.Replace("SET @ProductionOrderRowId = NULL", "SET @ProductionOrderRowId = " + (ProductionOrderRowId?.ToString() ?? "NULL"));
			query = query.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
			query = query.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
			// decimal.ToString uses the current culture, so a comma decimal separator is turned
			// into a point for SQL. For example, "12,5" becomes "12.5".
			query = query.Replace("SET @DecreasePercentage = 0", "SET @DecreasePercentage = " + (DecreasePercentage.ToString().Replace(",", ".") ?? "0"));
			query = query.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
			// A null order type gives NULL, the sheets order id gives 1, and any other type gives
			// 0.
			query = query.Replace("SET @IsSheetOrder = NULL", "SET @IsSheetOrder = " + (_getIsSheetOrderParam(OrderTypeId)?.ToString() ?? "NULL"));
			query = query.Replace("SET @CommercialId = NULL", "SET @CommercialId = " + (CommercialId?.ToString() ?? "NULL"));
			query = query.Replace("SET @SalesAgentId = NULL", "SET @SalesAgentId = " + (SalesAgentId?.ToString() ?? "NULL"));

			// The checked categories become a VALUES list, for example ids 3 and 7 give "(3),
			// (7)". Replacing the commented-out line turns it into a real insert. When nothing is
			// checked, the line stays a comment and the table variable stays empty.
			if (ProductCategoryModels.Where(x => x.IsChecked).Any())
			{
				var values = string.Join(", ", ProductCategoryModels.Where(x => x.IsChecked).Select(x => $"({x.Entity.Id})"));
				query = query.Replace($"--INSERT @ProductCategories(Id) VALUES ()", $"INSERT @ProductCategories(Id) VALUES {values}");
			}

			return query;
		}

		/// <summary>
		/// Función que devuelve 1/0 para el parámetro correspondiente a tipo de pedido OF
		/// </summary>
		private int? _getIsSheetOrderParam(int? orderTypeId)
		{
			// Turns the selected order type into the value of the @IsSheetOrder query parameter.
			if (!orderTypeId.HasValue) return null;
			return orderTypeId == OrderModel.SheetsOrderId ? 1 : 0;
		}

		public override bool CanExportCrystal()
		{
			// A missing template file disables the export, whatever the filter state is.
			if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\CartonProductionOrderRowsStocksCrystal.rpt"))
				return false;

			if (ValidateFilter())
				return true;

			return false;
		}

		public override async void ExportCrystal()
		{
			try
			{
				// Passes a snapshot of the current filters. The value type is reduced to a
				// boolean: true only when it equals ValueTypeSalesOrderRowPrice, so null or any
				// other id gives false.
				var crystalReport = new CartonProductionOrderRowsStocksReportCrystalViewerViewModel(SituationAtDate, ProductCategoryId, OrderTypeId, ProductGroupId, ProductId, IsFiscal, IsManagement, ProductionOrderRowId,
					ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice, CustomerId, DepositId, DepositTypeId, DecreasePercentage, GroupType, ProductCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList(), SalesAgentId, CommercialId);

				// Opens the viewer maximized and centered, with automatic sizing turned off.
				WindowsManager.OpenWindow(new CrystalViewerWindow(crystalReport) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized }, "Views.MainWindow.Menu.Items.CartonProductionOrderRowsStocks.Text");
			}
			catch (Exception) { }
		}

		public override bool ValidateFilter()
		{
			// The validator is created on the first validation and kept. base.Validate then checks
			// the current filter values with it.
			if (Validator == null)
				Validator = new CartonProductionOrderRowsStocksReportValidator();

			return base.Validate();
		}
	}

}
