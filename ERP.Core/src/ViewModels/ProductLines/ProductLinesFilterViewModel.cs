/*
 * Sets the filter fields for the editable product line list. Code, ExternalCode and Description
 * are each matched by substring against MixedFilterString. The filter action is handed to the base
 * class.
 */
using ERP.Core.Models;
using ERP.Database;
using LinqKit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductLinesFilterViewModel : BaseFilterViewModel<ProductLineModel, ProductLine>
    {
        public ProductLinesFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The fields are rebuilt on every call, so the labels are fetched again from the
            // current resources. The shouldLoadAdvancedFilters flag is not read here.
            FilterableFields = new List<FilterableField<ProductLine>>()
            {
                new FilterableField<ProductLine>(productLine => productLine.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<ProductLine>(productLine => productLine.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<ProductLine>(productLine => productLine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }

        /// <summary>
        /// Culture changes are ignored here; the labels refresh only when InitializeViewModel runs
        /// again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
