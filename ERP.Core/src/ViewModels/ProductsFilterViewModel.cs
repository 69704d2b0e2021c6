using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the product lists: free text on code and descriptions, and the products'
    /// dimensions within a tolerance (ProductFilterModel).
    /// </summary>
    public class ProductsFilterViewModel : BaseFilterViewModel<ProductModel, Product>
    {
        public ProductsFilterViewModel(Action filter, bool shouldLoadAdvancedFilters = true)
            : base(filter, shouldLoadAdvancedFilters)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<Product>>
            {
                new FilterableField<Product>(product => product.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Product>(product => product.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label")),
                new FilterableField<Product>(product => product.Description2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), false),
                new FilterableField<Product>(product => product.Description3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), false),
            };

            FilterModel = new ProductFilterModel();
        }

        /// <summary>
        /// Products whose dimensions match the filter's: each dimension left null or zero is not
        /// checked; the tolerance is a percentage of the entered value (integer division, as the
        /// order rows' dimension finder), none meaning an exact match.
        /// </summary>
        public Expression<Func<Product, bool>> GetDimensionsExpression(ProductFilterModel filterModel)
        {
            int? dimension1 = filterModel?.Dimension1 == 0 ? null : filterModel?.Dimension1;
            int? dimension2 = filterModel?.Dimension2 == 0 ? null : filterModel?.Dimension2;
            int? dimension3 = filterModel?.Dimension3 == 0 ? null : filterModel?.Dimension3;
            int tollerance = filterModel?.Tollerance ?? 0;

            return product =>
                (dimension1 == null || (product.Dimension1 >= dimension1 - (dimension1 * tollerance) / 100 && product.Dimension1 <= dimension1 + (dimension1 * tollerance) / 100)) &&
                (dimension2 == null || (product.Dimension2 >= dimension2 - (dimension2 * tollerance) / 100 && product.Dimension2 <= dimension2 + (dimension2 * tollerance) / 100)) &&
                (dimension3 == null || (product.Dimension3 >= dimension3 - (dimension3 * tollerance) / 100 && product.Dimension3 <= dimension3 + (dimension3 * tollerance) / 100));
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
