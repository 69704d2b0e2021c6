/*
 * Defines the text filters for contract lists. MixedFilterString is matched against the contract
 * Code, the Date rendered as text, and the Name1 of the customer reached through the Customer
 * navigation property. Each field is shown under a localized label.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
	public class ContractsFilterViewModel : BaseFilterViewModel<ContractModel, Contract>
	{
		#region Constructors

		public ContractsFilterViewModel(Action filter) : base(filter)
		{
		}

		#endregion

		#region Methods

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<Contract>>
			{
				new FilterableField<Contract>(contract => contract.Code.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
				new FilterableField<Contract>(contract => contract.Date.ToString().Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
				new FilterableField<Contract>(contract => contract.Customer.Name1.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"), true),
			};
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion
	}
}
