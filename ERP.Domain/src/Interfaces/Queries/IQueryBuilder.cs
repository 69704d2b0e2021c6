/*
 * Contract for building Entity Framework queries over a DbSet. Default filter, ascending-order,
 * descending-order and include lists sit beside working lists of the same four kinds. Query and
 * RecordsCount are read-only results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;

namespace ERP.Domain.Interfaces.Queries
{
	public interface IQueryBuilder<Entity>
		where Entity : class
	{
		DbSet<Entity> DbSet { get; set; }
		IQueryable<Entity> DefaultQuery { get; set; }
		List<Expression<Func<Entity, bool>>> DefaultWhereExpressions { get; set; }
		List<Expression<Func<Entity, object>>> DefaultOrderAscExpressions { get; set; }
		List<Expression<Func<Entity, object>>> DefaultOrderDescExpressions { get; set; }
		List<string> DefaultIncludes { get; set; }

		IQueryable<Entity> Query { get; }
		List<Expression<Func<Entity, bool>>> WhereExpressions { get; set; }
		List<Expression<Func<Entity, object>>> OrderAscExpressions { get; set; }
		List<Expression<Func<Entity, object>>> OrderDescExpressions { get; set; }
		List<string> Includes { get; set; }
		int RecordsCount { get; }

		void ResetDefaults();
		void UpdateCache();
		/// <summary>
		/// A default filter to remove is named by a type and a property name, not by its
		/// expression.
		/// </summary>
		void RemoveDefaultWhereExpression(Type type, string propertyName);
		/// <summary>
		/// All four parameters default to null, so BuildQuery can be called with no arguments.
		/// </summary>
		IQueryable<Entity> BuildQuery(List<Expression<Func<Entity, bool>>> whereExpressions = null, List<Expression<Func<Entity, object>>> orderAscExpressions = null, List<Expression<Func<Entity, object>>> orderDescExpressions = null, List<string> includes = null);
	}
}
