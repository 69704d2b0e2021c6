/*
 * Carries a lambda predicate over to another parameter type. A visitor swaps the original
 * parameter for a new one of the target type with the same name. It then rebuilds every member
 * access whose object changed: a member the new type inherits is kept, and any other is looked up
 * by name, property first, then field. Each name the predicate uses must therefore exist on the
 * target type, or conversion throws.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Fennetix.Common
{
    public static class ExpressionHelper
    {
        /// <summary>
        /// Rewrites a predicate on TSource as the same predicate on TTarget: the parameter takes
        /// the new type and its members are found again by name. Null gives null.
        /// </summary>
        public static Expression<Func<TTarget, bool>> CastPredicateExpression<TSource, TTarget>(Expression<Func<TSource, bool>> predicate)
        {
            if (predicate == null)
            {
                return null;
            }
            var source = predicate.Parameters[0];
            var target = Expression.Parameter(typeof(TTarget), source.Name);
            var body = new ParameterTypeRewriter(source, target).Visit(predicate.Body);
            return Expression.Lambda<Func<TTarget, bool>>(body, target);
        }

        private class ParameterTypeRewriter : ExpressionVisitor
        {
            private readonly ParameterExpression _source;
            private readonly ParameterExpression _target;

            public ParameterTypeRewriter(ParameterExpression source, ParameterExpression target)
            {
                _source = source;
                _target = target;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Only the lambda's own parameter is replaced; any other parameter, such as one of
                // a nested lambda, is left as it is.
                return node == _source ? _target : base.VisitParameter(node);
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var inner = Visit(node.Expression);
                // Static members have no object, and accesses whose object did not change keep
                // their original member.
                if (inner == null || inner == node.Expression)
                {
                    return node.Update(inner);
                }
                // If the member is declared on a base of the new object type, the same MemberInfo
                // still applies, for example an Id on a shared base class.
                if (node.Member.DeclaringType.IsAssignableFrom(inner.Type))
                {
                    return Expression.MakeMemberAccess(inner, node.Member);
                }
                // For x.Customer.Name, x.Customer is rewritten first, so Name is then looked up on
                // the type of the target's Customer member, not the source's.
                MemberInfo member = (MemberInfo)inner.Type.GetProperty(node.Member.Name) ?? inner.Type.GetField(node.Member.Name)
                    ?? throw new InvalidOperationException($"{inner.Type.Name} has no member '{node.Member.Name}'.");
                return Expression.MakeMemberAccess(inner, member);
            }
        }
    }
}
