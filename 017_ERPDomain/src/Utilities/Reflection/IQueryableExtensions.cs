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
    }
}
