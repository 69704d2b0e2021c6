using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ERP.Domain.Utilities.Reflection
{
	public static class ObjectNavigation
	{
		/// <summary>
		/// Walks the graph depth-first, tracking visits by identity hash code; found objects are
		/// keyed by hash code, so distinct matches with equal hash codes are kept once.
		/// </summary>
		private static void _getDistinctChildrenValues<T>(HashSet<int> alreadyReadObjects, Dictionary<int, T> foundObjects, object obj, int? depth) where T : class
		{
			// Initial condition: If first param is a null object, just skip this function.
			if (obj != null)
			{
				// Condition: Maybe there's an indicated depth limit?.
				// No: Keep iterating.
				// Yes: Only keep iterating if indicated depth is greater than zero. If is not, skip this function.
				if (depth == null || depth.Value > 0)
				{
					// Condition: Have we already read this object?.
					// No: Keep iterating.
					// Yes: Skip this function.
					var objHashCode = RuntimeHelpers.GetHashCode(obj);
					// Add returns false for a hash already seen, which also stops cycles from
					// recursing forever.
					if (alreadyReadObjects.Add(objHashCode))
					{
						var type = obj.GetType();

						// Condition: Is type being searched on this object type?.
						// No: Keep iterating.
						// Yes: Should add it to the distinct collection.
						if (typeof(T).IsAssignableFrom(type))
						{
							// Condition: Have we already found this object?.
							// No: Should add.
							// Yes: Skip this function.
							if (!foundObjects.ContainsKey(obj.GetHashCode()))
							{
								foundObjects.Add(obj.GetHashCode(), (T)obj);
							}
							else
							{
								// Returning here prevents descending into a match a second time.
								return;
							}
						}

						// Condition: Object's type is not a primitive or simple object.
						// Yes: Keep deep searching.
						// No: Skip this object type, certainly it will not containt the Type being searched?.
						if (!(type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)))
						{
							// Condition: Is object an enumerable?.
							// Yes: We should look into its elements.
							// No: We should look into its properties.
							if (type.GetInterfaces().Contains(typeof(IEnumerable)))
							{
								// Strings are excluded earlier, so their characters are never
								// walked as elements.
								IEnumerable enumerable = (IEnumerable)obj;
								foreach (var elem in enumerable)
								{
									// Each element costs one depth level, so with the default
									// depth of 3 a collection property of the root reaches its
									// items' properties only one level down.
									_getDistinctChildrenValues(alreadyReadObjects, foundObjects, elem, depth - 1);
								}
							}
							else if (typeof(T).IsAssignableFrom(type)) // We should only look into properties when type of T is assignable to current type.
							{
								// Properties are read only on objects assignable to T, so matches
								// nested under unrelated types are reached only through
								// collections.
								var properties = CachedLoader.LoadProperties(obj);
								foreach (var prop in properties)
								{
									var value = prop.GetValue(obj);
									_getDistinctChildrenValues(alreadyReadObjects, foundObjects, value, depth - 1);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Results are keyed by hash code; a null root or a depth of zero or less returns an empty
		/// dictionary.
		/// </summary>
		public static Dictionary<int, T> GetDistinctChildrenValues<T>(object rootEntity, int? depth = 3) where T : class
		{
			// For found objects.
			var foundObjects = new Dictionary<int, T>();
			// For objects already read in this search.
			var alreadyReadObjects = new HashSet<int>();

			_getDistinctChildrenValues(alreadyReadObjects, foundObjects, rootEntity, depth);
			return foundObjects;
		}
	}
}
