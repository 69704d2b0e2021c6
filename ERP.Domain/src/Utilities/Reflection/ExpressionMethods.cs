/*
 * Builds System.Linq.Expressions trees by calling the Expression factory methods through
 * reflection, with most method lookups routed through CachedLoader. Parameter creates the lambda
 * parameter, and Equals and NotEquals compare a member reached from it with a constant. And and Or
 * combine those comparisons, and Lambda wraps a body and its parameter into a LambdaExpression.
 * QueryableMethods.Where chains Parameter, Equals and Lambda in that order. Each result is cast
 * with as, so a factory that returns another node type yields null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Utilities.Reflection
{
	public static class ExpressionMethods
	{
		public static System.Linq.Expressions.ParameterExpression Parameter(System.Type paramType)
		{
			// Expression.Parameter(Type) creates an unnamed parameter of paramType.
			var method = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "Parameter", new System.Type[] { typeof(System.Type) });
			var param = method.Invoke(null, new object[] { paramType }) as System.Linq.Expressions.ParameterExpression;
			return param;
		}

		public static System.Linq.Expressions.BinaryExpression Equals(System.Linq.Expressions.ParameterExpression param, string paramProperty, object constantPropertyValue)
		{
			// Looked up by name only, then closed over param.Type so the member access is built
			// for the parameter's type.
			var buildMemberExpressionMethods = CachedLoader.LoadMethod(typeof(IQueryableExtensions), "BuildMemberExpression", null);
			var builtMemberExpressionsMethod = buildMemberExpressionMethods.MakeGenericMethod(new System.Type[] { param.Type });
			var left = builtMemberExpressionsMethod.Invoke(null, new object[] { param, paramProperty }) as System.Linq.Expressions.MemberExpression;

			// The constant is typed as the member's type so both operands of Equal have the same
			// type. For example, an int? member gets an int? constant; a plain int constant would
			// make Equal throw.
			var constantMethod = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "Constant", new System.Type[] { left.Type, typeof(System.Type) });
			var right = constantMethod.Invoke(null, new object[] { constantPropertyValue, left.Type });

			var expressionMethod = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "Equal", new System.Type[] { typeof(System.Linq.Expressions.Expression), typeof(System.Linq.Expressions.Expression) });
			var body = expressionMethod.Invoke(null, new object[] { left, right }) as System.Linq.Expressions.BinaryExpression;
			return body;
		}

		public static System.Linq.Expressions.BinaryExpression NotEquals(System.Linq.Expressions.ParameterExpression param, string paramProperty, object constantPropertyValue)
		{
			// Same steps as Equals, ending in Expression.NotEqual instead of Equal.
			var buildMemberExpressionMethods = CachedLoader.LoadMethod(typeof(IQueryableExtensions), "BuildMemberExpression", null);
			var builtMemberExpressionsMethod = buildMemberExpressionMethods.MakeGenericMethod(new System.Type[] { param.Type });
			var left = builtMemberExpressionsMethod.Invoke(null, new object[] { param, paramProperty }) as System.Linq.Expressions.MemberExpression;

			var constantMethod = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "Constant", new System.Type[] { left.Type, typeof(System.Type) });
			var right = constantMethod.Invoke(null, new object[] { constantPropertyValue, left.Type });

			var expressionMethod = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "NotEqual", new System.Type[] { typeof(System.Linq.Expressions.Expression), typeof(System.Linq.Expressions.Expression) });
			var body = expressionMethod.Invoke(null, new object[] { left, right }) as System.Linq.Expressions.BinaryExpression;
			return body;
		}

		public static System.Linq.Expressions.LambdaExpression Lambda(System.Linq.Expressions.Expression body, System.Linq.Expressions.ParameterExpression param)
		{
			// Scans the factory methods directly instead of going through CachedLoader. Comparing
			// parameter type names singles out the non-generic Lambda(Expression, params
			// ParameterExpression[]).
			var methods = typeof(System.Linq.Expressions.Expression).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "Lambda" && !mi.ContainsGenericParameters && mi.GetParameters().Length == 2);
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				var parameters = met.GetParameters();
				string firstParamType = parameters[0].ParameterType.ToString();
				string secondParamType = parameters[1].ParameterType.ToString();
				if (firstParamType == "System.Linq.Expressions.Expression" && secondParamType == "System.Linq.Expressions.ParameterExpression[]")
				{
					method = met;
					break;
				}
			}

			// The delegate type is inferred from the body and parameter, for example Func<T, bool>
			// for a comparison body.
			var lambda = method.Invoke(null, new object[] { body, new System.Linq.Expressions.ParameterExpression[] { param } }) as System.Linq.Expressions.LambdaExpression;
			return lambda;
		}

		public static System.Linq.Expressions.BinaryExpression And(System.Linq.Expressions.Expression exprA, System.Linq.Expressions.Expression exprB)
		{
			// Expression.And does not short-circuit: on bool operands, both sides are evaluated.
			var method = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "And", new System.Type[] { typeof(System.Linq.Expressions.Expression), typeof(System.Linq.Expressions.Expression) });
			var body = method.Invoke(null, new object[] { exprA, exprB }) as System.Linq.Expressions.BinaryExpression;
			return body;
		}

		/// <summary>
		/// Folds to the right, so [a, b, c] becomes And(a, And(b, c)). A null or empty list gives
		/// null, and a single item is returned as is. Each level copies the rest of the list, so
		/// the recursion depth equals the list length.
		/// </summary>
		public static System.Linq.Expressions.BinaryExpression And(List<System.Linq.Expressions.BinaryExpression> exprs)
		{
			if (exprs == null || exprs.Count == 0)
			{
				return null;
			}
			else if (exprs.Count == 1)
			{
				return exprs[0];
			}

			return And(exprs[0], And(exprs.Skip(1).ToList()));
		}

		public static System.Linq.Expressions.BinaryExpression Or(System.Linq.Expressions.Expression exprA, System.Linq.Expressions.Expression exprB)
		{
			// Expression.Or, the form that does not short-circuit.
			var method = CachedLoader.LoadMethod(typeof(System.Linq.Expressions.Expression), "Or", new System.Type[] { typeof(System.Linq.Expressions.Expression), typeof(System.Linq.Expressions.Expression) });
			var body = method.Invoke(null, new object[] { exprA, exprB }) as System.Linq.Expressions.BinaryExpression;
			return body;
		}

		/// <summary>
		/// Same right fold as the And overload: [a, b, c] becomes Or(a, Or(b, c)).
		/// </summary>
		public static System.Linq.Expressions.BinaryExpression Or(List<System.Linq.Expressions.BinaryExpression> exprs)
		{
			if (exprs == null || exprs.Count == 0)
			{
				return null;
			}
			else if (exprs.Count == 1)
			{
				return exprs[0];
			}

			return Or(exprs[0], Or(exprs.Skip(1).ToList()));
		}
	}
}
