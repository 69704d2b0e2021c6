/*
 * Backs the search list used to look up purchase quotes. The constructors only forward an optional
 * id and window to the base, and all setup lives in InitializeViewModel. That setup mirrors the
 * editable list: a filter view model whose callback reruns Filter, a query with eager includes and
 * a supplier condition, sortable columns and a paginator. Unlike the editable list, it does not
 * load data itself. GetSearchListWindow hosts a PurchaseQuotesSearchList bound to this instance,
 * and Sort changes a column's direction before rebuilding the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.ViewModels.Quotes;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel que define las propiedades y métodos necesarios para la vista
    /// donde se visualizarán las lista de las PurchaseQuotes
    /// </summary>
    public class PurchaseQuotesSearchListViewModel : BaseSearchListViewModel<PurchaseQuoteModel, PurchaseQuote>
    {
        #region Constructors
        /// <summary>
        /// The id is handed to the base constructor unchanged.
        /// </summary>
        public PurchaseQuotesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public PurchaseQuotesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }
        #endregion

        #region Methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new PurchaseQuotesFilterViewModel(() => { Filter(); });

            // Quote rows are not included here, since this list only shows header fields.
            var navigationProperties = new List<string>
            {
                nameof(PurchaseQuote.Supplier),
                nameof(PurchaseQuote.PaymentMethod),
                nameof(PurchaseQuote.CarriageType),
                nameof(PurchaseQuote.TransportType),
            };

            IQueryBuilder<PurchaseQuote> queryBuilder =
                new QueryBuilder<PurchaseQuote>(DbContext.PurchaseQuotes, includes: navigationProperties);

            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // As in the editable list, quotes without a supplier are excluded.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.SupplierId != null);

            // Every column uses the SortableField defaults, with no descending start and no Id
            // column, unlike the editable list.
            List<SortableField<PurchaseQuote>> sortableFields = new List<SortableField<PurchaseQuote>>()
            {
                new SortableField<PurchaseQuote>(entity => entity.DocumentNumber),
                new SortableField<PurchaseQuote>(entity => entity.Date.ToString()),
                new SortableField<PurchaseQuote>(entity => entity.PaymentMethod.Description),
                new SortableField<PurchaseQuote>(entity => entity.CarriageType.Description),
                new SortableField<PurchaseQuote>(entity => entity.TransportType.Description),
            };

            Sorter<PurchaseQuote> sorter = new Sorter<PurchaseQuote>(sortableFields);

            // No Filter call follows; loading is left to whoever calls this method.
            Paginator = new Domain.Components.Paginator.Paginator<PurchaseQuote>(queryBuilder, 15, 7, sorter);
        }

        public override PurchaseQuoteModel ModelBuilder(PurchaseQuote entity)
        {
            return new PurchaseQuoteModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // DataContext is set so the search list control binds to this view model.
            return new SearchListWindow(new PurchaseQuotesSearchList() { DataContext = this });
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// base.Dispose runs on every call, while the local flag is set only the first time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns false for every model, whatever is passed in.
        /// </summary>
        public override bool CanOpenWindow(PurchaseQuoteModel model)
        {
            return false;
        }
        public override void Sort(SortableField<PurchaseQuote> sortableField)
        {
            // The chosen field's direction is updated on the paginator's sorter, then the list is
            // rebuilt through ModelBuilder.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
