/*
 * Carries the details of a detail change: the kind of change and the affected object, both set in
 * the constructor and exposed read-only.
 */
using System;

namespace ERP.Core.Mobile
{
    public class DetailChangedEventArgs : EventArgs
    {
        private DetailChangeType _ChangeType;
        private object _Entity;

        public DetailChangedEventArgs(DetailChangeType type, object entity)
        {
            _ChangeType = type;
            _Entity = entity;
        }

        public DetailChangeType ChangeType
        {
            get { return _ChangeType; }
        }

        public object Entity
        {
            get { return _Entity; }
        }

        public Type EntityType
        {
            // Calls GetType on Entity, so reading this throws NullReferenceException when the
            // event was built with a null entity.
            get { return this.Entity.GetType(); }
        }
    }
}
