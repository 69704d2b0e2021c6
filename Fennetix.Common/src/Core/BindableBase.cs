using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Fennetix.Common.Core
{
    /// <summary>
    /// Base of the entities and view models: property change notification and the check the lazy
    /// navigation properties make before loading.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// A navigation property is loaded only when its foreign key is set and the cached object's
        /// key (null when nothing is cached) is another one.
        /// </summary>
        protected bool ShoudLoadNavigationProperty<TLoadedKey, TForeignKey>(TLoadedKey loadedKey, TForeignKey foreignKey)
        {
            return NavigationKeyDiffers(loadedKey, foreignKey);
        }

        protected bool ShoudLoadNavigationProperty<TNavigation, TLoadedKey, TForeignKey>(TNavigation loaded, TLoadedKey loadedKey, TForeignKey foreignKey)
        {
            if (foreignKey == null)
            {
                return false;
            }
            return loaded == null || NavigationKeyDiffers(loadedKey, foreignKey);
        }

        internal static bool NavigationKeyDiffers(object loadedKey, object foreignKey)
        {
            if (foreignKey == null)
            {
                return false;
            }
            return loadedKey == null || !loadedKey.Equals(foreignKey);
        }
    }

    public static class BindableBaseExtensions
    {
        public static bool ShoudLoadNavigationProperty<TEntity, TNavigation, TKey>(this TEntity entity, TNavigation loaded,
            Func<TNavigation, TKey> loadedKey, Func<TEntity, TKey> foreignKey)
            where TEntity : BindableBase
        {
            object fk = foreignKey(entity);
            if (fk == null)
            {
                return false;
            }
            return loaded == null || BindableBase.NavigationKeyDiffers(loadedKey(loaded), fk);
        }
    }

    /// <summary>
    /// Bindable object shown in a view, with a status line for it.
    /// </summary>
    public abstract class BindableUI : BindableBase
    {
        private string _statusMessage;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }
    }
}
