/*
 * Shows authentication-table records as a sortable, paginated list with a name-based text filter.
 * The constructor wires a query builder, a sorter and a paginator into Paginator, and Filter,
 * ChangePage and Sort each reuse that paginator through BuildListAsync, changing only the
 * predicates, the page or the sort direction.
 */
using System;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components.Paginator;
using System.Linq;

namespace ERP.Core.ViewModels {

	public class AuthenticationTablesEditableListViewModel : BaseEditableListViewModel<AuthenticationTableModel, AuthenticationTable> {

		public AuthenticationTablesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate) {
			var queryBuilder = new QueryBuilder<AuthenticationTable>(DbSet);
			// An always-true predicate matches every row, so with no filter text the list holds
			// all records.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			// These are the columns the user can sort by; Sort later changes their direction
			// through Paginator.Sorter.
			var sorter = new Sorter<AuthenticationTable>(new() {
				new(entity => entity.Name, 1),
				new(entity => entity.EntityName),
				new(entity => entity.Description),
				new(entity => entity.NameResourceKey),
				new(entity => entity.DeletionModeId),
				new(entity => entity.IsVirtualized),
			});

			Paginator = new Paginator<AuthenticationTable>(queryBuilder, 15, 7, sorter);
		}

		public override AuthenticationTableModel ModelBuilder(AuthenticationTable entity) => new(entity);

		public override void Add(object param) {

		}

		public override void Edit(AuthenticationTableModel model) {

		}

		public override void Delete(AuthenticationTableModel model) {

		}

		public override void Filter() {
			Paginator.QueryBuilder.ResetDefaults();

			var defaultExpressions = new System.Collections.Generic.List<System.Linq.Expressions.Expression<Func<AuthenticationTable, bool>>>();
			Page page = null;

			if (!string.IsNullOrEmpty(FilterModel.MixedFilterString)) {
				var mixedFilters = FilterModel.MixedFilterString.Split(' ');
				foreach (var mixedFilter in mixedFilters) {
					// Each space-separated token becomes its own Contains predicate, so "user
					// role" yields one predicate for "user" and one for "role"; two spaces in a
					// row give an empty token, whose Contains matches every name.
					defaultExpressions.Add(entity => entity.Name.Contains(mixedFilter));
				}

				// A new filter text jumps back to the first page; with no text the page stays null
				// and BuildListAsync chooses it.
				page = Page.FirstPage;
			}

			BuildListAsync(ModelBuilder, page, defaultExpressions);
		}

		public override void ChangePage(Page page) {
			BuildListAsync(ModelBuilder, page);
		}

		public override void Sort(Domain.Components.Sorter.SortableField<AuthenticationTable> sortableField) {
			Paginator.Sorter.SetSortableFieldsDirection(sortableField);
			BuildListAsync(ModelBuilder);
		}

	}

}
