/*
 * Paged, sortable list of suppliers. The constructor builds a query builder over DbSet whose
 * default condition accepts every supplier, a sorter over the listed columns and a paginator, then
 * calls BuildList. Filter, ChangePage and Sort reload through BuildListAsync; Filter turns each
 * space-separated word of FilterModel.MixedFilterString into its own search expression and, when
 * there is such a string, asks for the first page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class SuppliersViewListViewModel : BaseViewListViewModel<SupplierModel, Supplier>
    {
        public SuppliersViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The default condition accepts every supplier; Filter calls ResetDefaults on this
            // query builder before adding its own expressions.
            IQueryBuilder<Supplier> queryBuilder = new QueryBuilder<Supplier>(DbSet);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Navigation columns such as City.Name, Currency.Code and Bank.AccountNumber let the
            // list sort on values of related entities, not only on the supplier's own columns.
            List<SortableField<Supplier>> sortableFields = new List<SortableField<Supplier>>
            {
                new SortableField<Supplier>(entity => entity.Code, 0,0),
                new SortableField<Supplier>(entity => entity.ExternalCode, 0,0),
                new SortableField<Supplier>(entity => entity.Name1, 1,0),
                new SortableField<Supplier>(entity => entity.Name2, 0,0),
                new SortableField<Supplier>(entity => entity.Name3, 0,0),
                new SortableField<Supplier>(entity => entity.Address, 0,0),
                new SortableField<Supplier>(entity => entity.Cap, 0,0),
                new SortableField<Supplier>(entity => entity.City.Name, 0,0),
                new SortableField<Supplier>(entity => entity.VatNumber, 0,0),
                new SortableField<Supplier>(entity => entity.FiscalCode, 0,0),
                new SortableField<Supplier>(entity => entity.PhoneNumber, 0,0),
                new SortableField<Supplier>(entity => entity.FaxNumber, 0,0),
                new SortableField<Supplier>(entity => entity.Email, 0,0),
                new SortableField<Supplier>(entity => entity.SuppliersStatisticalGroup.Description, 0,0),
                new SortableField<Supplier>(entity => entity.Discount1, 0,0),
                new SortableField<Supplier>(entity => entity.Discount2, 0,0),
                new SortableField<Supplier>(entity => entity.SalesAgent.Description, 0,0),
                new SortableField<Supplier>(entity => entity.PaymentMethod.Description, 0,0),
                new SortableField<Supplier>(entity => entity.TransportType.Description, 0,0),
                new SortableField<Supplier>(entity => entity.CarriageType.Description, 0,0),
                new SortableField<Supplier>(entity => entity.Currency.Code, 0,0),
                new SortableField<Supplier>(entity => entity.Bank.AccountNumber, 0,0),
                new SortableField<Supplier>(entity => entity.PaymentMethod.Description, 0,0),
                new SortableField<Supplier>(entity => entity.PayDay1, 0,0),
                new SortableField<Supplier>(entity => entity.Deadline, 0,0),
            };
            Sorter<Supplier> sorter = new Sorter<Supplier>(sortableFields);
            Paginator = new Paginator<Supplier>(queryBuilder, 15, 7, sorter);

            // Runs only after Paginator is assigned, so the first load uses the query builder and
            // sorter built above; later reloads go through BuildListAsync instead.
            BuildList(ModelBuilder);
        }

        #region private methods

        /// <summary>
        /// Left empty, so a culture change raises no notifications from this list.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args)
        {
        }

        #endregion

        #region overrides
        public override SupplierModel ModelBuilder(Supplier entity)
        {
            return new SupplierModel(entity);
        }


        public override void Filter()
        {
            // Called before building new expressions so each Filter call starts from the
            // paginator's reset state rather than stacking on an earlier search.
            Paginator.QueryBuilder.ResetDefaults();
            var expressions = new List<Expression<Func<Supplier, bool>>>();
            // default(Page) is passed when the filter string is null or empty; a non-empty string
            // instead passes Page.FirstPage.
            var page = default(Page);
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces gives one expression per word: "steel 40100" yields
                // two, one matching "steel" in any of the listed columns and one matching "40100".
                string[] words = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in words)
                {
                    // The foreach variable is fresh on each iteration in C#, so every lambda keeps
                    // its own word instead of all of them seeing the last one; Discount1 and
                    // Discount2 are matched through their ToString text.
                    Expression<Func<Supplier, bool>> expression = entity =>
                                 entity.Code.Contains(mixedFilter)
                              || entity.Name1.Contains(mixedFilter)
                              || entity.Name2.Contains(mixedFilter)
                              || entity.Name3.Contains(mixedFilter)
                              || entity.Address.Contains(mixedFilter)
                              || entity.Cap.Contains(mixedFilter)
                              || entity.City.Name.Contains(mixedFilter)
                              || entity.PhoneNumber.Contains(mixedFilter)
                              || entity.ExternalCode.Contains(mixedFilter)
                              || entity.Code.Contains(mixedFilter)
                              || entity.Discount1.ToString().Contains(mixedFilter)
                              || entity.Discount2.ToString().Contains(mixedFilter)
                              || entity.FaxNumber.Contains(mixedFilter)
                              || entity.FiscalCode.Contains(mixedFilter)
                              || entity.VatNumber.Contains(mixedFilter)
                              || entity.Currency.Code.Contains(mixedFilter);


                    expressions.Add(expression);
                }
                page = Page.FirstPage;
            }

            // Builds one SupplierModel per entity, the same result ModelBuilder gives.
            Func<Supplier, SupplierModel> modelBuilder = (Supplier Supplier) =>
            {
                return new SupplierModel(Supplier);
            };
            BuildListAsync(modelBuilder, page, expressions);
        }

        public override void ChangePage(Page page)
        {
            // Passes only the model builder and the requested page, with no filter expressions.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Supplier> sortableField)
        {
            // The direction is updated on the sorter before the reload so the rebuilt list uses
            // the new order; no page is passed.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
