/*
 * Defines the fields a quote row search can be filtered on. Each field pairs a predicate, which
 * tests whether one property of a QuoteRowDynaSearchItem contains the shared filter text, with a
 * label read from the application resources and further flags. The base class receives, at
 * construction, the delegate it runs to reload results. The field list is built on its first read
 * and cached.
 */
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.QuoteRows
{
    /// <summary>
    /// Filter definitions for the quote row search; each field matches the shared mixed filter text
    /// against one property.
    /// </summary>
    public class QuoteRowsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<QuoteRowDynaSearchItem>
    {
        /// <summary>
        /// Stays null until FilterableFields is first read; after that it holds the one list every
        /// later read returns.
        /// </summary>
        private List<FilterableDynaSearchField<QuoteRowDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<QuoteRowDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built once and reused, and each predicate reads MixedFilterString
                // when it runs, so changes to the text apply without rebuilding the list.
                if (_filterableFields == null)
                {
                    // Each predicate uses string Contains, which is ordinal and case-sensitive, so
                    // the filter "abc" matches "xabcx" but not "ABC". Five fields are built; three
                    // pass true and two pass false as the first flag after the label.
                    _filterableFields = new List<FilterableDynaSearchField<QuoteRowDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<QuoteRowDynaSearchItem>(
                                delivery => delivery.QuoteFullName.Contains(MixedFilterString),
                                App.Resources.GetByKey("Entities.Default.Properties.DocumentNumber.Label"),
                                true,
                                false,
                                null
                        ),
                        new FilterableDynaSearchField<QuoteRowDynaSearchItem>(
                                delivery => delivery.CustomerName1.Contains(MixedFilterString),
                                App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"),
                                false,
                                false,
                                null
                        ),
                        new FilterableDynaSearchField<QuoteRowDynaSearchItem>(
                                delivery => delivery.ProductGroupDescription.Contains(MixedFilterString),
                                App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"),
                                false,
                                false,
                                null
                        ),
                        new FilterableDynaSearchField<QuoteRowDynaSearchItem>(
                                delivery => delivery.ProductCode.ToString().Contains(MixedFilterString),
                                App.Resources.GetByKey("Entities.Product.Properties.Code.Label"),
                                true,
                                false,
                                null
                        ),
                        new FilterableDynaSearchField<QuoteRowDynaSearchItem>(
                                delivery => delivery.Description1.Contains(MixedFilterString),
                                App.Resources.GetByKey("Entities.Quality.Properties.Product.Label"),
                                true,
                                false,
                                null
                        )

                    };
                }
                // Every read after the first returns this same list instance, so any change a
                // caller makes to it is seen by all later readers.
                return _filterableFields;
            }
        }

        #region CONSTRUCTOR

        /// <summary>
        /// The filter delegate passed here is what the base runs to reload the list when the filter
        /// changes.
        /// </summary>
        public QuoteRowsDynaSearchFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }
        #endregion

        /// <summary>
        /// Left empty because the filter fields need no setup beyond the lazy build in
        /// FilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
            
        }
    }
}
