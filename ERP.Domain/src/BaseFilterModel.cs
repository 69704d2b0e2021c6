using System;

using ERP.Database;
using ERP.Domain.Interfaces.Models;

namespace ERP.Domain {

    /// <summary>
    /// Represents the base filter model for a given filter entity, table entity and base entity.
    /// </summary>
    /// <typeparam name="EntityClass"> The base type of both entities. </typeparam>
    /// <typeparam name="TableEntityClass"> A model field generator object. </typeparam>
    public class BaseFilterModel<EntityClass, TableEntityClass> : BaseModel<EntityClass, TableEntityClass>, IFilterModel<EntityClass, TableEntityClass>
        where EntityClass : BaseEntity
        where TableEntityClass : IGenericTable<ITableField> {

        #region Values

        /// <summary>
        /// The callback to be invoked from filtering.
        /// </summary>
        private Action _onFilterCallback;

        /// <summary>
        /// The string containing the generated mixed filter string.
        /// </summary>
        private string _mixedFilterString;

        /// <summary>
        /// Gets or sets the mixed filter string for the filter information.
        /// </summary>
        public string MixedFilterString {
            get => _mixedFilterString;
            set {
                _mixedFilterString = value;
                // Raised even when the value is unchanged, so assigning the same filter text still
                // triggers the callback.
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The callback to be invoked after a filter is performed in the filter model.
        /// <para> By default, an empty callback - no action - is performed. </para>
        /// </summary>
        public Action OnFilterCallback {
            // Falls back to a fresh no-op delegate when none is set, so callers can invoke the
            // result directly without a null check; the getter never returns null.
            get => _onFilterCallback ?? (() => { });
            set {
                _onFilterCallback = value;
                NotifyPropertyChanged(nameof(OnFilterCallback));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialises the filter model with the accompanying entity.
        /// </summary>
        /// <param name="entity"> The model entity. </param>
        public BaseFilterModel(EntityClass entity) : base(entity) {
            this.Entity = entity;

            // Subscribing to our own event means every property change, including
            // MixedFilterString and OnFilterCallback itself, runs the callback; setting
            // OnFilterCallback therefore invokes the newly assigned action at once.
            PropertyChanged += OnPropertyChanged;
            // Only the entity passed here is watched; assigning a different Entity later leaves
            // the handler on the old instance and none on the new one.
            Entity.PropertyChanged += OnEntityPropertyChanged;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Called when the filter model is changed. This triggers a filter callback
        /// action regardless of the property name.
        /// </summary>
        /// <param name="sender"> The model that changed. </param>
        /// <param name="e"> The property that changed and its changed values. </param>
        public virtual void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // The callback is invoked synchronously on the notifying thread, and any exception it
            // throws propagates back through the property setter that raised the change.
            OnFilterCallback();
        }

        /// <summary>
        /// Called when the filter entity is changed. This triggers a filter callback
        /// action regardless of the property name.
        /// </summary>
        /// <param name="sender"> The entity that changed. </param>
        /// <param name="e"> The property that changed and its changed values. </param>
        public virtual void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Any entity property change re-runs the callback, so a callback that writes to the
            // entity re-enters this handler.
            OnFilterCallback();
        }

        #endregion
    }
}
