/*
 * Filters contract rows by matching MixedFilterString against the text form of each row's
 * Quantity, shown under the quantity label from the Resources class.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
	internal class ContractRowsFilterViewModel : BaseFilterViewModel<ContractRowModel, ContractRow>
	{
		#region Constructors

		public ContractRowsFilterViewModel(Action filterAction) : base(filterAction)
		{
		}

		#endregion

		#region Methods

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<ContractRow>>
			{
				new FilterableField<ContractRow>(contractRow => contractRow.Quantity.ToString().Contains(MixedFilterString),
					Resources.Entities_CustomerRow_Properties_Quantity_Label, true)
			};
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion
	}
}
