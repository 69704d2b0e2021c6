/*
 * Backs the advanced filter panel for BOM searches in the Conai weight recalculation, built around
 * a RecalculateConaiWeightsFilterViewModel whose FilterModel is a BomFilterModel. It lazily
 * creates the search lists the panel uses (customers, cutters, finished products, material
 * products, requested and production qualities, FEFCO boxes, BOM statuses), gives some of them
 * default query conditions on first access, and caches the flute combo items. Picking a customer
 * calls UpdateProducts, which rebuilds the product list's conditions around that customer.
 * HasValues reports whether any measurement field of the filter model is set. ClearFields,
 * reachable through ClearFieldsCommand, resets those fields plus flute and FEFCO box.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.RecalculateConaiWeights;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
	public class RecalculateConaiWeightsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<BomModel, Bom>
	{
		#region Fields & Properties
		/// <summary>
		/// Backing fields for the lazy properties below; each stays null until its property is
		/// first read, and the search lists are then created with the Window of this view model.
		/// </summary>
		BomStatusEditableListViewModel _bomStatusEditableListViewModel;
		CustomersSearchListViewModel _CustomersSearchListViewModel;
		ProductsSearchListViewModel _cuttersSearchListViewModel;
		ProductsSearchListViewModel _productsSearchListViewModel;
		ProductsSearchListViewModel _materialProductsSearchListViewModel;
		QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
		QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
		FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
		System.Collections.Generic.Dictionary<Int32, String> _fluteDefinitionsComboItems;
		private ERP.Core.ViewModels.RecalculateConaiWeights.RecalculateConaiWeightsFilterViewModel _searchViewModel;
		ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow _window;
		public BomStatusEditableListViewModel BomStatusEditableListViewModel
		{
			get
			{
				if(_bomStatusEditableListViewModel == null)
				{
					// The BOM status list is created unpaginated.
					_bomStatusEditableListViewModel = new BomStatusEditableListViewModel(shouldPaginate: false);
				}

				return _bomStatusEditableListViewModel;
			}
		}

		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				if(_CustomersSearchListViewModel == null)
				{
					// The hook to UpdateProducts is attached only here, when the getter creates
					// the list; a list assigned through the setter is stored as given, without it.
					_CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
					_CustomersSearchListViewModel.OnSelectedModelChanged = new Action<CustomerModel>(UpdateProducts);
				}

				return _CustomersSearchListViewModel;
			}

			set
			{
				_CustomersSearchListViewModel = value;
			}
		}

		/// <summary>
		/// Reacts only to a SelectedModel change: the product list's conditions are replaced by the
		/// not-deleted condition alone, plus, while a customer is selected, a non-deleted reference
		/// to that customer.
		/// </summary>
		private void _onPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "SelectedModel")
			{
				//Refill Products list
				ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
				ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
				if(CustomersSearchListViewModel.SelectedModel != null)
				{
					ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == CustomersSearchListViewModel.SelectedModel.Entity.Id && !y.IsDeleted));
				}
			}
		}

		public ProductsSearchListViewModel CuttersSearchListViewModel
		{
			get
			{
				if(_cuttersSearchListViewModel == null)
				{
					_cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);
					// The cutter product type id comes from application settings under this key
					// and is copied into a local, so the expression compares against that fixed
					// value; only products whose group material has this type are listed.
					Int32 productTypeMaterialId = AppSettings.GetValue<Int32>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
					_cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeMaterialId);
				}

				return _cuttersSearchListViewModel;
			}

			set
			{
				_cuttersSearchListViewModel = value;
			}
		}

		public ProductsSearchListViewModel ProductsSearchListViewModel
		{
			get
			{
				if(_productsSearchListViewModel == null)
				{
					// Copied into a local so the expression carries the finished-good id as a
					// value.
					Int32 productTypeFinishedGoodId = ProductGroupProductTypes.FinishedGood;
					_productsSearchListViewModel = new ProductsSearchListViewModel(Window);
					_productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeFinishedGoodId);
				}

				return _productsSearchListViewModel;
			}

			set
			{
				_productsSearchListViewModel = value;
			}
		}


		public ProductsSearchListViewModel MaterialProductsSearchListViewModel
		{
			get
			{
				if(_materialProductsSearchListViewModel == null)
				{
					// No default condition is added, so this list is not narrowed by product type
					// or deletion flag here.
					_materialProductsSearchListViewModel = new ProductsSearchListViewModel(Window);
				}

				return _materialProductsSearchListViewModel;
			}

			set
			{
				_materialProductsSearchListViewModel = value;
			}
		}

		public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
		{
			get
			{
				if(_requestQualitiesSearchListViewModel == null)
				{
					_requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
					// Only qualities flagged as requested are listed; the production list below
					// uses IsProductionQuality instead.
					_requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
				}

				return _requestQualitiesSearchListViewModel;
			}

			set
			{
				_requestQualitiesSearchListViewModel = value;
			}
		}

		public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
		{
			get
			{
				if(_productionQualitiesSearchListViewModel == null)
				{
					_productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
					_productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
				}

				return _productionQualitiesSearchListViewModel;
			}

			set
			{
				_productionQualitiesSearchListViewModel = value;
			}
		}

		public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
		{
			get
			{
				if(_fefcoBoxesSearchListViewModel == null)
				{
					_fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(Window);
				}

				return _fefcoBoxesSearchListViewModel;
			}
		}

		public System.Collections.Generic.Dictionary<Int32, String> FluteDefinitionsComboItems
		{
			get
			{
				if(_fluteDefinitionsComboItems == null)
				{
					using(var fluteModel = new FluteDefinitionModel())
					{
						// Non-deleted flute definitions are keyed by Id and shown as code and
						// flute joined by " - ", so code B with flute 3 reads "B - 3". The model
						// is disposed right after, and the result is cached, so later reads don't
						// query again.
						_fluteDefinitionsComboItems = fluteModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
					}
				}

				return _fluteDefinitionsComboItems;
			}
		}

		/// <summary>
		/// Set by the constructor; the setter raises a change notification for bindings.
		/// </summary>
		public RecalculateConaiWeightsFilterViewModel SearchViewModel { get => _searchViewModel; set {

				_searchViewModel = value;

				NotifyPropertyChanged(nameof(SearchViewModel));
			} }
		public DynaWindow window { get => _window; set {

				_window = value;

				NotifyPropertyChanged(nameof(window));
			} }

		/// <summary>
		/// True when at least one of thirteen measurement fields (sheet, tool, external, internal
		/// and piece dimensions, plus tolerance) has a value. FluteId and FefcoBoxId are not
		/// checked, and a null FilterModel gives false.
		/// </summary>
		public Boolean HasValues
		{
			get
			{
				if(SearchViewModel.FilterModel != null)
				{
					// The filter model is expected to be a BomFilterModel, which the as cast
					// relies on.
					BomFilterModel bomFilterModel = SearchViewModel.FilterModel as BomFilterModel;
					if(bomFilterModel.SheetWidth.HasValue ||
						bomFilterModel.SheetLength.HasValue ||
						bomFilterModel.ToolWidth.HasValue ||
						bomFilterModel.ToolLength.HasValue ||
						bomFilterModel.ExternalDimension1.HasValue ||
						bomFilterModel.ExternalDimension2.HasValue ||
						bomFilterModel.ExternalDimension3.HasValue ||
						bomFilterModel.InternalDimension1.HasValue ||
						bomFilterModel.InternalDimension2.HasValue ||
						bomFilterModel.InternalDimension3.HasValue ||
						bomFilterModel.PieceWidth.HasValue ||
						bomFilterModel.PieceLength.HasValue ||
						bomFilterModel.Tollerance.HasValue)
					{
						return true;
					}
				}

				return false;
			}
		}


		#endregion

		public RecalculateConaiWeightsAdvancedFilterViewModel(RecalculateConaiWeightsFilterViewModel searchViewModel) : base(searchViewModel)
		{
			// The same instance goes to the base class and to SearchViewModel, which HasValues and
			// ClearFields read.
			this.SearchViewModel = searchViewModel;
		}

		#region Relay Commands

		private DelegateCommand _clearFieldsCommand;
		public DelegateCommand ClearFieldsCommand
		{
			get
			{
				if(_clearFieldsCommand == null)
				{
					// Created once on first read; the command parameter is ignored and ClearFields
					// runs.
					_clearFieldsCommand = new DelegateCommand(param => ClearFields());
				}

				return _clearFieldsCommand;
			}
		}

				#region Command Methods

				/// <summary>
				/// Clears all the Fields.
				/// </summary>
				public void ClearFields()
				{
			(SearchViewModel.FilterModel as BomFilterModel).SheetWidth = null;
			(SearchViewModel.FilterModel as BomFilterModel).SheetLength = null;
			(SearchViewModel.FilterModel as BomFilterModel).ToolWidth = null;
			(SearchViewModel.FilterModel as BomFilterModel).ToolLength = null;
			(SearchViewModel.FilterModel as BomFilterModel).ExternalDimension1 = null;
			(SearchViewModel.FilterModel as BomFilterModel).ExternalDimension2 = null;
			(SearchViewModel.FilterModel as BomFilterModel).ExternalDimension3 = null;
			(SearchViewModel.FilterModel as BomFilterModel).InternalDimension1 = null;
			(SearchViewModel.FilterModel as BomFilterModel).InternalDimension2 = null;
			(SearchViewModel.FilterModel as BomFilterModel).InternalDimension3 = null;
			(SearchViewModel.FilterModel as BomFilterModel).PieceWidth = null;
			(SearchViewModel.FilterModel as BomFilterModel).PieceLength = null;
			(SearchViewModel.FilterModel as BomFilterModel).Tollerance = null;
			(SearchViewModel.FilterModel as BomFilterModel).FluteId = null;
			(SearchViewModel.FilterModel as BomFilterModel).FefcoBoxId = null;
				}

				#endregion
		#endregion

		#region BaseViewModel

		/// <summary>
		/// Handles the event that is fires when the CurrentCulture property is changed.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(Object target, PropertyChangedEventArgs args)
		{
			NotifyPropertyChanged("");
		}

		#endregion

		private void UpdateProducts(CustomerModel customerModel)
		{
			// The product selection is cleared first, so a product chosen under the previous
			// customer does not stay selected.
			ProductsSearchListViewModel.SelectedModel = null;

			//Refill Products list
			ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
			// The list resets to finished-good products that are not deleted; the customer condition is added
			// only while a customer is selected, so clearing the customer shows all finished-good products
			// again.
			Int32 productTypeFinishedGoodId = ProductGroupProductTypes.FinishedGood;
			ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeFinishedGoodId);
			ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
			if(CustomersSearchListViewModel.SelectedModel != null)
			{
				// For a selected customer with Id 42, the list keeps finished-good, non-deleted
				// products that have at least one non-deleted reference with CustomerId 42.
				ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == CustomersSearchListViewModel.SelectedModel.Entity.Id && !y.IsDeleted));
			}
		}

	}
}
