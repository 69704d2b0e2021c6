/*
 * Holds one artgrupodimalmacenamientoconfig line belonging to an artgrupodimalmacenamiento. The
 * line carries dimensionid, numerolinea and eight boolean flags. Every scalar setter stores its
 * value and raises OnPropertyChanged with the property name. The single navigation back to the
 * parent group is fetched through LazyLoader.Load only when ShoudLoadNavigationProperty, given the
 * cached parent's id and grupodimalmacenamientoID, returns true. Otherwise the cached parent is
 * returned unchanged.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artgrupodimalmacenamientoconfig : BindableBase 
    {
        #region Your code goes here

        private long _id;
        /// <summary>
        /// This foreign key links the line to its parent; the parent artgrupodimalmacenamiento
        /// lists these lines in its artgrupodimalmacenamientoconfigs collection.
        /// </summary>
        private long _grupodimalmacenamientoID;
        /// <summary>
        /// dimensionid and numerolinea are plain ints with no range check in their setters, so any
        /// value, including zero or a negative number, is stored and notified.
        /// </summary>
        private int _dimensionid;
        private int _numerolinea;
        /// <summary>
        /// The eight flags default to false until set, and each one notifies on its own; setting
        /// several raises one OnPropertyChanged per flag in the order they are assigned.
        /// </summary>
        private bool _activo;
        private bool _recepcionblanco;
        private bool _salidablanco;
        private bool _inventariofisico;
        private bool _inventariofinanciero;
        private bool _plancoberturadimension;
        private bool _preciocompra;
        private bool _precioventa;

        /// <summary>
        /// The only consumer in this type is the parent navigation getter; with the parameterless
        /// constructor it stays null.
        /// </summary>
        private readonly Action<object, string> LazyLoader;
        private artgrupodimalmacenamiento _artgrupodimalmacenamiento;

        public artgrupodimalmacenamientoconfig()
        {
        }

        public artgrupodimalmacenamientoconfig(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public long grupodimalmacenamientoID
        {
            get
            {
                return _grupodimalmacenamientoID;
            }
            set
            {
                _grupodimalmacenamientoID = value;
                OnPropertyChanged("grupodimalmacenamientoID");
            }
        }
        public int dimensionid
        {
            get
            {
                return _dimensionid;
            }
            set
            {
                _dimensionid = value;
                OnPropertyChanged("dimensionid");
            }
        }
        public int numerolinea
        {
            get
            {
                return _numerolinea;
            }
            set
            {
                _numerolinea = value;
                OnPropertyChanged("numerolinea");
            }
        }
        public bool activo
        {
            get
            {
                return _activo;
            }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }
        public bool recepcionblanco
        {
            get
            {
                return _recepcionblanco;
            }
            set
            {
                _recepcionblanco = value;
                OnPropertyChanged("recepcionblanco");
            }
        }
        public bool salidablanco
        {
            get
            {
                return _salidablanco;
            }
            set
            {
                _salidablanco = value;
                OnPropertyChanged("salidablanco");
            }
        }
        public bool inventariofisico
        {
            get
            {
                return _inventariofisico;
            }
            set
            {
                _inventariofisico = value;
                OnPropertyChanged("inventariofisico");
            }
        }
        public bool inventariofinanciero
        {
            get
            {
                return _inventariofinanciero;
            }
            set
            {
                _inventariofinanciero = value;
                OnPropertyChanged("inventariofinanciero");
            }
        }
        public bool plancoberturadimension
        {
            get
            {
                return _plancoberturadimension;
            }
            set
            {
                _plancoberturadimension = value;
                OnPropertyChanged("plancoberturadimension");
            }
        }
        public bool preciocompra
        {
            get
            {
                return _preciocompra;
            }
            set
            {
                _preciocompra = value;
                OnPropertyChanged("preciocompra");
            }
        }
        public bool precioventa
        {
            get
            {
                return _precioventa;
            }
            set
            {
                _precioventa = value;
                OnPropertyChanged("precioventa");
            }
        }

        public virtual artgrupodimalmacenamiento artgrupodimalmacenamiento
        {
            // The key pairing is the parent's id against grupodimalmacenamientoID. The setter
            // writes only the field and leaves grupodimalmacenamientoID as it was.
            get => ShoudLoadNavigationProperty(_artgrupodimalmacenamiento?.id, grupodimalmacenamientoID) ? LazyLoader.Load(this, ref _artgrupodimalmacenamiento) : _artgrupodimalmacenamiento;
            set => this._artgrupodimalmacenamiento = value;
        }
        #endregion
    }
}
