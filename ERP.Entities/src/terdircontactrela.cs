/*
 * Joins a tercerobase to a dircontactbase by their long keys, with the esdireccion and esprincipal
 * flags stored on the link. Scalar setters store the value and then raise OnPropertyChanged with
 * the property name. Both navigations pass the cached object's id and the matching foreign key to
 * ShoudLoadNavigationProperty. They return the cached field when it answers false, and otherwise
 * call LazyLoader.Load with the field by ref and the navigation name.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class terdircontactrela : BindableBase
    {
        #region Construtor

        /// <summary>
        /// Runs the empty parameterless constructor first, then keeps the delegate that Load
        /// receives on every navigation read.
        /// </summary>
        public terdircontactrela(Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }

        public terdircontactrela()
        {
        }

        #endregion

        #region Lazy Loader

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

        /// <summary>
        /// Foreign key checked against tercerobase.id by the tercerobase navigation below.
        /// </summary>
        private long _tercerobaseID;
        public long tercerobaseID
        {
            get {
                return this._tercerobaseID;
            }
            set  {
                this._tercerobaseID = value;
                OnPropertyChanged("tercerobaseID");
            }
        }

        /// <summary>
        /// Foreign key checked against dircontactbase.id by the dircontactbase navigation below.
        /// </summary>
        private long _dircontactbaseID;
        public long dircontactbaseID
        {
            get {
                return this._dircontactbaseID;
            }
            set  {
                this._dircontactbaseID = value;
                OnPropertyChanged("dircontactbaseID");
            }
        }

        private bool _esdireccion;
        public bool esdireccion
        {
            get {
                return this._esdireccion;
            }
            set  {
                this._esdireccion = value;
                OnPropertyChanged("esdireccion");
            }
        }

        private bool _esprincipal;
        public bool esprincipal
        {
            get {
                return this._esprincipal;
            }
            set  {
                this._esprincipal = value;
                OnPropertyChanged("esprincipal");
            }
        }

        #endregion

        #region propiedades de navegacion

        private dircontactbase _dircontactbase;
        public virtual dircontactbase dircontactbase
        {
            get{
                // When _dircontactbase is null, ?.id passes null, while dircontactbaseID is a long
                // whose default is 0 for a freshly constructed row.
                if (!base.ShoudLoadNavigationProperty(this._dircontactbase?.id, this.dircontactbaseID))
                    return this._dircontactbase;
                return LazyLoader.Load(this, ref _dircontactbase, "dircontactbase");
            }
            set{
                // Stores the object without raising OnPropertyChanged and without touching
                // dircontactbaseID.
                this._dircontactbase = value;
            }
        }

        private tercerobase _tercerobase;
        public virtual tercerobase tercerobase
        {
            get{
                // Both values given to the check come from long properties, the cached
                // tercerobase.id lifted to nullable and tercerobaseID.
                if (!base.ShoudLoadNavigationProperty(this._tercerobase?.id, this.tercerobaseID))
                    return this._tercerobase;
                return LazyLoader.Load(this, ref _tercerobase, "tercerobase");
            }
            set{
                this._tercerobase = value;
            }
        }

        #endregion
    }
}
