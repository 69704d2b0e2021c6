/*
 * Supplies the searchable fields for the product category budget list. A row matches when its code
 * or its description contains MixedFilterString. The constructor passes the filter delegate to the
 * base class; the list view model supplies its BuildList method for it.
 */
using ERP.Core.ViewModels.BomsViews;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductCategoryBudgets
{
	public class ProductCategoryBudgetsViewFilterViewModel : BaseViewFilterViewModel<ProductCategoryBudgetItem>
	{
    private List<FilterableViewField<ProductCategoryBudgetItem>> _filterableFields;
    public override List<FilterableViewField<ProductCategoryBudgetItem>> FilterableFields
    {
			get
			{
        // The list is built on the first read and cached. The lambdas read MixedFilterString each
        // time they are evaluated, so the cached list still uses the current filter text.
        if(_filterableFields == null)
          _filterableFields = new List<FilterableViewField<ProductCategoryBudgetItem>>
          {
            new FilterableViewField<ProductCategoryBudgetItem>(ProductCategoryBudget => ProductCategoryBudget.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
            new FilterableViewField<ProductCategoryBudgetItem>(ProductCategoryBudget => ProductCategoryBudget.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
          };
        return _filterableFields;
			}
    }

		/// <summary>
		/// The delegate must return a Task because it is typed Func&lt;Task&gt;.
		/// </summary>
		public ProductCategoryBudgetsViewFilterViewModel(Func<Task> filter) : base(filter)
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
