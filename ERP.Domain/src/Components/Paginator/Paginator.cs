/*
 * Pages a list's query for display. Paginate orders the builder's query, counts its records, moves
 * the current page back inside the range, rebuilds the window of page buttons and returns one page
 * of records. Page size and current page fall back to defaults on null, and every change raises
 * PropertyChanged so bound views refresh. Ordering takes the sorter's order, then an order already
 * on the query, then the entity's Id, because skip and take need a stable order. The range
 * overload reads a span of pages and leaves the count and the buttons as they are.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Domain.Components.Paginator
{
    /// <summary>
    /// Cuts a list's query into pages of PaginationLimit records and keeps the page buttons
    /// shown: at most PagesDisplayLimit of them, around the current page.
    /// </summary>
    public class Paginator<Entity> : IPaginator<Entity>, INotifyPropertyChanged
        where Entity : class
    {
        private PaginationLimit _paginationLimit;
        private Page _currentPage = Page.FirstPage;
        private int _pagesCount;
        private int _pagesDisplayLimit;

        public Paginator(IQueryBuilder<Entity> queryBuilder, int pageSize = 15, int pagesDisplayLimit = 7, ISorter<Entity> sorter = null)
        {
            QueryBuilder = queryBuilder;
            Sorter = sorter;
            DefaultPaginationLimit = new PaginationLimit(pageSize);
            DefaultPagesDisplayLimit = pagesDisplayLimit;
            // The given page size is always offered along with the standard sizes, without
            // duplicates and in ascending order. For example, a page size of 20 gives 15, 20, 30,
            // 50 and 100.
            AllowedPaginationLimits = new[] { pageSize, 15, 30, 50, 100 }.Distinct().OrderBy(x => x).Select(x => new PaginationLimit(x)).ToList();
            _paginationLimit = DefaultPaginationLimit;
            _pagesDisplayLimit = pagesDisplayLimit;
            Pages = new ObservableCollection<Page>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PaginationLimit DefaultPaginationLimit { get; set; }
        public int DefaultPagesDisplayLimit { get; set; }
        public List<PaginationLimit> AllowedPaginationLimits { get; set; }

        public PaginationLimit PaginationLimit
        {
            get => _paginationLimit;
            set
            {
                _paginationLimit = value ?? DefaultPaginationLimit;
                NotifyPropertyChanged();
            }
        }

        public Page CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value ?? Page.FirstPage;
                NotifyPropertyChanged();
            }
        }

        public int PagesCount => _pagesCount;

        public int PagesDisplayLimit
        {
            get => _pagesDisplayLimit;
            set
            {
                _pagesDisplayLimit = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Get-only, so views stay bound to one collection; UpdatePages clears and refills it in
        /// place.
        /// </summary>
        public ObservableCollection<Page> Pages { get; }

        public IQueryBuilder<Entity> QueryBuilder { get; set; }

        public ISorter<Entity> Sorter { get; set; }

        /// <summary>
        /// The records of the current page; a current page past the last becomes the last.
        /// </summary>
        public IQueryable<Entity> Paginate()
        {
            var query = Ordered();
            // A size of zero or less is read as 1, which keeps the division and the skip well
            // defined.
            int limit = Math.Max(1, PaginationLimit.Limit);
            // Example: 31 records at 15 per page give ceil(2.07) = 3 pages. RecordsCount runs a
            // count on the built query each time it is read.
            _pagesCount = (int)Math.Ceiling(QueryBuilder.RecordsCount / (double)limit);
            // A page past the end moves to the last page: with 3 pages, index 5 becomes 2. With no
            // records the index stays as it is, and the skip returns nothing.
            if (CurrentPage.Index >= _pagesCount && _pagesCount > 0)
                CurrentPage = new Page(_pagesCount - 1);
            // Runs after the page correction, since the button window is centred on the current
            // page.
            UpdatePages();
            NotifyPropertyChanged(nameof(PagesCount));
            return query.Skip(CurrentPage.Index * limit).Take(limit);
        }

        /// <summary>
        /// The records of the pages from firstPage to lastPage, both included.
        /// </summary>
        public IQueryable<Entity> Paginate(Page firstPage, Page lastPage)
        {
            int limit = Math.Max(1, PaginationLimit.Limit);
            // The two pages may come in either order. Example: pages 3 and 1 at 15 per page skip
            // 15 records and take 45, which covers pages 1 to 3.
            int from = Math.Min(firstPage.Index, lastPage.Index);
            int to = Math.Max(firstPage.Index, lastPage.Index);
            return Ordered().Skip(from * limit).Take((to - from + 1) * limit);
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// A change of culture rewrites every label bound to the paginator.
        /// </summary>
        public void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args) =>
            NotifyPropertyChanged(string.Empty);

        /// <summary>
        /// Paging needs an order: the sorter's, else the query's own, else the key.
        /// </summary>
        private IQueryable<Entity> Ordered()
        {
            var query = QueryBuilder.Query;
            // The sorter is used only when at least one sortable field has a direction; otherwise
            // it would give no order.
            if (Sorter != null && Sorter.SortableFields.Any(x => x.IsSortable && x.Direction != Components.Sorter.SortDirection.None))
                return Sorter.Sort(query);
            // Only the outermost call is checked: a query whose last step is an OrderBy or ThenBy
            // is kept as it is. Entities without an Id property come back unordered.
            if (IsOrdered(query.Expression))
                return query;
            var id = typeof(Entity).GetProperty("Id");
            if (id == null)
                return query;
            var parameter = Expression.Parameter(typeof(Entity), "x");
            // Builds x => (object)x.Id, boxed so that one key type fits any Id type, and orders by
            // it with the same flags BuildQuery passes for its first ascending order.
            var key = Expression.Lambda<Func<Entity, object>>(Expression.Convert(Expression.Property(parameter, id), typeof(object)), parameter);
            return Components.Sorter.Sorter<Entity>.OrderBy(query, key, false, true);
        }

        private static bool IsOrdered(Expression expression) =>
            expression is MethodCallExpression call
            && (call.Method.Name.StartsWith("OrderBy") || call.Method.Name.StartsWith("ThenBy"));

        private void UpdatePages()
        {
            Pages.Clear();
            if (_pagesCount == 0)
                return;
            int shown = Math.Max(1, Math.Min(PagesDisplayLimit, _pagesCount));
            // The window is centred on the current page and shifted to stay within the pages.
            // Example with 20 pages and 7 shown: page 10 gives 7 to 13, page 1 gives 0 to 6, and
            // page 19 gives 13 to 19.
            int first = Math.Max(0, Math.Min(CurrentPage.Index - shown / 2, _pagesCount - shown));
            for (int index = first; index < first + shown; index++)
                Pages.Add(new Page(index));
        }
    }
}
