using System;
using System.Linq.Expressions;

namespace ERP.Domain.Utilities.Reflection
{
    /// <summary>
    /// Expressions built from property paths written as text, for queries composed at run time.
    /// </summary>
    public static class IQueryableExtensions
    {
        /// <summary>
        /// The access to the dotted property path (e.g. "Customer.Code") from the parameter.
        /// </summary>
        public static MemberExpression BuildMemberExpression<Entity>(ParameterExpression parameter, string propertyPath)
        {
            Expression body = parameter;
            foreach (string member in propertyPath.Split('.'))
                body = Expression.PropertyOrField(body, member);
            return (MemberExpression)body;
        }

        /// <summary>
        /// The lambda reading the dotted property path from an entity, typed by the member it ends on.
        /// </summary>
        public static LambdaExpression BuildMemberAccessExpression<Entity>(this string propertyPath)
        {
            ParameterExpression parameter = Expression.Parameter(typeof(Entity), "x");
            return Expression.Lambda(BuildMemberExpression<Entity>(parameter, propertyPath), parameter);
        }

        /// <summary>
        /// The lambda reading the dotted property path from an entity as TResult (e.g. object, for sorting).
        /// </summary>
        public static Expression<Func<Entity, TResult>> BuildMemberAccessExpression<Entity, TResult>(string propertyPath)
        {
            ParameterExpression parameter = Expression.Parameter(typeof(Entity), "x");
            return Expression.Lambda<Func<Entity, TResult>>(Expression.Convert(BuildMemberExpression<Entity>(parameter, propertyPath), typeof(TResult)), parameter);
        }
    }
}
