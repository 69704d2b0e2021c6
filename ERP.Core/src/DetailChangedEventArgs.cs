/*
 * Event data that carries a DetailChangeType together with the affected entity object. Both values
 * are fixed at construction and exposed read-only, along with the entity's runtime type.
 */
using ERP.Entities;
using System;
using System.Security.Cryptography;

namespace ERP.Core
{
    public class DetailChangedEventArgs : EventArgs
    {
        private DetailChangeType _ChangeType;
        private Object _Entity;

        public DetailChangedEventArgs(DetailChangeType type, Object entity) {
            _ChangeType = type;
            _Entity = entity;
        }

        public DetailChangeType ChangeType {
            get { return _ChangeType; }
        }

        public Object Entity {
            get { return _Entity; }
        }

        public Type EntityType {
            get { 
                // Throws NullReferenceException when the entity passed to the constructor was
                // null.
                return Entity.GetType(); 
            }
        }
    }
}
