/*
 * Backs the advanced filter panel for order rows with lookup sources: search-list view models for
 * customers, destinations, products, categories, qualities, pallet types, subcontractors and
 * cutters, and id-to-label dictionaries for combo boxes. Each property builds its object on first
 * read and reuses it afterwards, so combo data is loaded once per instance. Choosing a customer
 * clears the product and destination lists and scopes them to that customer through the customer
 * list's selection callback. Dispose passes the call to the base class, then disposes several of
 * the child search lists once, guarded by a flag.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using ERP.Core.Properties;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.CustomersDestinations;

namespace ERP.Core.ViewModels
{
	public class OrderRowsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<OrderRowItem>
	{
		/// <summary>
		/// Keys of ShippingTypesComboItems are these values cast to int: Delivery 0,
		/// FirstOutboundDocument 1, LastOutboundDocument 2.
		/// </summary>
		public enum ShippingTypeEnum
		{
			Delivery,
			FirstOutboundDocument,
			LastOutboundDocument
		}

		/// <summary>
		/// The explicit values match the keys 0, 1 and 2 used in ShowDeliveryOnTimeOrNotComboItems,
		/// so a selected combo key can be cast straight to this enum.
		/// </summary>
		public enum ShowDeliveryOnTimeOrNotType
		{
			All = 0,
			OnTime = 1,
			Late = 2,
		}

		#region ViewModels
		private CustomersDynaSearchListViewModel _customersSearchListViewModel;
		public CustomersDynaSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				// Created on first read with the owning Window and with adding disallowed; the
				// selection callback wired here ties the product and destination lists to the
				// chosen customer.
				if (_customersSearchListViewModel == null)
				{
					_customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
					_customersSearchListViewModel.CanAddPermission = false;

					// Runs on each customer selection change. Both dependent lists first lose
					// their selection and all their default filters, so a previous customer's
					// scope never lingers, and a cleared customer leaves them unfiltered.
					_customersSearchListViewModel.OnSelectedModelChanged = (CustomerDynaSearchItem customerModel) =>
					{
						ProductsSearchListViewModel.SelectedModel = null;
						ProductsSearchListViewModel.DefaultWhereExpressions.Clear();
						CustomersDestinationsSearchListViewModel.SelectedModel = null;
						CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Clear();

						if (CustomersSearchListViewModel.SelectedModel != null)
						{
							// Wrapping the id in commas makes the substring test match only an id
							// bounded by commas on both sides: for customer 12 the pattern is
							// ",12,", which does not occur in ",112," but does occur in ",5,12,".
							string customerId = "," + CustomersSearchListViewModel.SelectedModel.Id.ToString() + ",";
							ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerIds.Contains(customerId));
							// Destinations are matched by exact customer id rather than by a text
							// list.
							CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == CustomersSearchListViewModel.SelectedModel.Id);
						}
					};
				}
				return _customersSearchListViewModel;
			}
			set
			{
				_customersSearchListViewModel = value;
			}
		}

		private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
		public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
		{
			get
			{
				if (_customersDestinationsSearchListViewModel == null)
				{
					_customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
					_customersDestinationsSearchListViewModel.CanAddPermission = false;
				}
				return _customersDestinationsSearchListViewModel;
			}
			set
			{
				_customersDestinationsSearchListViewModel = value;
			}
		}

		private ProductsDynaSearchListViewModel _productsSearchListViewModel;
		public ProductsDynaSearchListViewModel ProductsSearchListViewModel
		{
			get
			{
				// This property has no setter; the customer callback reaches the list only through
				// this getter, which creates it if needed.
				if (_productsSearchListViewModel == null)
				{
					_productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
					_productsSearchListViewModel.CanAddPermission = false;
				}
				return _productsSearchListViewModel;
			}
		}

		private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
		public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
		{
			get
			{
				if (_productCategoriesSearchListViewModel == null)
				{
					_productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
					_productCategoriesSearchListViewModel.CanAddPermission = false;
				}
				return _productCategoriesSearchListViewModel;
			}
		}

		private QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;
		public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
		{
			get
			{
				// Request and production qualities use two separate list instances, so each keeps
				// its own selection.
				if (_requestQualitiesSearchListViewModel == null)
				{
					_requestQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
					_requestQualitiesSearchListViewModel.CanAddPermission = false;
				}
				return _requestQualitiesSearchListViewModel;
			}
		}

		private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
		public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
		{
			get
			{
				if (_productionQualitiesSearchListViewModel == null)
				{
					_productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
					_productionQualitiesSearchListViewModel.CanAddPermission = false;
				}
				return _productionQualitiesSearchListViewModel;
			}
		}

		private PalletTypesDynaSearchListViewModel _palletTypesSearchListViewModel;
		public PalletTypesDynaSearchListViewModel PalletTypesSearchListViewModel
		{
			get
			{
				if (_palletTypesSearchListViewModel == null)
				{
					_palletTypesSearchListViewModel = new PalletTypesDynaSearchListViewModel(Window);
					_palletTypesSearchListViewModel.CanAddPermission = false;
				}
				return _palletTypesSearchListViewModel;
			}
		}

		private SuppliersDynaSearchListViewModel _supplierSubcontractorDynaSearchListViewModel;
		public SuppliersDynaSearchListViewModel SupplierSubcontractorDynaSearchListViewModel
		{
			get
			{
				if (_supplierSubcontractorDynaSearchListViewModel == null)
				{
					_supplierSubcontractorDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
					_supplierSubcontractorDynaSearchListViewModel.CanAddPermission = false;
					// Only suppliers flagged IsTrayAssembly are offered.
					_supplierSubcontractorDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsTrayAssembly);
				}
				return _supplierSubcontractorDynaSearchListViewModel;
			}
		}

		private ProductsSearchListViewModel _cuttersSearchListViewModel;
		public ProductsSearchListViewModel CuttersSearchListViewModel
		{
			get
			{
				if (_cuttersSearchListViewModel == null)
				{
					// Unlike the other lists, this one puts its filter on the paginator's query
					// builder rather than on DefaultWhereExpressions.
					_cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);
					// The product type id is read from application settings once, at first access,
					// and captured by the filter expression, so later setting changes do not
					// affect this instance.
					int productTypeMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
					_cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeMaterialId);
				}
				return _cuttersSearchListViewModel;
			}
			set
			{
				_cuttersSearchListViewModel = value;
			}
		}
		#endregion ViewModels

		#region ComboBoxItems
		private Dictionary<int, string> _orderTypeComboItems;
		public Dictionary<int, string> OrderTypeComboItems
		{
			get
			{
				if (_orderTypeComboItems == null)
				{
					// ToDictionary enumerates all results inside the using block, so nothing is
					// read from the model after it is disposed.
					using (var modelBase = new ComboBoxItemModel())
					{
						// The order type whose id is stored under this setting is left out. The
						// remaining non-deleted items of the OrderTypes combo box become
						// id-to-label pairs, with labels resolved through App.Resources by
						// resource key.
						int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
						_orderTypeComboItems = modelBase.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, new List<string> { "ComboBox" })
							.Select(x => new
							{
								Key = x.Id,
								Value = App.Resources.GetByKey(x.NameResourceKey)
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _orderTypeComboItems;
			}
		}

		private Dictionary<int, string> _ordersEditableListFilterComboItems;
		public Dictionary<int, string> OrdersEditableListFilterComboItems
		{
			get
			{
				if (_ordersEditableListFilterComboItems == null)
				{
					using (var modelBase = new ComboBoxItemModel())
					{
						// Same pattern as the order types, for the OrdersEditableListFilters combo
						// box, with no exclusion.
						_ordersEditableListFilterComboItems = modelBase.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", new List<string> { "ComboBox" })
							.Select(x => new
							{
								Key = x.Id,
								Value = App.Resources.GetByKey(x.NameResourceKey)
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _ordersEditableListFilterComboItems;
			}
		}

		private Dictionary<int, string> _userComboItems;
		public Dictionary<int, string> UserComboItems
		{
			get
			{
				if (_userComboItems == null)
				{
					using (var modelBase = new UserModel())
					{
						// Non-deleted users, keyed by id; a null username shows as an empty label.
						_userComboItems = modelBase.GetEntities(x => !x.isDeleted, new List<string> { "Role" })
							.Select(x => new
							{
								Key = x.Id,
								Value = x.Username ?? ""
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _userComboItems;
			}
		}

		private Dictionary<int, string> _fluteDefinitionsComboItems;
		public Dictionary<int, string> FluteDefinitionsComboItems
		{
			get
			{
				if (_fluteDefinitionsComboItems == null)
				{
					using (var modelBase = new FluteDefinitionModel())
					{
						// The label is the code and the flute joined by " - ".
						_fluteDefinitionsComboItems = modelBase.GetEntities(x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
					}
				}
				return _fluteDefinitionsComboItems;
			}
		}

		private Dictionary<int, string> _showDeliveryOnTimeOrNotComboItems;
		public Dictionary<int, string> ShowDeliveryOnTimeOrNotComboItems
		{
			get
			{
				if (_showDeliveryOnTimeOrNotComboItems == null)
				{
					_showDeliveryOnTimeOrNotComboItems = new Dictionary<int, string>();
					// Keys are the ShowDeliveryOnTimeOrNotType values; a missing resource string
					// becomes an empty label instead of null.
					_showDeliveryOnTimeOrNotComboItems.Add(0, Core.Properties.Resources.ResourceManager.GetString("Entities.Estimates.AllFilter.Label") ?? "");
					_showDeliveryOnTimeOrNotComboItems.Add(1, Core.Properties.Resources.ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.OnTime.Label") ?? "");
					_showDeliveryOnTimeOrNotComboItems.Add(2, Core.Properties.Resources.ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.Late.Label") ?? "");
				}
				return _showDeliveryOnTimeOrNotComboItems;
			}
		}

		private Dictionary<int, string> _colorsComboItems;
		public Dictionary<int, string> ColorsComboItems
		{
			get
			{
				if (_colorsComboItems == null)
				{
					using (var modelBase = new ComboBoxItemModel())
					{
						// Colour choices come from the PaperTypeColors combo box, using the same
						// id-to-label pattern.
						_colorsComboItems = modelBase.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors", new List<string> { "ComboBox" })
							.Select(x => new
							{
								Key = x.Id,
								Value = App.Resources.GetByKey(x.NameResourceKey)
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _colorsComboItems;
			}
		}

		private Dictionary<int, string> _vatComboItems;
		public Dictionary<int, string> VatComboItems
		{
			get
			{
				if (_vatComboItems == null)
				{
					using (var modelBase = new VatModel())
					{
						// The label is the VAT code and its description joined by " - ".
						_vatComboItems = modelBase.GetEntities(x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _vatComboItems;
			}
		}

		private Dictionary<int, string> _businessUnitsComboItems;
		public Dictionary<int, string> BusinessUnitsComboItems
		{
			get
			{
				if (_businessUnitsComboItems == null)
				{
					using (var modelBase = new BusinessUnitModel())
					{
						// The label is the business unit code and its description joined by " - ".
						_businessUnitsComboItems = modelBase.GetEntities(x => !x.IsDeleted)
							.Select(x => new
							{
								Key = x.Id,
								Value = x.Code + " - " + x.Description
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _businessUnitsComboItems;
			}
		}

		private Dictionary<int, string> _productionOrderRowRoutingsModeComboItems;
		public Dictionary<int, string> ProductionOrderRowRoutingsModeComboItems
		{
			get
			{
				if (_productionOrderRowRoutingsModeComboItems == null)
				{
					using (var modelBase = new ComboBoxItemModel())
					{
						// Routing modes come from the ProductionOrderRowRoutingsModes combo box,
						// using the same id-to-label pattern.
						_productionOrderRowRoutingsModeComboItems = modelBase.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductionOrderRowRoutingsModes", new List<string> { "ComboBox" })
							.Select(x => new
							{
								Key = x.Id,
								Value = App.Resources.GetByKey(x.NameResourceKey)
							}).ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _productionOrderRowRoutingsModeComboItems;
			}
		}

		private Dictionary<int, string> _shippingTypesComboItems;
		public Dictionary<int, string> ShippingTypesComboItems
		{
			get
			{
				if (_shippingTypesComboItems == null)
				{
					_shippingTypesComboItems = new Dictionary<int, string>();
					// Keys come from ShippingTypeEnum so they stay in step with it; missing
					// resources become empty labels.
					_shippingTypesComboItems.Add((int)ShippingTypeEnum.Delivery, Core.Properties.Resources.ResourceManager.GetString("ToleranceTypeEnum.Delivery") ?? "");
					_shippingTypesComboItems.Add((int)ShippingTypeEnum.FirstOutboundDocument, Core.Properties.Resources.ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstOutboundDate.Label") ?? "");
					_shippingTypesComboItems.Add((int)ShippingTypeEnum.LastOutboundDocument, Core.Properties.Resources.ResourceManager.GetString("Entities.SalesOrderRow.Properties.LastOutboundDate.Label") ?? "");
				}
				return _shippingTypesComboItems;
			}
		}
		#endregion ComboBoxItems

		/// <summary>
		/// The constructor only hands the filter model to the base class; everything else is
		/// created lazily by the properties.
		/// </summary>
		public OrderRowsViewAdvancedFilterViewModel(BaseViewFilterViewModel<OrderRowItem> filterViewModel) : base(filterViewModel) { }

		#region IDisposable Support
		private bool disposedValue = false; // To detect redundant calls

		/// <summary>
		/// Every call reaches the base first; the flag then makes the child disposal below run only
		/// once. Each disposed list's field is set to null, so a later read of its property would
		/// build a fresh instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				// Child lists are disposed only when disposing is true.
				if (disposing)
				{
					CustomersSearchListViewModel.Dispose();
					_customersSearchListViewModel = null;

					CustomersDestinationsSearchListViewModel.Dispose();
					_customersDestinationsSearchListViewModel = null;

					ProductsSearchListViewModel.Dispose();
					_productsSearchListViewModel = null;

					RequestQualitiesSearchListViewModel.Dispose();
					_requestQualitiesSearchListViewModel = null;

					ProductionQualitiesSearchListViewModel.Dispose();
					_productionQualitiesSearchListViewModel = null;

					SupplierSubcontractorDynaSearchListViewModel.Dispose();
					_supplierSubcontractorDynaSearchListViewModel = null;
				}
				disposedValue = true;
			}
		}
		#endregion
	}
}
