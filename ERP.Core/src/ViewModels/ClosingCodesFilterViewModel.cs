/*
 * Provides the text filters for closing-code lists. Each filterable field pairs a predicate that
 * tests whether the entity's Code or Description contains MixedFilterString with a localized label
 * from App.Resources. The filter action given to the constructor goes to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class ClosingCodesFilterViewModel : BaseFilterViewModel<ClosingCodeModel, ClosingCode>
	{
		public ClosingCodesFilterViewModel(Action filter) : base(filter)
		{
		}

		/// <summary>
		/// Builds a new FilterableFields list on every call. The shouldLoadAdvancedFilters argument
		/// is not read here.
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<ClosingCode>>
			{
				new FilterableField<ClosingCode>(closingCode => closingCode.Code.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
				new FilterableField<ClosingCode>(closingCode => closingCode.Description.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
			};
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}
	}
}
