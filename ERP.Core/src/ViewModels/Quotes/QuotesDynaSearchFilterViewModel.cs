/*
 * Supplies the quote search's filter options: a lazily built list of two filterable fields, each
 * pairing a localized label with an expression that keeps quotes whose text contains the shared
 * mixed filter string. The filter callback passed in goes to the base class, which runs the
 * search.
 */
namespace ERP.Core.ViewModels.Quotes
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    using ERP.Core.ViewModels.Base;
    using ERP.Database.DynaSearchs;

    public class QuotesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<QuoteDynaSearchItem>
    {
        private List<FilterableDynaSearchField<QuoteDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<QuoteDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once on first read and then cached. The expressions read MixedFilterString
                // from this instance when they are evaluated, so later edits to the filter text
                // take effect without rebuilding the list.
                if (_filterableFields is null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<QuoteDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<QuoteDynaSearchItem>((Expression<Func<QuoteDynaSearchItem, bool>>)(quote =>
                                quote.QuoteFullName.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.Default.Properties.DocumentNumber.Label")),

                        new FilterableDynaSearchField<QuoteDynaSearchItem>((Expression<Func<QuoteDynaSearchItem, bool>>)(quote =>
                                quote.CustomerName1.Contains(MixedFilterString)),
                            App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label")),
                    };
                }

                return _filterableFields;
            }
        }

        public QuotesDynaSearchFilterViewModel(Func<Task> filter)
            : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
