/*
 * Backs the advanced filter panel of the product stock view with lookups built on demand. The
 * search lists for suppliers, product groups, product categories, customers and product lines are
 * each created on first read with this view model's Window. Two combo sources map status and
 * business unit Ids to "Code - Description" text, read once from non-deleted records and kept for
 * the life of the view model. The constructor only hands the filter view model to the base class.
 */
using ERP.Core.UserControls.ProductCategories;
using ERP.Core.UserControls.ProductGroups;
using ERP.Core.UserControls.Suppliers;
using ERP.Core.ViewModels.ProductLines;
using ERP.Database.Views;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.UserControls.Customers;

namespace ERP.Core.ViewModels.ProductStocksView
{
    public class ProductStocksViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<ProductItem>
    {
		/// <summary>
		/// Has a public setter, unlike the group, category and product line lists, so it can be
		/// replaced from outside.
		/// </summary>
		private SuppliersSearchListViewModel _suppliersSearchListViewModel;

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
			set
			{
				_suppliersSearchListViewModel = value;
			}
		}

		private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;

		public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
		{
			get
			{
				if (_productGroupsSearchListViewModel == null)
				{
					_productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
				}
				return _productGroupsSearchListViewModel;
			}
		}

		private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

		public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
		{
			get
			{
				if (_productCategoriesSearchListViewModel == null)
				{
					_productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);
				}
				return _productCategoriesSearchListViewModel;
			}
		}

		private CustomersSearchListViewModel _CustomersSearchListViewModel;

		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				if (_CustomersSearchListViewModel == null)
				{
					_CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
				}
				return _CustomersSearchListViewModel;
			}
			set
			{
				_CustomersSearchListViewModel = value;
			}
		}

		private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;

		public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
		{
			get
			{
				if (_productLinesDynaSearchList == null)
				{
					_productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Window);
					// CanAddPermission is turned off once, when the list is first created.
					_productLinesDynaSearchList.CanAddPermission = false;
				}
				return _productLinesDynaSearchList;
			}
		}

		/// <summary>
		/// Filled on first read and never refreshed, so statuses added or removed later are not
		/// shown until a new view model is built.
		/// </summary>
		private Dictionary<int, string> _productStatusComboItems;
		public Dictionary<int, string> ProductStatusComboItems
		{
			get
			{
				if (_productStatusComboItems == null)
				{
					using (var productStatusModel = new ProductStatusModel())
					{
						// ToDictionary runs inside the using block, so all rows are loaded before
						// the model is disposed; if no rows match, the result is an empty
						// dictionary.
						_productStatusComboItems = productStatusModel
							.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}

				}
				return _productStatusComboItems;
			}
		}

		private Dictionary<int, string> _businessUnitsComboItems;
		public Dictionary<int, string> BusinessUnitsComboItems
		{
			get
			{
				if (_businessUnitsComboItems == null)
				{
					using (var businessUnitModel = new BusinessUnitModel())
					{
						// Follows the same pattern as the status combo: it maps the Ids of
						// non-deleted business units to "Code - Description" and loads them once.
						_businessUnitsComboItems = businessUnitModel
							.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _businessUnitsComboItems;
			}
		}

		public ProductStocksViewAdvancedFilterViewModel(ProductStocksViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }

    }
}
