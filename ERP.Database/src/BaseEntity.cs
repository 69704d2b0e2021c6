using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace ERP.Database
{
    /// <summary>
    /// Base of the database-first entities: the key and the soft-delete and audit columns every
    /// table carries, selection for lists, and change notification through SetProperty.
    /// </summary>
    [Serializable]
    public abstract class BaseEntity : IEntity, INotifyPropertyChanged
    {
        private bool _isSelected;

        public virtual int Id { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual DateTime CreatedAt { get; set; }
        public virtual DateTime UpdatedAt { get; set; }

        /// <summary>
        /// A row not yet stored has no key.
        /// </summary>
        [NotMapped]
        [BsonIgnore]
        public bool IsNew => Id == 0;

        /// <summary>
        /// The entity is one of the authentication database's (users, roles, companies...).
        /// </summary>
        public static bool IsAuthentication<TEntity>() => typeof(TEntity).Namespace == typeof(Authentication.User).Namespace;

        /// <summary>
        /// The entity's type name as note usages and attachment types store it; a lazy-loading
        /// proxy gives the name of the entity it stands for.
        /// </summary>
        public string GetEntityName() => System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(GetType()).Name;

        /// <summary>
        /// The entity is a TEntity (a lazy-loading proxy is the entity it stands for).
        /// </summary>
        public bool Is<TEntity>() => this is TEntity;

        public static bool Is<TEntity>(object entity) => entity is TEntity;

        [NotMapped]
        [BsonIgnore]
        public virtual bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, nameof(IsSelected));
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the current one.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
