/*
 * Loads every non-deleted product group from DbContext as a selectable item and lets callers
 * attach a count to each group. Each item passes selection changes to the selection model's
 * UpdateAction before raising its own change notice.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	public class ProductGroupSelectionViewModel : BaseSelectionViewModel<ProductGroupSelectionItem>
	{
		public ProductGroupSelectionViewModel(string title): base(title) 
		{
			BuildItemsWrapper();
		}

		public override async Task BuildItems()
		{
			#region ProductGroups
			List<ProductGroup> productGroups = DbContext.ProductGroups.Where(x => !x.IsDeleted).ToList();
			foreach (ProductGroup productGroup in productGroups)
			{
				Items.Add(new ProductGroupSelectionItem(productGroup, UpdateAction));
			}
			#endregion
		}

		/// <summary>
		/// Each item's Count becomes the size of the group whose key equals its Id, or null when no
		/// group matches; with a single group 3→[a,b], item 3 gets 2 and every other item gets
		/// null.
		/// </summary>
		public void UpdateCount(List<IGrouping<int, int>> items)
		{
			foreach (var item in Items)
			{
				item.Count = items.Where(x => x.Key == item.Id).FirstOrDefault()?.Count();
			}
		}
	}

	public class ProductGroupSelectionItem : BaseSelectionItem
	{
		private bool _isSelected;
		private int? _count;

		public ProductGroup ProductGroup { get; set; }
		public override bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				// UpdateAction runs on every set, even when the value is unchanged, and before the
				// binding is notified.
				_isSelected = value;
				UpdateAction();
				NotifyPropertyChanged("IsSelected");
			}
		}
		public int? Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;
				NotifyPropertyChanged("Count");
			}
		}

		public System.Action UpdateAction { get; set; }

		public override string DisplayMemberPath
		{
			get
			{
				return ProductGroup.Code + " - " + ProductGroup.Description;
			}
		}

		public ProductGroupSelectionItem(ProductGroup productGroup, System.Action updateAction)
		{
			Id = productGroup.Id;
			ProductGroup = productGroup;
			UpdateAction = updateAction;
		}
	}
}
