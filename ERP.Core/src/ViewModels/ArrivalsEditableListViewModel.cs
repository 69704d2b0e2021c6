/*
 * Pages, sorts and filters a read-only list of arrivals. The arrivals are shown with the purchase
 * order row, order and product they ship against. The constructor builds a paginator over the
 * arrival set. Filter, ChangePage and Sort each rebuild the list through the base BuildListAsync,
 * passing it a page and filter expressions when they apply.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ArrivalsEditableListViewModel : BaseEditableListViewModel<ArrivalModel, Arrival>
    {
        public ArrivalsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Fifteen rows per page with up to seven page links. The sortable fields run through
            // nested navigation properties, so each sort joins through the purchase order row to
            // its order and product.
            Paginator = new Paginator<Arrival>(new QueryBuilder<Arrival>(DbSet), pageSize: 15, pagesDisplayLimit: 7, sorter: new Sorter<Arrival>(new List<SortableField<Arrival>>() {
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.RowNumber),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.PurchaseOrder.DocumentDate),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Code),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description1),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description2),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description3),
                new SortableField<Arrival>(entity => entity.ShippingQuantity),
                new SortableField<Arrival>(entity => entity.ShippingDate),
            }));
        }

        public override ArrivalModel ModelBuilder(Arrival entity)
        {
            return new ArrivalModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ArrivalModel model)
        {
        }

        public override void Delete(ArrivalModel model)
        {
        }

        /// <summary>
        /// Every call starts from the query builder's defaults, so earlier filters do not pile up
        /// across calls.
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<Arrival, bool>>> whereExpressions = new List<Expression<Func<Arrival, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces means two adjacent spaces yield an empty word, and
                // Contains with an empty string matches every row, so that word does not narrow
                // anything.
                string[] mixedFilterWords = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilterWords)
                {
                    // Each word gets its own predicate that matches when the word appears in any
                    // of the listed columns. Numbers and dates are compared through their string
                    // form. For example, "bolt 12" yields two predicates, one for "bolt" and one
                    // for "12". Since C# 5, a foreach variable is fresh on each pass, so each
                    // expression keeps its own word.
                    Expression<Func<Arrival, bool>> expression = entity =>
                                entity.PurchaseOrderRow.RowNumber.ToString().Contains(mixedFilter) ||
                                entity.PurchaseOrderRow.PurchaseOrder.DocumentDate.ToString().Contains(mixedFilter) ||
                                entity.PurchaseOrderRow.Product.Code.Contains(mixedFilter) ||
                                entity.PurchaseOrderRow.Product.Description1.Contains(mixedFilter) ||
                                entity.PurchaseOrderRow.Product.Description2.Contains(mixedFilter) ||
                                entity.PurchaseOrderRow.Product.Description3.Contains(mixedFilter) ||
                                entity.ShippingQuantity.ToString().Contains(mixedFilter);

                    whereExpressions.Add(expression);
                }

                // A non-empty filter jumps back to the first page, because the current page number
                // may be past the end of the narrower result. With no filter the page stays null.
                page = Page.FirstPage;
            }

            // The lambda builds the same model as ModelBuilder does.
            BuildListAsync(Arrival => new ArrivalModel(Arrival), page: page, whereExpressions: whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Arrival> sortableField)
        {
            // The sorter's direction for this field is updated first, so the rebuild that follows
            // queries with the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
