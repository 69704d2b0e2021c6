using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model to filter CreditNoteReason entities.
    /// </summary>
    internal class CreditNoteReasonsFilterViewModel : BaseFilterViewModel<CreditNoteReasonModel,CreditNoteReason>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CreditNoteReasonsFilterViewModel.
		/// </summary>
		/// <param name="filterAction"></param>
		public CreditNoteReasonsFilterViewModel(Action filterAction) : base(filterAction)
		{
		}

		#endregion Constructors

		#region Methods

		#region Public

		/// <summary>
		/// Initialize CreditNoteReasonsFilterViewModel.
		/// </summary>
		/// <param name="shouldLoadAdvancedFilters">Check if CreditNoteReasonsFilterViewModel should load advancedFilters</param>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Search on code or description by substring with the same MixedFilterString; the
			// fields are rebuilt on each call.
			FilterableFields = new List<FilterableField<CreditNoteReason>>()
			{
				new FilterableField<CreditNoteReason>(CreditNoteReason => CreditNoteReason.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
				new FilterableField<CreditNoteReason>(CreditNoteReason => CreditNoteReason.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
			};
		}

		#endregion Public

		#endregion Methods
	}
}
