/*
 * Offers a checkable list of product groups whose material's product type name is one of two
 * literal values. The constructor fills the list. Each item gets _updateAction as its callback, so
 * ticking or unticking an item raises a change for SelectedProductGroupsCodes. That property is
 * recomputed on each read from the currently selected items, formats each as "(code) description",
 * and joins them with " - ".
 */
using ERP.Core.UserControls;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
namespace ERP.Core.ViewModels.ProductCategories
{
	public class ProductGroupsSelectionViewModel : BaseViewModel
	{
		// ProductGroupsItems collection
		private ObservableCollection<ProductGroupsItems> _productGroupsItems;
		public ObservableCollection<ProductGroupsItems> ProductGroupsItems
		{
			get
			{
				if (_productGroupsItems is null)
				{
					_productGroupsItems = new ObservableCollection<ProductGroupsItems>();
				}
				return _productGroupsItems;
			}
			set
			{
				_productGroupsItems = value;
				NotifyPropertyChanged(nameof(ProductGroupsItems));
			}
		}

		/// <summary>
		/// Nothing is cached. Each read re-walks the whole collection, so the result always matches
		/// the current IsSelected flags.
		/// </summary>
		public string SelectedProductGroupsCodes => this.ProductGroupsItems.Where(x => x.IsSelected).Select(x => $"({x.ProductGroup.Code}) {x.ProductGroup.Description}").JoinWith(" - ");

		public ProductGroupsSelectionViewModel() : base(false)
		{
			BuildProductCategoriesItems();
		}
		/// <summary>
		/// Appends to the existing collection and never clears it. Calling it again adds a second
		/// item for each group.
		/// </summary>
		public void BuildProductCategoriesItems()
		{
			// Only ids are fetched here. Each ProductGroupsItems then runs its own query to load
			// the full, untracked group.
			List<int> productGroupsIds = DbContext.ProductGroups.Where(x => !x.IsDeleted && (x.Material.ProductTypeIdComboBoxItem.Name == "Clichè" || x.Material.ProductTypeIdComboBoxItem.Name == "Fustella"))
																				   .Select(x => x.Id)
																				   .ToList();

			foreach (int productGroupId in productGroupsIds)
			{
				// Ids for which IsNullOrZero is true are skipped and get no item.
				if (MathExtensions.IsNullOrZero(productGroupId)) continue;

				var item = new ProductGroupsItems(productGroupId, _updateAction);
				this.ProductGroupsItems.Add(item);
			}

			// Raised once after the build, so a bound view picks up the text for the newly built
			// list.
			NotifyPropertyChanged("SelectedProductGroupsCodes");
		}

		private void _updateAction()
		{
			NotifyPropertyChanged(nameof(SelectedProductGroupsCodes));
		}
	}
}
