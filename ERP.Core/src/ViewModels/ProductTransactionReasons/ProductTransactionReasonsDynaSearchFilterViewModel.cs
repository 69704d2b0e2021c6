/*
 * Supplies the quick-search fields for transaction reason search items. Each field pairs a test
 * that a property contains MixedFilterString with a localized label. The FilterableFields getter
 * builds the list on first read, and the filter callback is handed to the base class.
 */
using ERP.Core.UserControls.ProductTransactionReasons;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductTransactionReasons
{
    /// <summary>
    /// Quick-search filter for transaction reasons on Code and Description; the Description label
    /// comes from the Product resource key.
    /// </summary>
    public class ProductTransactionReasonsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductTransactionReasonDynaSearchItem>
    {
        /// <summary>
        /// Stays null until FilterableFields is first read.
        /// </summary>
        List<FilterableDynaSearchField<ProductTransactionReasonDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<ProductTransactionReasonDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once and cached, so the labels keep the culture from their first use.
                if (_filterableFields == null)
                {
                    // Caching the predicates is fine because each lambda reads MixedFilterString
                    // when it runs, not when it is built. Typing a new search string therefore
                    // changes the results without rebuilding the list.
                    _filterableFields = new List<FilterableDynaSearchField<ProductTransactionReasonDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<ProductTransactionReasonDynaSearchItem>(ProductTransactionReason=> ProductTransactionReason.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableDynaSearchField<ProductTransactionReasonDynaSearchItem>(ProductTransactionReason=> ProductTransactionReason.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label")),
                    };
                }

                return _filterableFields;
            }
        }

        public ProductTransactionReasonsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Left empty because the fields are created in the FilterableFields getter, not here.
        /// </summary>
        public override void InitializeViewModel()
        {
        
        }
    }
}
