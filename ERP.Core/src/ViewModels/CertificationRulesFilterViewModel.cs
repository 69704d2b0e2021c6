/*
 * Defines the free-text filter for the certification rules list. InitializeViewModel builds the
 * filterable fields, each a predicate testing whether one column contains MixedFilterString. The
 * action passed to the constructor is handed on to the base filter view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class CertificationRulesFilterViewModel: BaseFilterViewModel<CertificationRuleModel, CertificationRule>
	{
		public CertificationRulesFilterViewModel(Action filter) : base(filter, true) { }

		public override void InitializeViewModel(Boolean shouldLoadAdvancedFilters = true)
		{
			// All three fields start checked, so the free text is matched against credit group,
			// transaction type and product group together.
			FilterableFields = new List<FilterableField<ERP.Database.CertificationRule>>()
			{
				new FilterableField<ERP.Database.CertificationRule>(
					certificationRule => certificationRule.CreditGroup.Contains(MixedFilterString),
					Resources.Entities_ProductTransaction_Properties_CreditGroup_Label,
					isActive: true
				),
				new FilterableField<ERP.Database.CertificationRule>(
					certificationRule => certificationRule.TransactionType.Description.Contains(MixedFilterString),
					Resources.Entities_ProductTransaction_Properties_TransactionType_Label,
					isActive: true
				),
				new FilterableField<ERP.Database.CertificationRule>(
					certificationRule => certificationRule.ProductGroup.Description.Contains(MixedFilterString),
					Resources.Entities_Product_Properties_ProductGroup_Label,
					isActive: true
				),
			};
		}

		/// <summary>
		/// The override is empty, so a culture change triggers nothing here; the field labels are
		/// read from resources only when InitializeViewModel runs.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(Object target, PropertyChangedEventArgs args) { }
	}
}
