using System;
using System.Linq.Expressions;

namespace Fennetix.Common.Core.Linq
{
    /// <summary>
    /// Combines predicates into one lambda (the second's parameter rebound to the first's), so
    /// query providers can translate it; the work is LinqKit's.
    /// </summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return x => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return LinqKit.PredicateBuilder.And(left, right);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return LinqKit.PredicateBuilder.Or(left, right);
        }
    }

    public static class LinqHelper
    {
        /// <summary>
        /// Lets a lambda be written where an expression variable is declared with var.
        /// </summary>
        public static Expression<Func<T, TResult>> Expr<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            return expression;
        }
    }
}
