/*
 * Holds a row pairing a vrmonto with a puntos count under a planfidelizaID. It can be narrowed by
 * lineaID, grupoID, marcaID, grupoterID and articuloID, limited by a fechadesde to fechahasta
 * range, and switched by vigente. Each scalar setter stores its value and raises a BindableBase
 * change notification. Every navigation getter passes the cached entity's key and the foreign-key
 * value to ShoudLoadNavigationProperty, returns the cache on true, and otherwise loads through
 * LazyLoader.Load and stores the result. Nothing in the class computes points from the amount or
 * checks the date range.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class reglapuntos : BindableBase
    {
        private int _id;
        /// <summary>
        /// Value-type fields start at their defaults, false and 0, until assigned.
        /// </summary>
        private bool _vigente;
        private decimal _vrmonto;
        private int _puntos;
        /// <summary>
        /// String ids start null until assigned, and the string-keyed navigations compare these
        /// values as they stand.
        /// </summary>
        private string _planfidelizaID;
        /// <summary>
        /// Both bounds are nullable and independent, so a row may have either, both or neither;
        /// nothing here checks that fechadesde precedes fechahasta.
        /// </summary>
        private Nullable<System.DateTime> _fechadesde;
        private Nullable<System.DateTime> _fechahasta;
        private string _lineaID;
        private string _grupoID;
        private string _marcaID;
        private string _grupoterID;
        private string _articuloID;
        private int _empresaID;
        private articulo _articulo;
        private empresa _empresa;
        private grupo _grupo;
        private grupoter _grupoter;
        private linea _linea;
        private marca _marca;
        private planfideliza _planfideliza;
    
        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the delegate the navigation
        /// getters hand to LazyLoader.Load.
        /// </summary>
        public reglapuntos(Action<object, string> lazyLoader) : this() {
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
    
        public bool vigente
        {
            get => _vigente;
            set {
                _vigente = value;
                OnPropertyChanged("vigente");
            }
        }
    
        public decimal vrmonto
        {
            get => _vrmonto;
            set {
                _vrmonto = value;
                OnPropertyChanged("vrmonto");
            }
        }
    
        public int puntos
        {
            get => _puntos;
            set {
                _puntos = value;
                OnPropertyChanged("puntos");
            }
        }
    
        public string planfidelizaID
        {
            get => _planfidelizaID;
            set {
                _planfidelizaID = value;
                OnPropertyChanged("planfidelizaID");
            }
        }
    
        public Nullable<System.DateTime> fechadesde
        {
            get => _fechadesde;
            set {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
    
        public Nullable<System.DateTime> fechahasta
        {
            get => _fechahasta;
            set {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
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
    
        public string grupoID
        {
            get => _grupoID;
            set {
                _grupoID = value;
                OnPropertyChanged("grupoID");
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
    
        public string grupoterID
        {
            get => _grupoterID;
            set {
                _grupoterID = value;
                OnPropertyChanged("grupoterID");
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
    
        public int empresaID
        {
            get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        /// <summary>
        /// Compares the cached articulo's codigo, null when nothing is cached, with articuloID.
        /// Only when ShoudLoadNavigationProperty returns false does the loader's result replace the
        /// cache.
        /// </summary>
        public virtual articulo articulo
        {
            get => ShoudLoadNavigationProperty<string, string>(_articulo?.codigo, articuloID) ? _articulo : _articulo = LazyLoader.Load(this, ref _articulo);
            set => _articulo = value;
        }

        /// <summary>
        /// empresaID is a plain int and is 0 until set, while the cached side is null whenever no
        /// empresa has been cached.
        /// </summary>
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

        public virtual grupoter grupoter
        {
            get => ShoudLoadNavigationProperty<string, string>(_grupoter?.codigo, grupoterID) ? _grupoter : _grupoter = LazyLoader.Load(this, ref _grupoter);
            set => _grupoter = value;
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
        /// The loyalty navigation matches the cached entity's codigo against the string
        /// planfidelizaID, like the other string-keyed navigations.
        /// </summary>
        public virtual planfideliza planfideliza
        {
            get => ShoudLoadNavigationProperty<string, string>(_planfideliza?.codigo, planfidelizaID) ? _planfideliza : _planfideliza = LazyLoader.Load(this, ref _planfideliza);
            set => _planfideliza = value;
        }

        /// <summary>
        /// Leaves LazyLoader null and every field at its default, so navigation getters called on
        /// such an instance hand a null delegate to Load.
        /// </summary>
        public reglapuntos()
        {
        }
    }
}
