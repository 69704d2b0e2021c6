/*
 * Search-list view model for picking an iter, hosted in a SearchListWindow. Both constructors pass
 * true to the base, and one also receives an iter Id. InitializeViewModel sets up the same filter,
 * IterType-including query and three sort fields as the editable list, with a different page
 * setting. Sort updates the sorter's direction before rebuilding the list. CanOpenWindow returns
 * false for every model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using LinqKit;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ItersSearchListViewModel : BaseSearchListViewModel<IterModel, Iter>
    {
        public ItersSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public ItersSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The callback handed to the filter view model runs this list's Filter.
            this.FilterViewModel = new ItersFilterViewModel(() =>
            {
                this.Filter();
            });


            var list = new List<string>()
            {
                "IterType",
            };

            IQueryBuilder<Iter> queryBuilder = new QueryBuilder<Iter>(this.DbContext.Iters, null, null, null, list);

            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Iter>> listSortableField = new List<SortableField<Iter>>()
                {
                    new SortableField<Iter>(entity => entity.Code, 0,0),
                    new SortableField<Iter>(entity => entity.Description,1,0),
                    new SortableField<Iter>(entity => entity.IterType.Description,0,0)
                };

            Sorter<Iter> sorter = new Sorter<Iter>(listSortableField);

            // The first page value is 5 here, against 15 in the editable list. The list itself is
            // not built in this method.
            this.Paginator = new Paginator<Iter>(queryBuilder, 5, 7, sorter);
        }

        public override IterModel ModelBuilder(Iter entity)
        {
            return new IterModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // The window's content control gets this view model as DataContext, so its bindings
            // read the list and filter from here.
            return new SearchListWindow(new UserControls.Iters.ItersSearchList()
            {
                DataContext = this,
            });
        }

        #region IDispose
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag is set on the first call only, while base.Dispose runs on every call.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        public override bool CanOpenWindow(IterModel model)
        {
            return false;
        }

        public override void Sort(SortableField<Iter> sortableField)
        {
            // The direction change comes before the rebuild so the rebuilt list uses the new
            // order.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            this.BuildListAsync(this.ModelBuilder);
        }
    }
}
