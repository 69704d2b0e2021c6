/*
 * Holds one artgrupodimarticuloconfig line of an artgrupodimarticulo, carrying dimensionid,
 * numerolinea and three boolean flags, each set with change notification. The parent navigation is
 * fetched through LazyLoader.Load only when ShoudLoadNavigationProperty, comparing the cached
 * parent's id with grupodimarticuloID, returns true.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artgrupodimarticuloconfig : BindableBase 
    {
        #region Your code goes here

        private long _id;
        /// <summary>
        /// Links the line to its parent; the parent lists these lines in its
        /// artgrupodimarticuloconfigs collection.
        /// </summary>
        private long _grupodimarticuloID;
        private int _dimensionid;
        private int _numerolinea;
        private bool _activo;
        /// <summary>
        /// This line has only activo, preciocompra and precioventa as flags, a subset of those on
        /// artgrupodimalmacenamientoconfig; each defaults to false until set.
        /// </summary>
        private bool _preciocompra;
        private bool _precioventa;

        private readonly Action<object, string> LazyLoader;
        private artgrupodimarticulo _artgrupodimarticulo;

        public artgrupodimarticuloconfig()
        {
        }

        public artgrupodimarticuloconfig(Action<object, string> lazyLoader) : this()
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
        public long grupodimarticuloID
        {
            get
            {
                return _grupodimarticuloID;
            }
            set
            {
                _grupodimarticuloID = value;
                OnPropertyChanged("grupodimarticuloID");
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

        public virtual artgrupodimarticulo artgrupodimarticulo
        {
            // When the check returns false, the cached field is returned as it is, so a parent
            // assigned through the setter is kept even if grupodimarticuloID differs.
            get => ShoudLoadNavigationProperty(_artgrupodimarticulo?.id, grupodimarticuloID) ? LazyLoader.Load(this, ref _artgrupodimarticulo) : _artgrupodimarticulo;
            set => this._artgrupodimarticulo = value;
        }
        #endregion
    }
}
