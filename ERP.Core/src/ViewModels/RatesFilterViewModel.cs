/*
 * Supplies the filters for rate lists. MixedFilterString is tested as a substring of each Rate's
 * Code and Description, each paired with a localized label.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class RatesFilterViewModel : BaseFilterViewModel<RateModel, Rate>
	{
		public RatesFilterViewModel(Action filter) : base(filter)
		{
		}

		/// <summary>
		/// The whole list is recreated on each call, and the advanced-filters flag is ignored.
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<Rate>>
			{
				new FilterableField<Rate>(rate => rate.Code.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
				new FilterableField<Rate>(rate => rate.Description.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
			};
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}
	}
}
