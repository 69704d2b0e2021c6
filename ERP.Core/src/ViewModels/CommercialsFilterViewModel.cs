/*
 * Provides the text filters for commercial lists. MixedFilterString is matched as a substring
 * against each Commercial's Code and Description, and each field is shown under a localized label.
 * The filter callback is handed to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class CommercialsFilterViewModel : BaseFilterViewModel<CommercialModel, Commercial>
	{
		public CommercialsFilterViewModel(Action filter) : base(filter)
		{
		}

		/// <summary>
		/// Each call replaces FilterableFields outright. The optional advanced-filters flag has no
		/// effect in this override.
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<Commercial>>
			{
				new FilterableField<Commercial>(commercial => commercial.Code.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
				new FilterableField<Commercial>(commercial => commercial.Description.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
			};
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}
	}
}
