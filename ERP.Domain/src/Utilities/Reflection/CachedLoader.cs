/*
 * Caches reflection lookups of types, properties and methods in two static dictionaries that every
 * caller shares for the life of the process. CachedLoader checks its cache first. On a miss it
 * falls back to Type.GetType, GetProperty or GetMethod and records what it found. CachedLoaderItem
 * holds the members found for one type, keyed by member name. Because the keys are names, a type
 * has one entry per name: the first member cached under a name wins. A later lookup that wants a
 * different kind of member, or a different overload, goes back to reflection on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ERP.Domain.Utilities.Reflection
{
	/// <summary>
	/// Describe all cached members for an object Type.
	/// </summary>
	public class CachedLoaderItem
	{
		/// <summary>
		/// Set once AddAllProperties has run, so the full GetProperties scan happens at most once
		/// per item.
		/// </summary>
		public bool AreAllPropertiesLoaded { get; private set; }
		public Dictionary<string, MemberInfo> CachedMembers { get; private set; }
		/// <summary>
		/// Lazy: the cached members are filtered each time this is enumerated. It therefore
		/// includes properties cached one by one before or after AddAllProperties, and it skips
		/// cached methods.
		/// </summary>
		public IEnumerable<PropertyInfo> Properties
		{
			get
			{
				foreach (var member in CachedMembers.Values)
				{
					if (member is PropertyInfo propertyInfo)
					{
						yield return propertyInfo;
					}
				}
			}
		}

		public CachedLoaderItem()
		{
			AreAllPropertiesLoaded = false;
			CachedMembers = new Dictionary<string, MemberInfo>();
		}

		/// <summary>
		/// Matches by name only, so two overloads of a method count as the same member.
		/// </summary>
		public bool Contains(MemberInfo memberInfo)
		{
			return CachedMembers.ContainsKey(memberInfo.Name);
		}
		/// <summary>
		/// Dictionary.Add throws ArgumentException when the name is already present, so callers
		/// check Contains first.
		/// </summary>
		public void Add(MemberInfo memberInfo)
		{
			CachedMembers.Add(memberInfo.Name, memberInfo);
		}

		public bool TryGetValue(string memberName, out MemberInfo cachedMemberInfo)
		{
			return CachedMembers.TryGetValue(memberName, out cachedMemberInfo);
		}

		public void AddAllProperties(Type type)
		{
			if (!AreAllPropertiesLoaded)
			{
				// Returns the public properties. A name that is already cached, whether as a
				// property or as a method, keeps its existing entry.
				var properties = type.GetProperties();
				foreach (var property in properties)
				{
					if (!Contains(property))
					{
						Add(property);
					}
				}
				AreAllPropertiesLoaded = true;
			}
		}
	}

	public static class CachedLoader
	{
		static CachedLoader()
		{
			_cache = new Dictionary<Type, CachedLoaderItem>();
			_typesCache = new Dictionary<string, Type>();
		}

		private static Dictionary<Type, CachedLoaderItem> _cache;
		private static Dictionary<string, Type> _typesCache;

		/// <summary>
		/// The cache key is "typeName, assemblyName" exactly as passed, and Type.GetType resolves
		/// that same string. When Type.GetType returns null, null is returned and nothing is
		/// cached.
		/// </summary>
		public static Type LoadType(string typeName, string assemblyName)
		{
			if (_tryGetCachedType(typeName, assemblyName, out Type cachedType))
			{
				return cachedType;
			}
			var type = Type.GetType($"{typeName}, {assemblyName}");
			if (type == null)
			{
				return null;
			}
			Cache(type);
			return type;
		}

		public static PropertyInfo LoadProperty(object obj, string propertyName)
		{
			return LoadProperty(obj.GetType(), propertyName);
		}
		/// <summary>
		/// Uses the runtime type of obj rather than its declared type, and casts the property value
		/// to T.
		/// </summary>
		public static T LoadPropertyValue<T>(object obj, string propertyName)
		{
			return (T)LoadProperty(obj.GetType(), propertyName).GetValue(obj);
		}

		/// <summary>
		/// Type here is the generic argument, not System.Type, so typeof(Type) is whatever type the
		/// caller supplies.
		/// </summary>
		public static PropertyInfo LoadProperty<Type>(string propertyName)
		{
			return LoadProperty(typeof(Type), propertyName);
		}

		/// <summary>
		/// A cache hit needs a PropertyInfo cached under the name. If a method holds that name,
		/// every call reflects again and Cache leaves the method in place.
		/// </summary>
		public static PropertyInfo LoadProperty(Type type, string propertyName)
		{
			if (_tryGetCachedProperty(type, propertyName, out PropertyInfo cachedProperty))
			{
				return cachedProperty;
			}

			var property = type.GetProperty(propertyName);
			if (property == null)
			{
				return null;
			}

			Cache(type, property);
			return property;
		}

		public static IEnumerable<PropertyInfo> LoadProperties(Type type)
		{
			if (!_cache.TryGetValue(type, out CachedLoaderItem cachedLoaderItem))
			{
				cachedLoaderItem = new CachedLoaderItem();
				_cache.Add(type, cachedLoaderItem);
			}
			cachedLoaderItem.AddAllProperties(type);
			return cachedLoaderItem.Properties;
		}

		public static IEnumerable<PropertyInfo> LoadProperties(object obj)
		{
			var type = obj.GetType();
			return LoadProperties(type);
		}

		/// <summary>
		/// Candidates come from System.Linq.Enumerable, and type only picks the cache entry they
		/// are recorded under. Because this is an iterator, nothing is cached until it is
		/// enumerated. Only the first overload yielded is stored, since later ones share its name.
		/// </summary>
		public static IEnumerable<MethodInfo> LoadMethods(Type type, string name, int? numParams = null)
		{
			var methods = typeof(System.Linq.Enumerable).GetMethods();
			foreach (var method in methods)
			{
				if (method.Name == name)
				{
					if (!numParams.HasValue || method.GetParameters().Length == numParams.Value)
					{
						Cache(type, method);
						yield return method;
					}
				}
			}
		}
		public static MethodInfo LoadMethod(object obj, string methodName, Type[] types = null)
		{
			return LoadMethod(obj.GetType(), methodName, types);
		}

		public static MethodInfo LoadMethod<ForType>(string methodName, Type[] types = null)
		{
			return LoadMethod(typeof(ForType), methodName, types);
		}
		
		public static MethodInfo LoadMethod(Type type, string methodName, Type[] types = null)
		{
			// The cache is checked by name, and a cached overload is returned only when types is
			// null or matches its parameter types.
			if (_tryGetCachedMethod(type, methodName, out MethodInfo cachedMethod)
				&& (types == null || cachedMethod.GetParameters().Select(p => p.ParameterType).SequenceEqual(types)))
			{
				return cachedMethod;
			}

			MethodInfo method;
			if (types == null)
			{
				// Type.GetMethod by name alone throws AmbiguousMatchException when the name is
				// overloaded.
				method = type.GetMethod(methodName);
			}
			else
			{
				// Selects the overload whose parameter types match the given types.
				method = type.GetMethod(methodName, types);
			}
			if (method == null)
			{
				return null;
			}

			// If another overload is already cached under this name it stays, so this overload is
			// found by reflection on each call.
			Cache(type, method);
			return method;
		}

		public static void Cache(Type type)
		{
			if (_cache.TryGetValue(type, out CachedLoaderItem cachedLoaderItem))
			{
				return;
			}
			// Key format matches the lookup in _tryGetCachedType; a type with no cached members
			// that is cached twice overwrites its entry.
			_typesCache[$"{type.FullName}, {type.Assembly.GetName().Name}"] = type;
		}
		public static void Cache<Type>(MemberInfo memberInfo)
		{
			Cache(typeof(Type), memberInfo);
		}
		/// <summary>
		/// Creates the per-type item on first use. A member whose name is already cached for the
		/// type is ignored.
		/// </summary>
		public static void Cache(Type type, MemberInfo memberInfo)
		{
			if (_cache.TryGetValue(type, out CachedLoaderItem cachedLoaderItem))
			{
				if (cachedLoaderItem.Contains(memberInfo))
				{
					return;
				}
			}
			else
			{
				cachedLoaderItem = new CachedLoaderItem();
				_cache.Add(type, cachedLoaderItem);
			}

			cachedLoaderItem.Add(memberInfo);
		}

		private static bool _tryGetCachedType(string typeName, string assemblyName, out Type type)
		{
			type = null;
			if (_typesCache.TryGetValue($"{typeName}, {assemblyName}", out Type cachedType))
			{
				type = cachedType;
			}

			return type != null;
		}
		private static bool _tryGetCachedProperty(Type type, string propertyName, out PropertyInfo propertyInfo)
		{
			propertyInfo = null;
			if (_tryGetCachedMember(type, propertyName, out MemberInfo memberInfo))
			{
				switch (memberInfo)
				{
					case PropertyInfo cachedPropertyInfo:
						{
							propertyInfo = cachedPropertyInfo;
							break;
						}
				}
			}

			return propertyInfo != null;
		}
		private static bool _tryGetCachedMethod(Type type, string methodName, out MethodInfo methodInfo)
		{
			methodInfo = null;
			if (_tryGetCachedMember(type, methodName, out MemberInfo memberInfo))
			{
				switch (memberInfo)
				{
					case MethodInfo cachedMethodInfo:
						{
							methodInfo = cachedMethodInfo;
							break;
						}
				}
			}

			return methodInfo != null;
		}
		/// <summary>
		/// Shared by the property and method lookups. Returns false when the type has no item or no
		/// member of that name. The callers then also return false when the member is of the other
		/// kind.
		/// </summary>
		private static bool _tryGetCachedMember(Type type, string memberName, out MemberInfo memberInfo)
		{
			memberInfo = null;
			if (_cache.TryGetValue(type, out CachedLoaderItem cachedTypeObj))
			{
				if (cachedTypeObj.TryGetValue(memberName, out MemberInfo cachedMemberInfo))
				{
					memberInfo = cachedMemberInfo;
				}
			}

			return memberInfo != null;
		}
	}
}
