/*
 * Contract for paging entity queries: it holds page size limits, the current page and an
 * observable list of page entries. Query building is handed to IQueryBuilder and sorting to
 * ISorter. Paginate returns a query either for the current state or for a range of pages.
 */
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Domain.Interfaces.Paginator
{
	public interface IPaginator<Entity>
									where Entity : class
	{
		event PropertyChangedEventHandler PropertyChanged;

		PaginationLimit DefaultPaginationLimit { get; set; }
		int DefaultPagesDisplayLimit { get; set; }
		List<PaginationLimit> AllowedPaginationLimits { get; set; }
		PaginationLimit PaginationLimit { get; set; }
		Page CurrentPage { get; set; }
		int PagesCount { get; }
		int PagesDisplayLimit { get; set; }
		ObservableCollection<Page> Pages { get; }
		IQueryBuilder<Entity> QueryBuilder { get; set; }
		ISorter<Entity> Sorter { get; set; }

		IQueryable<Entity> Paginate();
		IQueryable<Entity> Paginate(Page firstPage, Page lastPage);
		void NotifyPropertyChanged([CallerMemberName] string propertyName = "");
		/// <summary>
		/// The signature matches PropertyChangedEventHandler, so the method can be subscribed
		/// directly to another object's PropertyChanged event.
		/// </summary>
		void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args);
	}
}
