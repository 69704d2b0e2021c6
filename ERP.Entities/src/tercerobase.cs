/*
 * Holds a numeric id and two collection navigations, terceros and terdircontactrelas, on a
 * BindableBase entity. Both collections start as empty HashSets. Each read of a collection goes
 * through LazyLoader.Load, which gets the entity, the backing field by ref and the navigation
 * name, so Load can assign the field in place before returning it.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tercerobase : BindableBase
    {
        #region Construtor

        /// <summary>
        /// Chains to the parameterless constructor first, so both HashSets exist before the loader
        /// delegate is stored.
        /// </summary>
        public tercerobase(Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }

        public tercerobase()
        {
            this.terceros = new HashSet<tercero>();
            this.terdircontactrelas = new HashSet<terdircontactrela>();
        }

        #endregion

        #region Lazy Loader

        /// <summary>
        /// Only the lazyLoader constructor assigns this; an instance built with the parameterless
        /// constructor leaves it unassigned.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region propiedades

        private long _id;
        public long id
        {
            get {
                return this._id;
            }
            set  {
                this._id = value;
                OnPropertyChanged("id");
            }
        }

        #endregion

        #region propiedades de navegacion

        private ICollection<tercero> _terceros;
        public virtual ICollection<tercero> terceros
        {
            get{
                // No key check runs before this call, unlike the single-object navigations on
                // related entities, so every read of terceros is routed through Load.
                return LazyLoader.Load(this, ref _terceros, "terceros");
            }
            set{
                this._terceros = value;
            }
        }

        private ICollection<terdircontactrela> _terdircontactrelas;
        public virtual ICollection<terdircontactrela> terdircontactrelas
        {
            get{
                return LazyLoader.Load(this, ref _terdircontactrelas, "terdircontactrelas");
            }
            set{
                this._terdircontactrelas = value;
            }
        }

        #endregion
    }
}
