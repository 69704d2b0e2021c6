/*
 * Defines the quick-filter predicates for the invoice search list. The list of fields is built
 * once, on first read, and then cached. Each predicate matches an InvoiceDynaSearchItem when one
 * of its text properties contains the base class's MixedFilterString. The Func<Task> filter given
 * to the constructor goes straight to the base class. InvoicesDynaSearchListViewModel passes its
 * own BuildList here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Invoices
{
    public class InvoicesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<InvoiceDynaSearchItem>
    {
        /// <summary>
        /// Holds the cached result of FilterableFields. It stays null until the getter first runs.
        /// </summary>
        private List<FilterableDynaSearchField<InvoiceDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<InvoiceDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built only once. The lambdas capture this and read MixedFilterString
                // each time they are evaluated, so the list does not need rebuilding when the
                // filter text changes.
                if (_filterableFields == null)
                {
                    // Each entry pairs a predicate with a localized label and a boolean flag for
                    // the base type. String.Contains is ordinal and case-sensitive, so "INV-12"
                    // matches "12" but does not match "inv".
                    _filterableFields = new List<FilterableDynaSearchField<InvoiceDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<InvoiceDynaSearchItem>(
                            item => item.DocumentNumber.Contains(this.MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                            true),

                        new FilterableDynaSearchField<InvoiceDynaSearchItem>(
                            item => item.DepositDescription.Contains(this.MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"),
                            true)
                    };
                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// Nothing is set up here because FilterableFields builds itself lazily.
        /// </summary>
        public override void InitializeViewModel()
        {
            
        }

        public InvoicesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {

        }
    }
}
