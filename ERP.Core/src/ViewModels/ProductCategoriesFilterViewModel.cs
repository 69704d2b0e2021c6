/*
 * Builds the text filter for product categories, matching the shared MixedFilterString against
 * code and description through predicates set in InitializeViewModel.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Text search over product category code and description.
    /// </summary>
    public class ProductCategoriesFilterViewModel : BaseFilterViewModel<ProductCategoryModel, ProductCategory>
    {
        public ProductCategoriesFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            #region Filterable Fields

            // Both entries pass true and then false as flags, unlike paper types, whose
            // description entry passes false. The lambdas read MixedFilterString when they are
            // evaluated, so a changed search string reaches the query without the list being
            // rebuilt.
            FilterableFields = new List<FilterableField<ProductCategory>>()
            {
                new FilterableField<ProductCategory> (productCategory => productCategory.Code.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),true,false),
                new FilterableField<ProductCategory> (productCategory => productCategory.Description.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),true,false)
            };

            #endregion
        }

        /// <summary>
        /// The body is empty, so a culture change triggers no extra work here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
