/*
 * Supplies the searchable fields for the product group budget list. A row matches when its code or
 * its description contains MixedFilterString. The filter delegate goes to the base class, and the
 * list view model passes its BuildList method for it.
 */
using ERP.Core.ViewModels.BomsViews;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductGroupBudgets
{
	public class ProductGroupBudgetsViewFilterViewModel : BaseViewFilterViewModel<ProductGroupBudgetItem>
	{
    private List<FilterableViewField<ProductGroupBudgetItem>> _filterableFields;
    public override List<FilterableViewField<ProductGroupBudgetItem>> FilterableFields
    {
			get
			{
        // Created on the first read and then reused. Each lambda reads MixedFilterString when it
        // is evaluated, so caching keeps the current filter text in effect.
        if(_filterableFields == null)
          _filterableFields = new List<FilterableViewField<ProductGroupBudgetItem>>
          {
            new FilterableViewField<ProductGroupBudgetItem>(ProductGroupBudget => ProductGroupBudget.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
            new FilterableViewField<ProductGroupBudgetItem>(ProductGroupBudget => ProductGroupBudget.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
          };
        return _filterableFields;
			}
    }

		/// <summary>
		/// The delegate must return a Task because it is typed Func&lt;Task&gt;.
		/// </summary>
		public ProductGroupBudgetsViewFilterViewModel(Func<Task> filter) : base(filter)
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
