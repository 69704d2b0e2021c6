/*
 * Supplies the searchable fields for the cost center budget list. A row matches when its code or
 * its description contains MixedFilterString. The filter delegate given to the constructor goes to
 * the base class; the list view model passes its BuildList method as that delegate.
 */
using ERP.Core.ViewModels.BomsViews;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.CostCenterBudgets
{
	public class CostCenterBudgetsViewFilterViewModel : BaseViewFilterViewModel<CostCenterBudgetItem>
	{
    private List<FilterableViewField<CostCenterBudgetItem>> _filterableFields;
    public override List<FilterableViewField<CostCenterBudgetItem>> FilterableFields
    {
			get
			{
        // The list is built on the first read and then cached. Each lambda reads MixedFilterString
        // when it is evaluated, not when the list is created, so caching does not freeze the
        // filter text.
        if(_filterableFields == null)
          _filterableFields = new List<FilterableViewField<CostCenterBudgetItem>>
          {
            new FilterableViewField<CostCenterBudgetItem>(CostCenterBudget => CostCenterBudget.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
            new FilterableViewField<CostCenterBudgetItem>(CostCenterBudget => CostCenterBudget.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
          };
        return _filterableFields;
			}
    }

		/// <summary>
		/// The delegate must return a Task because it is typed Func&lt;Task&gt;.
		/// </summary>
		public CostCenterBudgetsViewFilterViewModel(Func<Task> filter) : base(filter)
    {
		}

		/// <summary>
		/// Nothing to prepare here, because FilterableFields creates its list lazily.
		/// </summary>
		public override void InitializeViewModel()
    {
		}
	}
}
