/*
 * Entity whose scalar columns are exposed through setters that store the value and call
 * OnPropertyChanged with the property name, and whose related objects are cached in private fields
 * filled on demand. Each reference getter except ittranactivo first gives
 * ShoudLoadNavigationProperty the cached object's key and the matching key property of this row,
 * and calls the Load extension with the constructor's delegate only when that returns true.
 * Integer keys are compared with the related object's id and string keys with its codigo.
 * Navigation setters replace the cached object only: they raise no notification and leave the key
 * properties untouched.
 */
namespace ERP.Entities
{
    using System;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class ittran : BindableBase
    {
        /// <summary>
        /// Column values; each one backs a notifying property of the same name without the
        /// underscore.
        /// </summary>
        private int _id;
        private int _empresaID;
        private int _documentoID;
        private int _orden;
        private int _areadatosID;
        private string _cuentaID;
        private string _cuentacontrapID;
        private string _monedacod;
        private decimal _tipocambiof;
        private decimal _vrdebito;
        private decimal _vrcredito;
        private decimal _cantidad;
        private string _detalle;
        private string _terceroID;
        private string _ccostoID;
        private decimal _vrbase;
        private decimal _vrimpuesto;
        private bool _nodeduc;
        /// <summary>
        /// The only nullable key in this class, so a row may point to no related document; its
        /// value is what the documentorela getter checks.
        /// </summary>
        private Nullable<int> _docrelaID;
        private string _cuotadocr;
        private string _tareteID;
        private decimal _porcenimpuesto;
        private bool _tipomovcontable;
        /// <summary>
        /// Cached related objects; all but _ittranactivo are paired with one of the key fields
        /// above, and two hold the same type cuenta.
        /// </summary>
        private ittranactivo _ittranactivo;
        private areadatos _areadatos;
        private ccosto _ccosto;
        private cuenta _cuenta;
        private cuenta _cuentacontrap;
        private documento _documento;
        private documento _documentorela;
        private empresa _empresa;
        private tarete _tarete;
        private tercero _tercero;
    
        /// <summary>
        /// Runs the empty constructor first, then keeps the delegate that every navigation getter
        /// hands to Load.
        /// </summary>
        public ittran(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Not assigned when the parameterless constructor is used, so on that path Load receives
        /// an unset delegate.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

    
        /// <summary>
        /// Scalar pattern used throughout: store the value, then call OnPropertyChanged with the
        /// literal name, which must stay equal to the property name if it is renamed.
        /// </summary>
        public int id
        {
            get { return _id; }
            set 
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set 
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public int documentoID
        {
            get { return _documentoID; }
            set 
            {
                _documentoID = value;
                OnPropertyChanged("documentoID");
            }
        }
    
        public int orden
        {
            get { return _orden; }
            set 
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
    
        public int areadatosID
        {
            get { return _areadatosID; }
            set 
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
    
        public string cuentaID
        {
            get { return _cuentaID; }
            set 
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
    
        public string cuentacontrapID
        {
            get { return _cuentacontrapID; }
            set 
            {
                _cuentacontrapID = value;
                OnPropertyChanged("cuentacontrapID");
            }
        }
    
        public string monedacod
        {
            get { return _monedacod; }
            set 
            {
                _monedacod = value;
                OnPropertyChanged("monedacod");
            }
        }
    
        public decimal tipocambiof
        {
            get { return _tipocambiof; }
            set 
            {
                _tipocambiof = value;
                OnPropertyChanged("tipocambiof");
            }
        }
    
        /// <summary>
        /// vrdebito and vrcredito are stored independently; neither setter reads, checks or adjusts
        /// the other.
        /// </summary>
        public decimal vrdebito
        {
            get { return _vrdebito; }
            set 
            {
                _vrdebito = value;
                OnPropertyChanged("vrdebito");
            }
        }
    
        public decimal vrcredito
        {
            get { return _vrcredito; }
            set 
            {
                _vrcredito = value;
                OnPropertyChanged("vrcredito");
            }
        }
    
        public decimal cantidad
        {
            get { return _cantidad; }
            set 
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
    
        public string detalle
        {
            get { return _detalle; }
            set 
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
    
        public string terceroID
        {
            get { return _terceroID; }
            set 
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
    
        public string ccostoID
        {
            get { return _ccostoID; }
            set 
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
    
        public decimal vrbase
        {
            get { return _vrbase; }
            set 
            {
                _vrbase = value;
                OnPropertyChanged("vrbase");
            }
        }
    
        /// <summary>
        /// vrimpuesto, vrbase and porcenimpuesto are plain stored values; no setter here derives
        /// one from the others.
        /// </summary>
        public decimal vrimpuesto
        {
            get { return _vrimpuesto; }
            set 
            {
                _vrimpuesto = value;
                OnPropertyChanged("vrimpuesto");
            }
        }
    
        public bool nodeduc
        {
            get { return _nodeduc; }
            set 
            {
                _nodeduc = value;
                OnPropertyChanged("nodeduc");
            }
        }
    
        /// <summary>
        /// Nullable, so assigning null is a valid state and is announced like any other value.
        /// </summary>
        public Nullable<int> docrelaID
        {
            get { return _docrelaID; }
            set 
            {
                _docrelaID = value;
                OnPropertyChanged("docrelaID");
            }
        }
    
        public string cuotadocr
        {
            get { return _cuotadocr; }
            set 
            {
                _cuotadocr = value;
                OnPropertyChanged("cuotadocr");
            }
        }
    
        public string tareteID
        {
            get { return _tareteID; }
            set 
            {
                _tareteID = value;
                OnPropertyChanged("tareteID");
            }
        }
    
        public decimal porcenimpuesto
        {
            get { return _porcenimpuesto; }
            set 
            {
                _porcenimpuesto = value;
                OnPropertyChanged("porcenimpuesto");
            }
        }
    
        public bool tipomovcontable
        {
            get { return _tipomovcontable; }
            set 
            {
                _tipomovcontable = value;
                OnPropertyChanged("tipomovcontable");
            }
        }

        /// <summary>
        /// The only reference getter here with no key comparison: it calls Load on every read and
        /// returns whatever that produces.
        /// </summary>
        public virtual ittranactivo ittranactivo
        {
            get { return LazyLoader.Load(this, ref _ittranactivo); }
            set
            {
                _ittranactivo = value;
            }
        }
    
        public virtual areadatos areadatos
        {
            // Decision pattern: _areadatos?.id yields null when nothing is cached, otherwise the
            // cached id; that and areadatosID go to ShoudLoadNavigationProperty. On true, Load
            // runs on the backing field; on false, the cached object is returned unchanged.
            // Example: with areadatosID 7 and a cached object whose id is 7, the call gets 7 and
            // 7.
            get { return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set
            {
               // Changing the cached object does not change areadatosID, so object and key can
               // differ until the next read compares them.
               _areadatos = value;
            }
        }
    
        public virtual ccosto ccosto
        {
            // String-keyed relation: the cached object's codigo is compared with ccostoID rather
            // than an id.
            get { return ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID) ? LazyLoader.Load(this, ref _ccosto) : _ccosto; }
            set
            {
               _ccosto = value;
            }
        }
    
        public virtual cuenta cuenta
        {
            // cuenta and cuentacontrap share the type cuenta but have separate fields and keys
            // (cuentaID, cuentacontrapID), so loading one never fills the other.
            get { return ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID) ? LazyLoader.Load(this, ref _cuenta) : _cuenta; }
            set
            {
               _cuenta = value;
            }
        }
    
        public virtual cuenta cuentacontrap
        {
            // Compares against cuentacontrapID, not cuentaID, even though the object type matches
            // the one above.
            get { return ShoudLoadNavigationProperty(_cuentacontrap?.codigo, cuentacontrapID) ? LazyLoader.Load(this, ref _cuentacontrap) : _cuentacontrap; }
            set
            {
               _cuentacontrap = value;
            }
        }
    
        public virtual documento documento
        {
            get { return ShoudLoadNavigationProperty(_documento?.id, documentoID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set
            {
               _documento = value;
            }
        }
    
        public virtual documento documentorela
        {
            // The key argument is the nullable docrelaID, so both values passed in can be null
            // when no document is cached and none is referenced.
            get { return ShoudLoadNavigationProperty(_documentorela?.id, docrelaID) ? LazyLoader.Load(this, ref _documentorela)  : _documentorela; }
            set
            {
               _documentorela = value;
            }
        }
    
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }
    
        public virtual tarete tarete
        {
            get { return ShoudLoadNavigationProperty(_tarete?.codigo, tareteID) ? LazyLoader.Load(this, ref _tarete) : _tarete; }
            set
            {
               _tarete = value;
            }
        }
    
        public virtual tercero tercero
        {
            // Passes the cached object's id together with the string terceroID as the two values
            // to compare.
            get { return ShoudLoadNavigationProperty(_tercero?.id, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set
            {
               _tercero = value;
            }
        }

        /// <summary>
        /// Leaves LazyLoader unset and creates no related objects; every navigation field starts as
        /// null.
        /// </summary>
        public ittran()
        {
        }
    }
}
