/*
 * Defines the search options for the customer status list. The Code and Description entries test
 * each row's text against the shared MixedFilterString. The two IsActive entries share one group
 * name, so they act as a pair: one keeps rows not marked inactive, the other keeps rows not marked
 * active. The list is built on first read and then reused.
 */
using ERP.Core.UserControls.CustomerStatuses;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.CustomerStatuses
{
	public class CustomerStatusesFilterViewModel : BaseViewFilterViewModel<CustomerStatusItem>
	{
		private List<FilterableViewField<CustomerStatusItem>> _filterableFields;
		public override List<FilterableViewField<CustomerStatusItem>> FilterableFields
		{
			get
			{
				// The predicates read MixedFilterString when they run, not when the list is built.
				// So caching the list once does not freeze the search text.
				if (_filterableFields == null)
				{
					_filterableFields = new List<FilterableViewField<CustomerStatusItem>>
					{
						new FilterableViewField<CustomerStatusItem>(CustomerStatus => CustomerStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
						new FilterableViewField<CustomerStatusItem>(CustomerStatus => CustomerStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
						new FilterableViewField<CustomerStatusItem>(item => item.IsActive != false, App.Resources.GetByKey("Entities.PurchaseCatalogsReport.Properties.Active.Label"), false, false, "IsActive"),
						new FilterableViewField<CustomerStatusItem>(item => item.IsActive != true, App.Resources.GetByKey("Entities.PurchaseCatalogsReport.Properties.NotActive.Label"), false, false, "IsActive"),
					};
				}
				return _filterableFields;
			}
		}

		public CustomerStatusesFilterViewModel(System.Func<System.Threading.Tasks.Task> filter) : base(filter)
		{
		}

		public override void InitializeViewModel()
		{
		}
	}
}
