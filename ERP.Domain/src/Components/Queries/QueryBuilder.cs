/*
 * Composes a list's Entity Framework query from two layers of conditions, orders and includes. The
 * defaults are fixed at construction; the current ones are filled by callers and emptied by
 * ResetDefaults. BuildQuery starts from DefaultQuery or the set, then adds the includes, the
 * conditions after the deleted-flag mapping, and the orders, defaults before current ones. Query
 * builds lazily and caches the result. ResetDefaults and RemoveDefaultWhereExpression drop the
 * cache so the next read rebuilds, while edits to the current lists take effect only after
 * UpdateCache.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Domain.Components.Queries
{
    /// <summary>
    /// Builds a list's query from a set: the default conditions, orders and includes a screen
    /// always applies, plus the current ones (a filter's), which ResetDefaults puts back to the
    /// defaults. The built query is kept until UpdateCache.
    /// </summary>
    public class QueryBuilder<Entity> : IQueryBuilder<Entity>
        where Entity : class
    {
        /// <summary>
        /// The cached query; null means the next read of Query rebuilds it.
        /// </summary>
        private IQueryable<Entity> _query;

        public QueryBuilder(DbSet<Entity> dbSet,
            List<Expression<Func<Entity, bool>>> whereExpressions = null,
            List<Expression<Func<Entity, object>>> orderAscExpressions = null,
            List<Expression<Func<Entity, object>>> orderDescExpressions = null,
            List<string> includes = null)
        {
            DbSet = dbSet;
            DefaultWhereExpressions = whereExpressions ?? new List<Expression<Func<Entity, bool>>>();
            DefaultOrderAscExpressions = orderAscExpressions ?? new List<Expression<Func<Entity, object>>>();
            DefaultOrderDescExpressions = orderDescExpressions ?? new List<Expression<Func<Entity, object>>>();
            DefaultIncludes = includes ?? new List<string>();
            // Runs after the defaults are assigned and leaves the cache unset, so the first read
            // of Query builds with those defaults.
            ResetDefaults();
        }

        public DbSet<Entity> DbSet { get; set; }
        public IQueryable<Entity> DefaultQuery { get; set; }
        public List<Expression<Func<Entity, bool>>> DefaultWhereExpressions { get; set; }
        public List<Expression<Func<Entity, object>>> DefaultOrderAscExpressions { get; set; }
        public List<Expression<Func<Entity, object>>> DefaultOrderDescExpressions { get; set; }
        public List<string> DefaultIncludes { get; set; }

        /// <summary>
        /// The default includes under the name some lists give them.
        /// </summary>
        public List<string> IncludedProperties
        {
            get => DefaultIncludes;
            set => DefaultIncludes = value ?? new List<string>();
        }

        public List<Expression<Func<Entity, bool>>> WhereExpressions { get; set; }
        public List<Expression<Func<Entity, object>>> OrderAscExpressions { get; set; }
        public List<Expression<Func<Entity, object>>> OrderDescExpressions { get; set; }
        public List<string> Includes { get; set; }

        /// <summary>
        /// Built on first read and then reused. Items added later to WhereExpressions or the other
        /// current lists are ignored until UpdateCache or a reset.
        /// </summary>
        public IQueryable<Entity> Query => _query ??= BuildQuery(WhereExpressions, OrderAscExpressions, OrderDescExpressions, Includes);

        /// <summary>
        /// Each read runs a count query against the database.
        /// </summary>
        public int RecordsCount => Query.Count();

        /// <summary>
        /// The current conditions, orders and includes become empty again: only the defaults apply.
        /// </summary>
        public void ResetDefaults()
        {
            WhereExpressions = new List<Expression<Func<Entity, bool>>>();
            OrderAscExpressions = new List<Expression<Func<Entity, object>>>();
            OrderDescExpressions = new List<Expression<Func<Entity, object>>>();
            Includes = new List<string>();
            _query = null;
        }

        public void UpdateCache() => _query = BuildQuery(WhereExpressions, OrderAscExpressions, OrderDescExpressions, Includes);

        /// <summary>
        /// Drops the default conditions that read the given property of the given type.
        /// </summary>
        public void RemoveDefaultWhereExpression(Type type, string propertyName)
        {
            // A new finder is made for each condition, because a finder keeps its found flag once
            // it is set.
            DefaultWhereExpressions.RemoveAll(expression => new MemberFinder(type, propertyName).Finds(expression));
            _query = null;
        }

        public IQueryable<Entity> BuildQuery(List<Expression<Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<Func<Entity, object>>> orderDescExpressions = null, List<string> includes = null)
        {
            // A DefaultQuery, when set, replaces the set as the starting point for everything
            // below.
            IQueryable<Entity> query = DefaultQuery ?? DbSet;
            // Each include is applied once, even when both a default list and a current list name
            // it.
            foreach (string include in DefaultIncludes.Concat(includes ?? Enumerable.Empty<string>()).Distinct())
                query = query.Include(include);
            // Every condition, default or current, passes through the mapper before it is added.
            // The chained Where calls combine the conditions with AND.
            foreach (var where in DefaultWhereExpressions.Concat(whereExpressions ?? Enumerable.Empty<Expression<Func<Entity, bool>>>()))
                query = query.Where((Expression<Func<Entity, bool>>)new DeletedFlagMapper().Visit(where));

            // The first ordering starts the order, and each later one is added after it, so
            // earlier keys rank first. Example: a default ascending Code and a current descending
            // Date order by Code, then by Date descending. Ascending keys always come before
            // descending ones.
            bool first = true;
            foreach (var order in DefaultOrderAscExpressions.Concat(orderAscExpressions ?? Enumerable.Empty<Expression<Func<Entity, object>>>()))
            {
                query = Sorter.Sorter<Entity>.OrderBy(query, order, false, first);
                first = false;
            }
            foreach (var order in DefaultOrderDescExpressions.Concat(orderDescExpressions ?? Enumerable.Empty<Expression<Func<Entity, object>>>()))
            {
                query = Sorter.Sorter<Entity>.OrderBy(query, order, true, first);
                first = false;
            }
            return query;
        }

        /// <summary>
        /// The authentication database's users, roles and employees map their deleted flag as
        /// isDeleted: a condition on the base entity's IsDeleted reads that one.
        /// </summary>
        private class DeletedFlagMapper : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                // GetProperty is case-sensitive here, so isDeleted is found only on types that
                // declare that exact name. Members of other types are visited unchanged.
                var mapped = node.Member.Name == "IsDeleted" ? node.Expression?.Type.GetProperty("isDeleted") : null;
                // The inner expression is visited first, so every level of a member chain is
                // mapped.
                return mapped != null ? Expression.Property(Visit(node.Expression), mapped) : base.VisitMember(node);
            }
        }

        private class MemberFinder : ExpressionVisitor
        {
            private readonly Type _type;
            private readonly string _propertyName;
            private bool _found;

            public MemberFinder(Type type, string propertyName)
            {
                _type = type;
                _propertyName = propertyName;
            }

            public bool Finds(Expression expression)
            {
                Visit(expression);
                return _found;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                // Matches the property when it is declared on the given type or on one of its base
                // types.
                if (node.Member.Name == _propertyName && node.Member.DeclaringType.IsAssignableFrom(_type))
                    _found = true;
                return base.VisitMember(node);
            }
        }
    }
}
