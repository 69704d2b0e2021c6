/*
 * Sorts an entity query by a list of sortable fields; SetSortableFieldsDirection takes one updated
 * field, with resetSortingDirections defaulting to true.
 */
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;

namespace ERP.Domain.Interfaces.Sorter
{
	public interface ISorter<Entity>
		where Entity : class
	{
		List<SortableField<Entity>> SortableFields { get; set; }

		IQueryable<Entity> Sort(IQueryable<Entity> query);
		void SetSortableFieldsDirection(SortableField<Entity> updatedSortableField, bool resetSortingDirections = true);
	}
}
