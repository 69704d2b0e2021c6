/*
 * Reflection and lookup helpers for entities. IsReferenced reports whether a saved entity has any
 * non-empty ObservableCollection property. The combo-item methods map the context's entity type
 * names to display text, sorted by that text.
 */
using ERP.Database;
using ERP.Domain.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace ERP.Core
{
    public static class EntityHelpers
    {
        /// <summary>
        /// excludedTypes filters by collection element type, so including typeof(X) skips every
        /// collection of X; the first non-empty collection ends the scan with true.
        /// </summary>
        public static bool IsReferenced(this BaseEntity entity, List<Type> excludedTypes = null)
        {
            // New entities return false without inspecting any property.
            if (!entity.IsNew)
            {
                var oC = typeof(ObservableCollection<>);

                var anyMethods = typeof(System.Linq.Enumerable).GetMethods().Where(x => x.Name == "Any");
                // It is invoked below with a single argument, so it is used as the one-parameter
                // Any and closed over each element type by MakeGenericMethod.
                var anyMethod = CachedLoader.LoadMethods(typeof(Enumerable), "Any", 1).First();

                var properties = CachedLoader.LoadProperties(entity);

                foreach (var property in properties)
                {
                    var type = property.PropertyType;

                    // The check compares Name only, that is ObservableCollection`1.
                    if (type.IsGenericType && type.Name == oC.Name)
                    {
                        var genericType = type.GenericTypeArguments[0];

                        if (excludedTypes == null || !excludedTypes.Contains(genericType))
                        {
                            var myAnyMethod = anyMethod.MakeGenericMethod(genericType);
                            var propertyValue = property.GetValue(entity);
                            var anyResult = (bool)myAnyMethod.Invoke(null, new[] { propertyValue });

                            if (anyResult)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public static Dictionary<string, string> GetEntityTypesComboItems(ErpDatabaseContainer dbContext)
        {
            // Each name gets its EntityTypes.<name>.Label resource, or itself when that is empty
            // or missing, so a name with no label maps to itself; ToDictionary throws on duplicate
            // names.
            return dbContext.GetEntityTypes().ToDictionary(x => x, x => string.IsNullOrEmpty(Properties.Resources.ResourceManager.GetString("EntityTypes." + x + ".Label")) ? x : Properties.Resources.ResourceManager.GetString("EntityTypes." + x + ".Label")).OrderBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
        }

        public static Dictionary<string, string> GetEntityTypesComboItemsDev(ErpDatabaseContainer dbContext)
        {
            return dbContext.GetEntityTypes().ToDictionary(x => x, x => x).OrderBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
        }
    }
}
