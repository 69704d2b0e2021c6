/*
 * Builds the quote filter predicates for document number, customer reference, customer, date
 * range, status and BOM, all bound to one QuoteFilterModel. Most predicates capture that model and
 * read its values when the query runs, so they need no rebuild. The status predicate, however, is
 * chosen by value at build time, which is why UpdateFilterableFields rebuilds it.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.Quotes;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc/>
    public class QuotesFilterViewModel : BaseFilterViewModel<QuoteModel, Quote>
    {
        public QuotesFilterViewModel(Action filter) : base(filter,  true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => AdvancedFilter = new QuotesAdvancedFilter(this));
            var filterModel = new QuoteFilterModel(null);

            HasCustomFilterableExpression = true;

            // A null or 0 customer or BOM Id, or a null start or end date, makes that predicate
            // pass every quote. Once a start date is set, a quote matches only if its Date is on
            // or after it. The BOM filter matches a quote when any of its rows has a product with
            // a BOM of that Id.
            FilterableFields = new List<FilterableField<Quote>>
                {
                    new FilterableField<Quote>(quote => quote.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), true, false, null),
                    new FilterableField<Quote>(quote => quote.CustomerReference.Contains(MixedFilterString), Resources.Entities_Order_Properties_CustomerReference_Label, true, false, null),
                    new FilterableField<Quote>(quote => (filterModel.CustomerId == null )  || filterModel.CustomerId == 0 || quote.CustomerId == filterModel.CustomerId , Resources.Entities_Default_Properties_Customer_Label, true, true),
                    new FilterableField<Quote>(quote => (quote.Date >= filterModel.StartDate && filterModel.StartDate != null) || filterModel.StartDate == null, Resources.Entities_Default_Properties_From_Label, false, true),
                    new FilterableField<Quote>(quote => (quote.Date <= filterModel.EndDate && filterModel.EndDate != null) || filterModel.EndDate == null, Resources.Entities_Default_Properties_To_Label, false, true),
                    new FilterableField<Quote>(_getIsClosedExpression(filterModel), Resources.Entities_Default_Properties_Status_Label, true, true),
                    new FilterableField<Quote>(quote => (filterModel.BomId == null)  || filterModel.BomId == 0 || quote.QuoteRows.Any(quoteRow => quoteRow.Product.Boms.Any(bom => bom.Id == filterModel.BomId)), Resources.Boms_BomNotesSummary_Bom, false, true),
                };

            FilterModel = filterModel;

        }

        public override void UpdateFilterableFields()
        {
            var filterModel = (QuoteFilterModel)FilterModel;
            // Index 5 is the status field, the sixth entry in the list built above; adding a field
            // before it would shift that index.
            FilterableFields[5].Predicate = _getIsClosedExpression(filterModel);
        }

        private Expression<Func<Quote, bool>> _getIsClosedExpression(QuoteFilterModel filterModel)
        {
            // Null, 0 or any Id other than Open and Close gives a predicate that keeps every
            // quote. Open keeps quotes with at least one non-deleted row that is not closed. Close
            // keeps quotes whose non-deleted rows are all closed, which also holds for a quote
            // with none. For a quote with one closed row and one open row, Open matches and Close
            // does not.
            if (filterModel.StatusId != null)
            {
                if ((filterModel.StatusId != 0))
                {
                    if (filterModel.StatusId == QuoteFilterModel.Open)
                    {
                        return x => x.QuoteRows.Where(y => !y.IsDeleted).Any(y => !y.IsClosed); ;
                    }
                    else if (filterModel.StatusId == QuoteFilterModel.Close)
                    {
                        return x => x.QuoteRows.Where(y => !y.IsDeleted).All(y => y.IsClosed); ;
                    }
                }
            }
            return x => true;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }

}
