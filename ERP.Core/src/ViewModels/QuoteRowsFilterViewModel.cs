/*
 * Supplies the quote-row list with a single active filter field that keeps rows whose product's
 * Description1 contains the mixed filter text, labelled with the default code label resource. The
 * culture-change handler is empty, so the label is read only once, when InitializeViewModel builds
 * the list.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class QuoteRowsFilterViewModel : BaseFilterViewModel<QuoteRowModel, QuoteRow>
    {
        public QuoteRowsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambda reads MixedFilterString each time it is evaluated, so every filter run
            // uses the text current at that moment; the shouldLoadAdvancedFilters argument is not
            // consulted.
            FilterableFields = new List<FilterableField<QuoteRow>>{
                new FilterableField<QuoteRow>(quoteRow => quoteRow.Product.Description1.Contains(this.MixedFilterString),  App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true)
            };
        }

        #region Events
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        #endregion
    }
}
