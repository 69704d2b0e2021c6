using System;
using System.Linq.Expressions;

namespace ERP.Domain.Components.Fields
{
    /// <summary>
    /// Names of database fields taken from expressions over their entities, so that a renamed
    /// column fails to compile instead of notifying a name that no longer exists.
    /// </summary>
    public static class DatabaseUtils
    {
        public static class DatabaseField
        {
            /// <summary>
            /// The name of the member that the expression reads (a value type boxed to object
            /// included).
            /// </summary>
            public static string GetName<T>(Expression<Func<T, object>> field)
            {
                var body = field.Body is UnaryExpression unary ? unary.Operand : field.Body;
                return ((MemberExpression)body).Member.Name;
            }
        }
    }
}
