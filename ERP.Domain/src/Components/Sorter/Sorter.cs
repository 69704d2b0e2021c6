using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Domain.Components.Sorter
{
    /// <summary>
    /// Orders a query by the sortable fields that have a direction, by priority.
    /// </summary>
    public class Sorter<Entity> : ISorter<Entity>
        where Entity : class
    {
        public Sorter(List<SortableField<Entity>> sortableFields = null)
        {
            SortableFields = sortableFields ?? new List<SortableField<Entity>>();
        }

        public List<SortableField<Entity>> SortableFields { get; set; }

        public IQueryable<Entity> Sort(IQueryable<Entity> query)
        {
            bool first = true;
            foreach (var field in SortableFields
                         .Where(x => x.IsSortable && x.Direction != SortDirection.None)
                         .OrderBy(x => x.Priority))
            {
                query = OrderBy(query, field.Key, field.Direction == SortDirection.Descending, first);
                first = false;
            }
            return query;
        }

        /// <summary>
        /// Moves the field to its next direction; with reset, every other field goes back to none.
        /// </summary>
        public void SetSortableFieldsDirection(SortableField<Entity> updatedSortableField, bool resetSortingDirections = true)
        {
            if (resetSortingDirections)
            {
                foreach (var field in SortableFields.Where(x => !ReferenceEquals(x, updatedSortableField)))
                    field.Direction = SortDirection.None;
            }
            updatedSortableField.ToggleDirection();
        }

        /// <summary>
        /// Keys are written as object-returning lambdas; the boxing of a value type is taken off
        /// so that the query provider orders by the column's own type.
        /// </summary>
        internal static IQueryable<Entity> OrderBy(IQueryable<Entity> query, Expression<System.Func<Entity, object>> key, bool descending, bool first)
        {
            Expression body = key.Body;
            while (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            var lambda = Expression.Lambda(body, key.Parameters);
            string method = first
                ? (descending ? nameof(Queryable.OrderByDescending) : nameof(Queryable.OrderBy))
                : (descending ? nameof(Queryable.ThenByDescending) : nameof(Queryable.ThenBy));
            var call = Expression.Call(typeof(Queryable), method, new[] { typeof(Entity), body.Type }, query.Expression, Expression.Quote(lambda));
            return query.Provider.CreateQuery<Entity>(call);
        }
    }
}
