/*
 * Calls Queryable and Enumerable operators through reflection for an IQueryable whose element type
 * is only known at run time. Where builds an equality predicate with ExpressionMethods and applies
 * Queryable.Where. First, FirstOrDefault, ToList and AsEnumerable each pick the one-argument
 * overload of their operator and close it over queryableObj.ElementType before invoking it.
 */
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Domain.Utilities.Reflection
{
	public static class QueryableMethods
	{
		/// <summary>
		/// For example, a propertyPath of "Id" and a value of 5 give x =&gt; x.Id == 5 over the
		/// element type.
		/// </summary>
		public static IQueryable Where(IQueryable queryableObj, string propertyPath, object propertyValue)
		{
			var elementType = queryableObj.ElementType;
			var param = ExpressionMethods.Parameter(elementType);
			var equalCondition = ExpressionMethods.Equals(param, propertyPath, propertyValue);
			var exprWhere = ExpressionMethods.Lambda(equalCondition, param);
			return Where(queryableObj, exprWhere);
		}

		public static IQueryable Where(IQueryable queryableObj, Expression condition)
		{
			var methods = typeof(System.Linq.Queryable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "Where");
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				// Queryable.Where has two overloads. The plain predicate Func<T, bool> has two
				// generic arguments, while the indexed Func<T, int, bool> has three, so this picks
				// the plain one.
				var secondParameterType = met.GetParameters()[1].ParameterType;
				var innerType = secondParameterType.GetGenericArguments()[0];
				var innerGenericArgsOfInnerType = innerType.GenericTypeArguments;
				if (innerGenericArgsOfInnerType.Count() == 2)
				{
					method = met;
					break;
				}
			}

			// condition must be a lambda whose delegate matches Func<ElementType, bool>, or Invoke
			// fails.
			method = method.MakeGenericMethod(new[] { queryableObj.ElementType });
			var queryable = method.Invoke(null, new object[] { queryableObj, condition }) as IQueryable;
			return queryable;
		}

		public static T First<T>(IQueryable queryableObj, string propertyPath, object propertyValue) where T : class
		{
			// as T gives null when the element found is not a T.
			return First(Where(queryableObj, propertyPath, propertyValue)) as T;
		}

		public static object First(IQueryable queryableObj)
		{
			var methods = typeof(System.Linq.Queryable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "First");
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				var parameters = met.GetParameters();
				// The one-parameter overload is the one without a predicate.
				if (parameters.Length == 1)
				{
					method = met;
					break;
				}
			}

			method = method.MakeGenericMethod(new[] { queryableObj.ElementType });
			// Invoke wraps thrown errors in TargetInvocationException, including the
			// InvalidOperationException that First throws on an empty sequence.
			var result = method.Invoke(null, new[] { queryableObj });
			return result;
		}

		public static T FirstOrDefault<T>(IQueryable queryableObj, string propertyPath, object propertyValue) where T : class
		{
			return FirstOrDefault(Where(queryableObj, propertyPath, propertyValue)) as T;
		}

		public static object FirstOrDefault(IQueryable queryableObj)
		{
			var methods = typeof(System.Linq.Queryable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "FirstOrDefault");
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				var parameters = met.GetParameters();
				if (parameters.Length == 1)
				{
					method = met;
					break;
				}
			}

			method = method.MakeGenericMethod(new[] { queryableObj.ElementType });
			// On an empty sequence this returns the element type's default, which is null for
			// reference types.
			var result = method.Invoke(null, new[] { queryableObj });
			return result;
		}

		public static object ToList(IQueryable queryableObj)
		{
			var methods = typeof(System.Linq.Enumerable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "ToList");
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				var parameters = met.GetParameters();
				if (parameters.Length == 1)
				{
					method = met;
					break;
				}
			}

			method = method.MakeGenericMethod(new[] { queryableObj.ElementType });
			// Enumerable.ToList enumerates the queryable, so the query executes here. The result
			// is a List of the element type, returned as object.
			var result = method.Invoke(null, new[] { queryableObj });
			return result;
		}
		public static object AsEnumerable(IQueryable queryableObj)
		{
			var methods = typeof(System.Linq.Enumerable).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
																	.Where(mi => mi.Name == "AsEnumerable");
			System.Reflection.MethodInfo method = null;
			foreach (var met in methods)
			{
				var parameters = met.GetParameters();
				if (parameters.Length == 1)
				{
					method = met;
					break;
				}
			}

			method = method.MakeGenericMethod(new[] { queryableObj.ElementType });
			// Returns the source typed as IEnumerable of the element type without executing it.
			// Operators applied to the result later run in memory.
			return method.Invoke(null, new[] { queryableObj });
		}
	}
}
