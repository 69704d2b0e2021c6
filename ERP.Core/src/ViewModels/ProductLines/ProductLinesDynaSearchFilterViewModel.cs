/*
 * Defines the text filters for the product line search list. Code, ExternalCode and Description
 * are each matched by substring against MixedFilterString. The filter callback goes to the base
 * class; the product line search list passes its BuildList method here.
 */
using ERP.Core.UserControls.Products;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductLinesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductLinesDynaSearchItem>
    {
        List<FilterableDynaSearchField<ProductLinesDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<ProductLinesDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built on the first read and cached, so the labels are resolved only
                // once. The lambdas read MixedFilterString when they are evaluated, not when they
                // are created, so later changes to the filter text still take effect.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<ProductLinesDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<ProductLinesDynaSearchItem>(productLine=> productLine.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableDynaSearchField<ProductLinesDynaSearchItem>(productLine=> productLine.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableDynaSearchField<ProductLinesDynaSearchItem>(productLine=> productLine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))

                    };
                }

                return _filterableFields;
            }
        }

        public ProductLinesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// No extra setup is done here, because the fields come from the lazy property above.
        /// </summary>
        public override void InitializeViewModel()
        {

        }
    }
}
