/*
 * Holds a link row tying a regla, through reglaID, to articuloID, grupoID, lineaID, proveedorID,
 * marcaID, bodegaID and metaID, with an optional excluir flag. Each scalar setter stores its value
 * and raises a BindableBase change notification. Every navigation getter passes the cached
 * entity's key and the foreign-key property to ShoudLoadNavigationProperty, returns the cache on
 * true, and otherwise calls LazyLoader.Load and stores the result. Unlike regla, this class does
 * not override OnPropertyChanged and caches no summary.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class reglaart : BindableBase
    {
        private int _id;
        private int _reglaID;
        private string _articuloID;
        private string _grupoID;
        private string _lineaID;
        private string _proveedorID;
        private string _marcaID;
        private string _bodegaID;
        private int _empresaID;
        /// <summary>
        /// Three states: null, true or false. Nothing in this class gives null a meaning of its
        /// own.
        /// </summary>
        private Nullable<bool> _excluir;
        /// <summary>
        /// Nullable, so the meta navigation uses Nullable&lt;int&gt; for both the cached key and
        /// this foreign key.
        /// </summary>
        private Nullable<int> _metaID;
        private articulo _articulo;
        private bodega _bodega;
        private empresa _empresa;
        private grupo _grupo;
        private linea _linea;
        private marca _marca;
        private meta _meta;
        private regla _regla;
        private tercero _tercero;
    
        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the delegate every navigation
        /// getter passes to LazyLoader.Load. The parameterless constructor leaves it null.
        /// </summary>
        public reglaart(Action<object, string> lazyLoader) : this() {
            LazyLoader = lazyLoader;
        }
        Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get => _id;
            set {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int reglaID
        {
            get => _reglaID;
            set {
                _reglaID = value;
                OnPropertyChanged("reglaID");
            }
        }
    
        public string articuloID
        {
            get => _articuloID;
            set {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
    
        public string grupoID
        {
            get => _grupoID;
            set {
                _grupoID = value;
                OnPropertyChanged("grupoID");
            }
        }
    
        public string lineaID
        {
            get => _lineaID;
            set {
                _lineaID = value;
                OnPropertyChanged("lineaID");
            }
        }
    
        public string proveedorID
        {
            get => _proveedorID;
            set {
                _proveedorID = value;
                OnPropertyChanged("proveedorID");
            }
        }
    
        public string marcaID
        {
            get => _marcaID;
            set {
                _marcaID = value;
                OnPropertyChanged("marcaID");
            }
        }
    
        public string bodegaID
        {
            get => _bodegaID;
            set {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }
    
        public int empresaID
        {
            get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public Nullable<bool> excluir
        {
            get => _excluir;
            set {
                _excluir = value;
                OnPropertyChanged("excluir");
            }
        }
    
        public Nullable<int> metaID
        {
            get => _metaID;
            set {
                _metaID = value;
                OnPropertyChanged("metaID");
            }
        }

        /// <summary>
        /// Pattern for all navigations here: key check first, loader call and cache replacement
        /// only when ShoudLoadNavigationProperty returns false.
        /// </summary>
        public virtual articulo articulo
        {
            get => ShoudLoadNavigationProperty<string, string>(_articulo?.codigo, articuloID) ? _articulo : _articulo = LazyLoader.Load(this, ref _articulo);
            set => _articulo = value;
        }

        public virtual bodega bodega
        {
            get => ShoudLoadNavigationProperty<string, string>(_bodega?.codigo, bodegaID) ? _bodega : _bodega = LazyLoader.Load(this, ref _bodega);
            set => _bodega = value;
        }

        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, int>(_empresa?.id, empresaID) ? _empresa : _empresa = LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        public virtual grupo grupo
        {
            get => ShoudLoadNavigationProperty<string, string>(_grupo?.codigo, grupoID) ? _grupo : _grupo = LazyLoader.Load(this, ref _grupo);
            set => _grupo = value;
        }

        public virtual linea linea
        {
            get => ShoudLoadNavigationProperty<string, string>(_linea?.codigo, lineaID) ? _linea : _linea = LazyLoader.Load(this, ref _linea);
            set => _linea = value;
        }

        public virtual marca marca
        {
            get => ShoudLoadNavigationProperty<string, string>(_marca?.codigo, marcaID) ? _marca : _marca = LazyLoader.Load(this, ref _marca);
            set => _marca = value;
        }

        /// <summary>
        /// The only navigation here whose foreign key is itself nullable, hence both type arguments
        /// being Nullable&lt;int&gt;.
        /// </summary>
        public virtual meta meta
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, Nullable<int>>(_meta?.id, metaID) ? _meta : _meta = LazyLoader.Load(this, ref _meta);
            set => _meta = value;
        }

        /// <summary>
        /// Resolves the owning regla by reglaID; regla exposes the reverse side through its
        /// reglaarts collection.
        /// </summary>
        public virtual regla regla
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, int>(_regla?.id, reglaID) ? _regla : _regla = LazyLoader.Load(this, ref _regla);
            set => _regla = value;
        }

        /// <summary>
        /// Keyed by proveedorID compared against the tercero's id, so proveedorID is what this
        /// navigation's key check sees.
        /// </summary>
        public virtual tercero tercero
        {
            get => ShoudLoadNavigationProperty<string, string>(_tercero?.id, proveedorID) ? _tercero : _tercero = LazyLoader.Load(this, ref _tercero);
            set => _tercero = value;
        }

        /// <summary>
        /// Unlike regla's constructor, this one sets nothing, and no collection needs creating.
        /// </summary>
        public reglaart()
        {
        }
    }
}
