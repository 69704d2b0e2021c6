/*
 * Supplies the simple filter for product statuses: InitializeViewModel sets FilterableFields to
 * two text fields that match the shared MixedFilterString against a status's code or its
 * description.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    internal class ProductStatusFilterViewModel : BaseFilterViewModel<ProductStatusModel, ProductStatus>
    {
        public ProductStatusFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each predicate reads MixedFilterString when it is evaluated, not when this list is
            // built, and matches it as a substring through Contains, so part of a code or
            // description is enough.
            FilterableFields = new List<FilterableField<ProductStatus>>()
            {
              new FilterableField<ProductStatus>(productStatus  => productStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false),
              new FilterableField<ProductStatus>(productStatus => productStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true, false),
            };
        }
    }
}
