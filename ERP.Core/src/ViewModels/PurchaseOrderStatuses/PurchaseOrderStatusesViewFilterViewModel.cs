/*
 * Defines the search options for the purchase order status list. Both entries match the shared
 * MixedFilterString as a substring of the status Code or the status Description. There are no
 * group or toggle entries, and InitializeViewModel does nothing. The field list is built on first
 * read and then reused for every later filtering pass.
 */
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.PurchaseOrderStatuses
{
	public class PurchaseOrderStatusesViewFilterViewModel : BaseViewFilterViewModel<PurchaseOrderStatusItem>
	{
		private List<FilterableViewField<PurchaseOrderStatusItem>> _filterableFields;
		public override List<FilterableViewField<PurchaseOrderStatusItem>> FilterableFields
		{
			get
			{
				// The predicates read MixedFilterString at evaluation time, so the cached list
				// always tests the current search text.
				if (_filterableFields == null)
				{
					_filterableFields = new List<FilterableViewField<PurchaseOrderStatusItem>>
					{
						new FilterableViewField<PurchaseOrderStatusItem>(PurchaseOrderStatus => PurchaseOrderStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
						new FilterableViewField<PurchaseOrderStatusItem>(PurchaseOrderStatus => PurchaseOrderStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
					};
				}
				return _filterableFields;
			}
		}

		public PurchaseOrderStatusesViewFilterViewModel(System.Func<System.Threading.Tasks.Task> filter) : base(filter)
		{
		}

		public override void InitializeViewModel()
		{
		}
	}
}
