/*
 * Stores a result row spanning fechaini to fechafin. It holds a required vrcomision, nullable
 * figures (porcecomi, vrventas, vrmetaventa, vrcxc, vrrecaudo and the global and per-row porce
 * fields) and free-text tipocomision and lineas. Each setter stores its value and raises a
 * BindableBase change notification; nothing in the class computes or cross-checks these figures.
 * The empresa and tercero navigations resolve on demand: each getter passes the cached entity's
 * key and the foreign-key value to ShoudLoadNavigationProperty and, when that returns false,
 * stores the result of LazyLoader.Load.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class resulcomi : BindableBase
    {
        private int _id;
        /// <summary>
        /// fechaini and fechafin are non-nullable, so an unset row carries DateTime.MinValue in
        /// both; nothing here checks their order.
        /// </summary>
        private System.DateTime _fechaini;
        private System.DateTime _fechafin;
        /// <summary>
        /// terceroID and tervendID are two separate string ids, and only tervendID drives the
        /// tercero navigation.
        /// </summary>
        private string _terceroID;
        private string _nombreregla;
        /// <summary>
        /// vrcomision is a plain decimal that defaults to 0. The remaining amounts and percentages
        /// are nullable, so for them null separates "not set" from zero.
        /// </summary>
        private decimal _vrcomision;
        private Nullable<decimal> _porcecomi;
        private Nullable<decimal> _vrventas;
        private Nullable<decimal> _vrmetaventa;
        private Nullable<decimal> _vrcxc;
        private Nullable<decimal> _vrrecaudo;
        private Nullable<decimal> _vrmetaventasglobal;
        private Nullable<decimal> _vrventasglobales;
        private Nullable<decimal> _porceutilglobal;
        private Nullable<decimal> _porcerentaglobal;
        private Nullable<decimal> _porceutilidad;
        private Nullable<decimal> _porcerenta;
        /// <summary>
        /// Free-text fields stored as given; the class does not parse or validate them.
        /// </summary>
        private string _tipocomision;
        private string _lineas;
        private string _tervendID;
        private int _empresaID;
        private empresa _empresa;
        private tercero _tercero;
    
        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the delegate both navigation
        /// getters pass to LazyLoader.Load.
        /// </summary>
        public resulcomi(Action<object, string> lazyLoader) : this() {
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
    
        public System.DateTime fechaini
        {
            get => _fechaini;
            set {
                _fechaini = value;
                OnPropertyChanged("fechaini");
            }
        }
    
        public System.DateTime fechafin
        {
            get => _fechafin;
            set {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
    
        public string terceroID
        {
            get => _terceroID;
            set {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
    
        public string nombreregla
        {
            get => _nombreregla;
            set {
                _nombreregla = value;
                OnPropertyChanged("nombreregla");
            }
        }
    
        public decimal vrcomision
        {
            get => _vrcomision;
            set {
                _vrcomision = value;
                OnPropertyChanged("vrcomision");
            }
        }
    
        public Nullable<decimal> porcecomi
        {
            get => _porcecomi;
            set {
                _porcecomi = value;
                OnPropertyChanged("porcecomi");
            }
        }
    
        public Nullable<decimal> vrventas
        {
            get => _vrventas;
            set {
                _vrventas = value;
                OnPropertyChanged("vrventas");
            }
        }
    
        public Nullable<decimal> vrmetaventa
        {
            get => _vrmetaventa;
            set {
                _vrmetaventa = value;
                OnPropertyChanged("vrmetaventa");
            }
        }
    
        public Nullable<decimal> vrcxc
        {
            get => _vrcxc;
            set {
                _vrcxc = value;
                OnPropertyChanged("vrcxc");
            }
        }
    
        public Nullable<decimal> vrrecaudo
        {
            get => _vrrecaudo;
            set {
                _vrrecaudo = value;
                OnPropertyChanged("vrrecaudo");
            }
        }
    
        public Nullable<decimal> vrmetaventasglobal
        {
            get => _vrmetaventasglobal;
            set {
                _vrmetaventasglobal = value;
                OnPropertyChanged("vrmetaventasglobal");
            }
        }
    
        public Nullable<decimal> vrventasglobales
        {
            get => _vrventasglobales;
            set {
                _vrventasglobales = value;
                OnPropertyChanged("vrventasglobales");
            }
        }
    
        public Nullable<decimal> porceutilglobal
        {
            get => _porceutilglobal;
            set {
                _porceutilglobal = value;
                OnPropertyChanged("porceutilglobal");
            }
        }
    
        public Nullable<decimal> porcerentaglobal
        {
            get => _porcerentaglobal;
            set {
                _porcerentaglobal = value;
                OnPropertyChanged("porcerentaglobal");
            }
        }
    
        public Nullable<decimal> porceutilidad
        {
            get => _porceutilidad;
            set {
                _porceutilidad = value;
                OnPropertyChanged("porceutilidad");
            }
        }
    
        public Nullable<decimal> porcerenta
        {
            get => _porcerenta;
            set {
                _porcerenta = value;
                OnPropertyChanged("porcerenta");
            }
        }
    
        public string tipocomision
        {
            get => _tipocomision;
            set {
                _tipocomision = value;
                OnPropertyChanged("tipocomision");
            }
        }
    
        public string lineas
        {
            get => _lineas;
            set {
                _lineas = value;
                OnPropertyChanged("lineas");
            }
        }
    
        public string tervendID
        {
            get => _tervendID;
            set {
                _tervendID = value;
                OnPropertyChanged("tervendID");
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
        /// Compares the cached empresa's id, null when nothing is cached, with empresaID. When
        /// ShoudLoadNavigationProperty returns false, the loader's result replaces the cache.
        /// </summary>
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, int>(_empresa?.id, empresaID) ? _empresa : _empresa = LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        /// <summary>
        /// Keyed by tervendID rather than terceroID, so setting terceroID alone has no effect on
        /// which tercero this getter loads or keeps.
        /// </summary>
        public virtual tercero tercero
        {
            get => ShoudLoadNavigationProperty<string, string>(_tercero?.id, tervendID) ? _tercero : _tercero = LazyLoader.Load(this, ref _tercero);
            set => _tercero = value;
        }

        /// <summary>
        /// Leaves LazyLoader null and all fields at their defaults, including DateTime.MinValue for
        /// both dates.
        /// </summary>
        public resulcomi()
        {
        }
    }
}
