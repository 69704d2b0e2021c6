/*
 * Holds a record with a name, the creadopor/fcreo/modifipor/fupdate fields and three related
 * collections, and raises a change notification through BindableBase each time a scalar property
 * is assigned. Each collection getter passes the injected loader delegate and the backing field by
 * reference to Load, which gives the loader a chance to fill related rows when the collection is
 * read. The parameterless constructor gives every collection an empty HashSet. The constructor
 * taking a loader runs that constructor first and then stores the delegate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class grupoimpto : BindableBase
    {
        private int _Id;
        private string _nombre;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private ICollection<articulo> _articulos;
        private ICollection<grupoimptodetalle> _grupoimptodetalles;
        private ICollection<itart> _itarts;

        /// <summary>
        /// Chained to the parameterless constructor, so the empty sets exist before the loader is
        /// stored. The collection setters used there never read LazyLoader, so this order causes no
        /// problem.
        /// </summary>
        public grupoimpto(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays null when the instance is built with the parameterless constructor, and that null
        /// is what the collection getters then pass to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                // The string must match the property name exactly, because listeners match on it;
                // renaming the property without updating the string leaves them waiting for a name
                // that is never raised. The event fires on every assignment, even when the value
                // is unchanged.
                this.OnPropertyChanged("Id");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                this.OnPropertyChanged("nombre");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                this.OnPropertyChanged("creadopor");
            }
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                this.OnPropertyChanged("fcreo");
            }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                this.OnPropertyChanged("modifipor");
            }
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                this.OnPropertyChanged("fupdate");
            }
        }
        public virtual ICollection<articulo> articulos
        {
            // ref hands Load the field itself rather than a copy of its current reference.
            get { return LazyLoader.Load(this, ref _articulos); }
            // Replacing the collection raises no change notification, unlike the scalar setters.
            set { _articulos = value; }
        }

        public virtual ICollection<grupoimptodetalle> grupoimptodetalles
        {
            get { return LazyLoader.Load(this, ref _grupoimptodetalles); }
            set { _grupoimptodetalles = value; }
        }

        public virtual ICollection<itart> itarts
        {
            get { return LazyLoader.Load(this, ref _itarts); }
            set { _itarts = value; }
        }

        public grupoimpto()
        {
            this.articulos = new HashSet<articulo>();
            this.grupoimptodetalles = new HashSet<grupoimptodetalle>();
            this.itarts = new HashSet<itart>();
        }
    }
}
