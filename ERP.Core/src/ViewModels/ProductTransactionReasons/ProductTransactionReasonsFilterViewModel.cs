/*
 * Filters product transaction reasons. Each initialization replaces the filterable fields with two
 * matchers, which test whether the code or the description contains MixedFilterString. Each field
 * carries its localized label. The filter action and true go to the base constructor.
 */
using System;
using System.Collections.Generic;
namespace ERP.Core.ViewModels.ProductTransactionReasons
{
	public class ProductTransactionReasonsFilterViewModel : BaseFilterViewModel<Models.ProductTransactionReasonModel, Database.ProductTransactionReason>
	{
		public ProductTransactionReasonsFilterViewModel(Action filter) : base(filter, true) { }

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// A new list is assigned on every call. Any fields set earlier are discarded rather
			// than merged.
			FilterableFields = new List<FilterableField<Database.ProductTransactionReason>>
			{
				 new FilterableField<Database.ProductTransactionReason>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
				 new FilterableField<Database.ProductTransactionReason>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
			};
		}
	}
}
