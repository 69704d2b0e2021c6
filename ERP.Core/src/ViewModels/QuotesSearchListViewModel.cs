/*
 * Configures a searchable, paged list of quotes. InitializeViewModel sets customer-based access
 * paths, creates a filter view model, builds a query over Quotes that includes four navigations
 * and keeps only quotes with a customer, and wraps the query in a paginator with a sorter over
 * seven fields. Each entity is shown as a QuoteModel, no row opens a window, and sorting rebuilds
 * the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Quotes;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class QuotesSearchListViewModel : BaseSearchListViewModel<QuoteModel, Quote>
    {
        private bool disposedValue;

        #region Constructors

        public QuotesSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow, true)
        {
        }

        public QuotesSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow, true)
        {
        }

        #endregion Constructors

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each Guest path is a dotted property path from Quote, e.g. the first is
            // "Customer.SalesAgentId". The last one points at the quote's own CustomerId.
            GuestSalesAgent1Path = nameof(Quote.Customer) + "." + nameof(Customer.SalesAgentId);
            GuestSalesAgent2Path = nameof(Quote.Customer) + "." + nameof(Customer.SalesAgent2Id);
            GuestCommercial1Path = nameof(Quote.Customer) + "." + nameof(Customer.CommercialId);
            GuestCommercial2Path = nameof(Quote.Customer) + "." + nameof(Customer.Commercial2Id);
            GuestCommercial3Path = nameof(Quote.Customer) + "." + nameof(Customer.Commercial3Id);
            GuestCustomerPath = nameof(Quote.CustomerId);

            // The filter view model receives a callback, so changing a filter re-runs Filter on
            // this list.
            FilterViewModel = new QuotesFilterViewModel(() => Filter());

            // These includes cover every navigation reached by the sortable fields below.
            var IncludesForQueryBuilder = new List<string>()
            {
                nameof(Quote.Customer),
                nameof(Quote.PaymentMethod),
                nameof(Quote.CarriageType),
                nameof(Quote.TransportType)
            };

            IQueryBuilder<Quote> queryBuilder = new QueryBuilder<Quote>(
                dbSet: DbContext.Quotes,
                includes: IncludesForQueryBuilder);

            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // The first expression matches every row, so only this one narrows the query: quotes
            // without a customer are excluded.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.CustomerId != null);

            var fields = new List<SortableField<Quote>>()
            {
                new SortableField<Quote>(entity => entity.DocumentNumber, 2, 1),
                new SortableField<Quote>(entity => entity.Date, 2, 0),
                new SortableField<Quote>(entity => entity.Customer.Name1),
                new SortableField<Quote>(entity => entity.PaymentMethod.Description),
                new SortableField<Quote>(entity => entity.CarriageType.Description),
                new SortableField<Quote>(entity => entity.TransportType.Description),
                new SortableField<Quote>(entity => entity.Discount1),
            };

            Sorter<Quote> sorter = new Sorter<Quote>(fields);
            Paginator = new Paginator<Quote>(queryBuilder, 15, 7, sorter);
        }

        public override QuoteModel ModelBuilder(Quote entity)
        {
            return new QuoteModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new QuotesSearchList { DataContext = this });
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion IDisposable Support

        public override bool CanOpenWindow(QuoteModel model)
        {
            // Returning false for every model keeps rows in this list from opening a window.
            return false;
        }

        public override void Sort(SortableField<Quote> sortableField)
        {
            // The chosen field's direction is set on the paginator's sorter before the list is
            // rebuilt with ModelBuilder.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }

        #endregion Methods
    }
}
