/*
 * Builds the purchase-quote filter as a list of predicates over PurchaseQuote, each reading its
 * values from one PurchaseQuoteFilterModel that is then exposed as FilterModel.
 * InitializeViewModel creates the advanced filter control on the UI thread, builds the five
 * predicates and stores the model. UpdateFilterableFields relies on that stored model and swaps in
 * a fresh status predicate. The filter action given to the constructor is handed to the base
 * class.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Quotes;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuotesFilterViewModel : BaseFilterViewModel<PurchaseQuoteModel, PurchaseQuote>
    {
        public PurchaseQuotesFilterViewModel(Action filter) : base(filter)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Dispatcher.Invoke runs the creation on the UI thread and waits for it, so the
            // control exists before the predicates are built, even when this method is called from
            // another thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new UserControls.PurchaseQuotes.PurchaseQuotesAdvancedFilter(this);
            });

            // The predicates capture this same filterModel instance, so values bound to
            // FilterModel later are read each time the query runs.
            var filterModel = new PurchaseQuoteFilterModel();
            HasCustomFilterableExpression = true;
            // The status predicate must stay at index 4, because UpdateFilterableFields replaces
            // it by position.
            FilterableFields = new List<FilterableField<PurchaseQuote>>()
            {
                new FilterableField<PurchaseQuote>(purchaseQuote => purchaseQuote.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label")),
                new FilterableField<PurchaseQuote>(purchaseQuote =>
                    (filterModel.SupplierId == null || filterModel.SupplierId == 0 || purchaseQuote.SupplierId == filterModel.SupplierId), Resources.Entities_Properties_Suppliers_Label, true, true),
                new FilterableField<PurchaseQuote>(purchaseQuote => ((purchaseQuote.Date >= filterModel.StartDate) && filterModel.StartDate != null || filterModel.StartDate == null), Resources.Entities_Default_Properties_From_Label, false, true),
                new FilterableField<PurchaseQuote>(purchaseQuote => ((purchaseQuote.Date <= filterModel.EndDate) && filterModel.EndDate != null || filterModel.EndDate == null), Resources.Entities_Default_Properties_To_Label, false, true),
                new FilterableField<PurchaseQuote>(_getIsClosedExpression(filterModel), Resources.Entities_Default_Properties_Status_Label, true, true),
            };
            // Assigned only after the list is built; UpdateFilterableFields casts FilterModel to
            // PurchaseQuoteFilterModel, so it depends on this assignment.
            FilterModel = filterModel;
        }


        public override void UpdateFilterableFields()
        {
            PurchaseQuoteFilterModel filterModel = (PurchaseQuoteFilterModel)FilterModel;
            // The status check is rebuilt rather than read through the captured model, because it
            // picks a different expression depending on StatusId.
            FilterableFields[4].Predicate = _getIsClosedExpression(filterModel);
        }
        /// <summary>
        /// Open keeps quotes with at least one non-deleted row not yet closed; Close keeps quotes
        /// whose non-deleted rows are all closed. A quote with no live rows passes Close, since All
        /// is true on an empty set, and fails Open.
        /// </summary>
        private Expression<Func<PurchaseQuote, bool>> _getIsClosedExpression(PurchaseQuoteFilterModel filterModel)
        {
            // A null or 0 StatusId means no status filter.
            if (filterModel.StatusId != null && filterModel.StatusId != 0)
            {
                if (filterModel.StatusId == PurchaseQuoteFilterModel.Open)
                    return x => x.PurchaseQuoteRows.Where(y => !y.IsDeleted).Any(y => !y.IsClosed);
                if (filterModel.StatusId == PurchaseQuoteFilterModel.Close)
                    return x => x.PurchaseQuoteRows.Where(y => !y.IsDeleted).All(y => y.IsClosed);
            }
            // Any StatusId matching neither Open nor Close also falls through to this always-true
            // predicate.
            return x => true;
        }
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
