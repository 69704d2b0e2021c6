using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Authentication;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components;
using Infralution.Localization.Wpf;
using LinqKit;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Orders Advanced Filter View Model.
	/// </summary>
	public class OrdersAdvancedFilterViewModel : BaseAdvancedFilterViewModel<OrderModel, ERP.Database.Order>
	{
		#region Public properties

		/// <summary>
		/// Gets or sets customers search list view model.
		/// </summary>
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			// Built on first read; the selection callback is hooked up only here, so a
			// CustomersSearchListViewModel assigned through the setter does not narrow
			// destinations or products.
			get
			{
				if (_customersSearchListViewModel == null)
				{
					_customersSearchListViewModel = new CustomersSearchListViewModel(Window);
					_customersSearchListViewModel.OnSelectedModelChanged = OnSelectedModelChanged;
				}
				return _customersSearchListViewModel;
			}

			set
			{
				_customersSearchListViewModel = value;
			}
		}

		/// <summary>
		/// Gets or sets qualities search list view model for the production quality field.
		/// </summary>
		public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
		{
			get
			{
				if (_productionQualitiesSearchListViewModel == null)
				{
					_productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
				}
				return _productionQualitiesSearchListViewModel;
			}

			set
			{
				_productionQualitiesSearchListViewModel = value;
			}
		}

		/// <summary>
		/// Gets or sets qualities search list view model for the request quality field.
		/// </summary>
		public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
		{
			get
			{
				if (_requestQualitiesSearchListViewModel == null)
				{
					_requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
				}
				return _requestQualitiesSearchListViewModel;
			}

			set
			{
				_requestQualitiesSearchListViewModel = value;
			}
		}

		/// <summary>
		/// Gets or sets custoemrs destinations search list view model for filtering based in the selected customer.
		/// </summary>
		public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
		{
			get
			{
				if (_customersDestinationsSearchListViewModel == null)
				{
					_customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
				}
				return _customersDestinationsSearchListViewModel;
			}

			set
			{
				_customersDestinationsSearchListViewModel = value;
			}
		}

		/// <summary>
		/// Gets products search list view model for filtering based in the selected customer.
		/// </summary>
		public ProductsSearchListViewModel ProductsSearchListViewModel
		{
			// Read-only and created on first access; OnSelectedModelChanged reaches it through
			// this getter, so it exists before its filters are rewritten.
			get
			{
				if (_productsSearchListViewModel == null)
				{
					_productsSearchListViewModel = new ProductsSearchListViewModel(Window);
				}
				return _productsSearchListViewModel;
			}
		}

		/// <summary>
		/// Gets or sets Order Type combo items.
		/// </summary>
		public Dictionary<int, string> OrderTypeComboItems
		{
			get
			{
				if (_orderTypeComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// The order type whose id is configured under this setting is left out of
						// the combo; the setting must hold an int or GetValue fails.
						int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
						// Only non-deleted items of the "OrderTypes" combo are listed, keyed by id
						// with the localized name; text is resolved once and cached, so a later
						// culture change does not refresh it.
						_orderTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, new List<string>() { "ComboBox" }).Select(x => new { x.Id, Resource = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Resource);
					}
				}

				return _orderTypeComboItems;
			}
		}

		/// <summary>
		/// Gets or sets Orders Editable List Filters combo items.
		/// </summary>
		public Dictionary<int, string> OrdersEditableListFilterComboItems
		{
			get
			{
				if (_ordersEditableListFilterComboItems == null)
				{
					using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
					{
						// Same pattern as the order types: non-deleted "OrdersEditableListFilters"
						// items, cached after the first read.
						_ordersEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", new List<string>() { "ComboBox" }).Select(x => new { x.Id, Resource = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Resource);
					}
				}

				return _ordersEditableListFilterComboItems;
			}
		}

		/// <summary>
		/// Gets user combo items.
		/// </summary>
		public Dictionary<int, string> UserComboItems
		{
			get
			{
				if (_userComboItems == null)
				{
					using (UserModel userModel = new UserModel())
					{
						// Only users not marked deleted are listed; a null username becomes an
						// empty string, so the combo never shows a null entry.
						_userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
					}
				}

				return _userComboItems;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Parameters constructor.
		/// </summary>
		public OrdersAdvancedFilterViewModel(BaseFilterViewModel<OrderModel, ERP.Database.Order> filterViewModel) : base(filterViewModel)
		{
		}

		#endregion

		#region Base methods

		/// <summary>
		/// Changes the culture details.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="args"></param>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Filter based in the selected customer
		/// </summary>
		/// <param name="customerModel"></param>
		private void OnSelectedModelChanged(CustomerModel customerModel)
		{
			// The destination and product filters are cleared and rebuilt from scratch on every
			// customer change, so the conditions of an earlier customer never pile up.
			this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
			// The not-deleted condition is added again after the clear, because Clear also removed
			// it.
			this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);

			this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
			this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
			
			// With no customer selected, only the not-deleted condition is left, so every
			// destination and product becomes selectable again.
			if (customerModel != null)
			{
				// Restricts destinations to those owned by the chosen customer.
				this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
				// A product qualifies only if it has a non-deleted reference to the chosen
				// customer; products with no customer reference are excluded.
				this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == customerModel.Entity.Id && !y.IsDeleted));
			}
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Customers search list view model.
		/// </summary>
		private CustomersSearchListViewModel _customersSearchListViewModel;

		/// <summary>
		/// Qualities search list view model for production quality field.
		/// </summary>
		private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

		/// <summary>
		/// Qualities search list view model for request quality field.
		/// </summary>
		private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;

		/// <summary>
		/// Customers destinations search list view model for filtering based in the selected customer.
		/// </summary>
		private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;

		/// <summary>
		///  Products search list view model for filtering based in the selected customer.
		/// </summary>
		private ProductsSearchListViewModel _productsSearchListViewModel;

		/// <summary>
		/// Order Type combo items.
		/// </summary>
		private Dictionary<int, string> _orderTypeComboItems;

		/// <summary>
		/// Orders Editable List Filters combo items.
		/// </summary>
		private Dictionary<int, string> _ordersEditableListFilterComboItems;

		/// <summary>
		/// User combo items.
		/// </summary>
		private Dictionary<int, string> _userComboItems;

		#endregion
	}
}
