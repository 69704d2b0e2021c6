using System.Runtime.CompilerServices;

namespace ERP.Entities.Extensions
{
    /// <summary>
    /// Helpers that navigation properties call to run an injected loader before the backing field
    /// is returned.
    /// </summary>
    public static class PocoLoadingExtensions
    {
        /// <summary>
        /// Public and mutable, so any caller can change it process-wide. The methods below never
        /// read it.
        /// </summary>
        public static bool MyLazyOn = true; //aqui se activa

        /// <summary>
        /// Runs the loader on every call, with no loaded flag. The field is read after the loader
        /// runs, so a value the loader writes is the one returned. CallerMemberName fills
        /// navigationName with the calling property's name, so call it from that property's getter.
        /// </summary>
        public static TRelated Load<TRelated>(this System.Action<object, string> loader, object entity, ref TRelated navigationField, [CallerMemberName] string navigationName = null)
            where TRelated : class
        {
            if (loader != null)
            {
                loader(entity, navigationName);
            }
            return navigationField;
        }

        /// <summary>
        /// Loads at most once per isLoaded flag. The flag is set to true even when loader is null,
        /// so a loader attached later will not run for this entity.
        /// </summary>
        public static TRelated LoadCollection<TRelated>(this System.Action<object, string> loader, object entity, ref TRelated navigationField, ref bool isLoaded, [CallerMemberName] string navigationName = null)
            where TRelated : class
        {
            if (!isLoaded)
            {
                if (loader != null)
                {
                    loader(entity, navigationName);
                }
                isLoaded = true;
            }
            return navigationField;
        }

        /// <summary>
        /// Runs the loader only when the foreign key is set and differs from the key of the cached
        /// navigation (null when nothing is cached); otherwise returns the field as it is.
        /// </summary>
        public static TRelated Load<TRelated>(this System.Action<object, string> loader, object entity, ref TRelated navigationField, object cachedKey, object foreignKey, [CallerMemberName] string navigationName = null)
            where TRelated : class
        {
            return Load(loader, entity, ref navigationField, foreignKey != null && !foreignKey.Equals(cachedKey), navigationName);
        }

        /// <summary>
        /// Runs the loader only when shouldLoad is true; otherwise returns the field as it is.
        /// </summary>
        public static TRelated Load<TRelated>(this System.Action<object, string> loader, object entity, ref TRelated navigationField, bool shouldLoad, [CallerMemberName] string navigationName = null)
            where TRelated : class
        {
            if (shouldLoad && loader != null)
            {
                loader(entity, navigationName);
            }
            return navigationField;
        }
    }
}
