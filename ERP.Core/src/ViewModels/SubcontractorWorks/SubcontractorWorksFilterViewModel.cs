/*
 * Builds the free-text filter fields for subcontractor works, each pairing a predicate with a
 * localized label. The predicates read MixedFilterString each time they are evaluated, so later
 * text changes apply without rebuilding the list of fields.
 */
using System;
using System.Collections.Generic;
namespace ERP.Core.ViewModels.SubcontractorWorks
{
	/// <summary>
	/// Filter for subcontractor works; the typed text is matched in the code, the description or the supplier's name.
	/// </summary>
	public class SubcontractorWorksFilterViewModel : BaseFilterViewModel<Models.SubcontractorWorkModel, Database.SubcontractorWork>
	{
		public SubcontractorWorksFilterViewModel(Action filter) : base(filter, true) { }

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// The supplier match goes through the Supplier navigation property. The
			// shouldLoadAdvancedFilters argument is not read here.
			FilterableFields = new List<FilterableField<Database.SubcontractorWork>>
			{
				 new FilterableField<Database.SubcontractorWork>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
				 new FilterableField<Database.SubcontractorWork>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
				 new FilterableField<Database.SubcontractorWork>(entity => entity.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label")),
			};
		}
	}
}
