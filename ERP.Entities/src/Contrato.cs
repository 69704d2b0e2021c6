/*
 * Represents one contract row in the same change-notifying shape as the other entities here.
 * Scalar setters store the value and call OnPropertyChanged with the property name, and navigation
 * properties defer to an injected Action<object, string> through the Load extension. The
 * parameterless constructor seeds every collection navigation with an empty HashSet, and the
 * loader-taking constructor runs it first through this(). Each reference navigation pairs a cached
 * entity's key with a key property of this class. Two of them, tercero1 and tercerobanco, both
 * point at tercero, one through terceroID and the other through bancoID. ToString builds a display
 * label that can pull tercero1 through its lazy getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Fennetix.Common.Core;
using ERP.Constants;
using static ERP.Entities.Extensions.PocoLoadingExtensions;
using Fennetix.Common.Core;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Dynamic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    public partial class contrato: BindableBase
    {
    
        /// <summary>
        /// Because this() runs first, all ten collection fields already hold empty HashSets when
        /// the delegate is stored.
        /// </summary>
        public contrato(Action<object, string> lazyLoader) : this()
        {
           LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Null when the parameterless constructor is used alone, yet still handed to Load by the
        /// navigation getters.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        
        private int _id;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // The property name is passed as a literal string, so a rename must update it. The
                // notification fires even when the value does not change.
                OnPropertyChanged("id");
            }
        }
        /// <summary>
        /// Paired with the cached entity's id by the tercero1 getter; no property in this class is
        /// named tercero.
        /// </summary>
        private string _terceroID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string terceroID
        {
            get
            {
                return _terceroID;
            }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        private string _numcontrato;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string numcontrato
        {
            get
            {
                return _numcontrato;
            }
            set
            {
                _numcontrato = value;
                OnPropertyChanged("numcontrato");
            }
        }
        /// <summary>
        /// Paired with the cached nomina's codigo in the nomina getter.
        /// </summary>
        private string _nominaID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nominaID
        {
            get
            {
                return _nominaID;
            }
            set
            {
                _nominaID = value;
                OnPropertyChanged("nominaID");
            }
        }
        private string _estado;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string estado
        {
            get
            {
                return _estado;
            }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }
        private string _tipocontrato;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string tipocontrato
        {
            get
            {
                return _tipocontrato;
            }
            set
            {
                _tipocontrato = value;
                OnPropertyChanged("tipocontrato");
            }
        }
        private string _tipoliquidacion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string tipoliquidacion
        {
            get
            {
                return _tipoliquidacion;
            }
            set
            {
                _tipoliquidacion = value;
                OnPropertyChanged("tipoliquidacion");
            }
        }
        /// <summary>
        /// Non-nullable, so a contract created without a start date holds default(DateTime) instead
        /// of null.
        /// </summary>
        private DateTime _fechaini;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public DateTime fechaini
        {
            get
            {
                return _fechaini;
            }
            set
            {
                _fechaini = value;
                OnPropertyChanged("fechaini");
            }
        }
        /// <summary>
        /// Also non-nullable, so this end date has no null state, unlike fvacacionpagas and
        /// ffinindemnizacion below.
        /// </summary>
        private DateTime _fechafin;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public DateTime fechafin
        {
            get
            {
                return _fechafin;
            }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        private string _tipovinculacion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string tipovinculacion
        {
            get
            {
                return _tipovinculacion;
            }
            set
            {
                _tipovinculacion = value;
                OnPropertyChanged("tipovinculacion");
            }
        }
        /// <summary>
        /// Paired with the cached cargo's codigo in the cargo getter.
        /// </summary>
        private string _cargoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string cargoID
        {
            get
            {
                return _cargoID;
            }
            set
            {
                _cargoID = value;
                OnPropertyChanged("cargoID");
            }
        }
        private decimal _sueldobasico;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public decimal sueldobasico
        {
            get
            {
                return _sueldobasico;
            }
            set
            {
                _sueldobasico = value;
                OnPropertyChanged("sueldobasico");
            }
        }
        private decimal _sueldointegral;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public decimal sueldointegral
        {
            get
            {
                return _sueldointegral;
            }
            set
            {
                _sueldointegral = value;
                OnPropertyChanged("sueldointegral");
            }
        }
        /// <summary>
        /// Used by the tercerobanco getter and paired with a tercero's id.
        /// </summary>
        private string _bancoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string bancoID
        {
            get
            {
                return _bancoID;
            }
            set
            {
                _bancoID = value;
                OnPropertyChanged("bancoID");
            }
        }
        private string _tipocuenta;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string tipocuenta
        {
            get
            {
                return _tipocuenta;
            }
            set
            {
                _tipocuenta = value;
                OnPropertyChanged("tipocuenta");
            }
        }
        private string _cuentabancaria;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string cuentabancaria
        {
            get
            {
                return _cuentabancaria;
            }
            set
            {
                _cuentabancaria = value;
                OnPropertyChanged("cuentabancaria");
            }
        }
        private string _propiedadcuenta;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string propiedadcuenta
        {
            get
            {
                return _propiedadcuenta;
            }
            set
            {
                _propiedadcuenta = value;
                OnPropertyChanged("propiedadcuenta");
            }
        }
        /// <summary>
        /// Paired with the cached ccosto's codigo in the ccosto getter.
        /// </summary>
        private string _ccostoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string ccostoID
        {
            get
            {
                return _ccostoID;
            }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
        /// <summary>
        /// Paired with the cached ciudad's codigo in the ciudad getter.
        /// </summary>
        private string _ciudadID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string ciudadID
        {
            get
            {
                return _ciudadID;
            }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        private string _motivoretiro;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string motivoretiro
        {
            get
            {
                return _motivoretiro;
            }
            set
            {
                _motivoretiro = value;
                OnPropertyChanged("motivoretiro");
            }
        }
        /// <summary>
        /// Nullable, so null stays distinct from 0; callers need HasValue before doing arithmetic
        /// with it.
        /// </summary>
        private Nullable<int> _tiempoprueba;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<int> tiempoprueba
        {
            get
            {
                return _tiempoprueba;
            }
            set
            {
                _tiempoprueba = value;
                OnPropertyChanged("tiempoprueba");
            }
        }
        private Nullable<bool> _incluyesabado;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<bool> incluyesabado
        {
            get
            {
                return _incluyesabado;
            }
            set
            {
                _incluyesabado = value;
                OnPropertyChanged("incluyesabado");
            }
        }
        private string _nroactoadm;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nroactoadm
        {
            get
            {
                return _nroactoadm;
            }
            set
            {
                _nroactoadm = value;
                OnPropertyChanged("nroactoadm");
            }
        }
        private Nullable<System.DateTime> _fvacacionpagas;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<System.DateTime> fvacacionpagas
        {
            get
            {
                return _fvacacionpagas;
            }
            set
            {
                _fvacacionpagas = value;
                OnPropertyChanged("fvacacionpagas");
            }
        }
        /// <summary>
        /// Paired with the cached riesgo's codigo in the riesgo getter.
        /// </summary>
        private string _riesgoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string riesgoID
        {
            get
            {
                return _riesgoID;
            }
            set
            {
                _riesgoID = value;
                OnPropertyChanged("riesgoID");
            }
        }
        /// <summary>
        /// Nullable like diasvaca below, so an unset day count reads as null rather than 0.
        /// </summary>
        private Nullable<int> _diasparavaca;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<int> diasparavaca
        {
            get
            {
                return _diasparavaca;
            }
            set
            {
                _diasparavaca = value;
                OnPropertyChanged("diasparavaca");
            }
        }
        private Nullable<int> _diasvaca;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<int> diasvaca
        {
            get
            {
                return _diasvaca;
            }
            set
            {
                _diasvaca = value;
                OnPropertyChanged("diasvaca");
            }
        }
        /// <summary>
        /// A three-state flag: true, false or null. Code that tests it must decide how to treat
        /// null.
        /// </summary>
        private Nullable<bool> _diashabiles;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<bool> diashabiles
        {
            get
            {
                return _diashabiles;
            }
            set
            {
                _diashabiles = value;
                OnPropertyChanged("diashabiles");
            }
        }
        /// <summary>
        /// Nullable, unlike sueldobasico and sueldointegral, which hold 0 when unset.
        /// </summary>
        private Nullable<decimal> _sueldovariable;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<decimal> sueldovariable
        {
            get
            {
                return _sueldovariable;
            }
            set
            {
                _sueldovariable = value;
                OnPropertyChanged("sueldovariable");
            }
        }
        /// <summary>
        /// Non-nullable, so an unset value is 0. The areadatos getter still passes that 0 as the
        /// key value.
        /// </summary>
        private int _areadatosID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int areadatosID
        {
            get
            {
                return _areadatosID;
            }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        /// <summary>
        /// Same as areadatosID: 0 when unset, and passed to the empresa getter's check.
        /// </summary>
        private int _empresaID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private string _prorrogac;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string prorrogac
        {
            get
            {
                return _prorrogac;
            }
            set
            {
                _prorrogac = value;
                OnPropertyChanged("prorrogac");
            }
        }
        /// <summary>
        /// Nullable decimal, so null and 0 are distinct values.
        /// </summary>
        private Nullable<decimal> _salfacprest;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<decimal> salfacprest
        {
            get
            {
                return _salfacprest;
            }
            set
            {
                _salfacprest = value;
                OnPropertyChanged("salfacprest");
            }
        }
        private bool _altoriesgodepension;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public bool altoriesgodepension
        {
            get
            {
                return _altoriesgodepension;
            }
            set
            {
                _altoriesgodepension = value;
                OnPropertyChanged("altoriesgodepension");
            }
        }
        private int _mediopago;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int mediopago
        {
            get
            {
                return _mediopago;
            }
            set
            {
                _mediopago = value;
                OnPropertyChanged("mediopago");
            }
        }
        private string _tipocotizante;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string tipocotizante
        {
            get
            {
                return _tipocotizante;
            }
            set
            {
                _tipocotizante = value;
                OnPropertyChanged("tipocotizante");
            }
        }
        private string _subtipocotizante;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string subtipocotizante
        {
            get
            {
                return _subtipocotizante;
            }
            set
            {
                _subtipocotizante = value;
                OnPropertyChanged("subtipocotizante");
            }
        }
        private Nullable<System.DateTime> _ffinindemnizacion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<System.DateTime> ffinindemnizacion
        {
            get
            {
                return _ffinindemnizacion;
            }
            set
            {
                _ffinindemnizacion = value;
                OnPropertyChanged("ffinindemnizacion");
            }
        }
        /// <summary>
        /// When this is null, the tiempolaboral_personalizado getter passes null as the key value
        /// to ShoudLoadNavigationProperty.
        /// </summary>
        private Nullable<int> _tiempolaboral_personalizadoID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public Nullable<int> tiempolaboral_personalizadoID
        {
            get
            {
                return _tiempolaboral_personalizadoID;
            }
            set
            {
                _tiempolaboral_personalizadoID = value;
                OnPropertyChanged("tiempolaboral_personalizadoID");
            }
        }
    
        #region Navigation Properties
    
        /// <summary>
        /// Each collection field below starts as the constructor's empty HashSet and can later be
        /// replaced by Load through its ref argument.
        /// </summary>
        private ICollection<conceptofijo> _conceptofijos;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<conceptofijo> conceptofijos
        {
            get
            {
                // There is no key check for collections, so every read of this property goes
                // through Load.
                return LazyLoader.Load(this, ref _conceptofijos, "conceptofijos");
            }
            set
            {
                // Writes only the field: no OnPropertyChanged is raised and the loader is not
                // consulted.
                _conceptofijos=value;
            }
        }
        private ICollection<conceptonov> _conceptonov;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<conceptonov> conceptonov
        {
            get
            {
                return LazyLoader.Load(this, ref _conceptonov, "conceptonov");
            }
            set
            {
                _conceptonov=value;
            }
        }
        private ICollection<docnomicontrato> _docnomicontratos;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<docnomicontrato> docnomicontratos
        {
            get
            {
                return LazyLoader.Load(this, ref _docnomicontratos, "docnomicontratos");
            }
            set
            {
                _docnomicontratos=value;
            }
        }
        private ICollection<histosalario> _histosalarios;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<histosalario> histosalarios
        {
            get
            {
                return LazyLoader.Load(this, ref _histosalarios, "histosalarios");
            }
            set
            {
                _histosalarios=value;
            }
        }
        private ICollection<horaslab> _horaslab;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<horaslab> horaslab
        {
            get
            {
                return LazyLoader.Load(this, ref _horaslab, "horaslab");
            }
            set
            {
                _horaslab=value;
            }
        }
        private ICollection<itnomi> _itnomis;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<itnomi> itnomis
        {
            get
            {
                return LazyLoader.Load(this, ref _itnomis, "itnomis");
            }
            set
            {
                _itnomis=value;
            }
        }
        private ICollection<itprestacionsocial> _itprestacionsociales;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<itprestacionsocial> itprestacionsociales
        {
            get
            {
                return LazyLoader.Load(this, ref _itprestacionsociales, "itprestacionsociales");
            }
            set
            {
                _itprestacionsociales=value;
            }
        }
        private ICollection<novedad> _novedades;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<novedad> novedades
        {
            get
            {
                return LazyLoader.Load(this, ref _novedades, "novedades");
            }
            set
            {
                _novedades=value;
            }
        }
        private ICollection<reteresultado> _reteresultados;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<reteresultado> reteresultados
        {
            get
            {
                return LazyLoader.Load(this, ref _reteresultados, "reteresultados");
            }
            set
            {
                _reteresultados=value;
            }
        }
        private ICollection<saldoprestacionsocial> _saldoprestacionsociales;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<saldoprestacionsocial> saldoprestacionsociales
        {
            get
            {
                return LazyLoader.Load(this, ref _saldoprestacionsociales, "saldoprestacionsociales");
            }
            set
            {
                _saldoprestacionsociales=value;
            }
        }
        private areadatos _areadatos;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual areadatos areadatos
        {
            get
            {
                // _areadatos?.id is null until an entity is cached, and it is paired with the int
                // areadatosID. A false result returns the cached field untouched.
                return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID)? LazyLoader.Load(this, ref _areadatos, "areadatos"): _areadatos;
            }
            set
            {
                _areadatos=value;
            }
        }
        private cargo _cargo;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual cargo cargo
        {
            get
            {
                // Pairs the cached cargo's codigo with the string cargoID.
                return ShoudLoadNavigationProperty(_cargo?.codigo, cargoID)? LazyLoader.Load(this, ref _cargo, "cargo"): _cargo;
            }
            set
            {
                _cargo=value;
            }
        }
        private ccosto _ccosto;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ccosto ccosto
        {
            get
            {
                // Pairs the cached ccosto's codigo with ccostoID.
                return ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID)? LazyLoader.Load(this, ref _ccosto, "ccosto"): _ccosto;
            }
            set
            {
                _ccosto=value;
            }
        }
        private ciudad _ciudad;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ciudad ciudad
        {
            get
            {
                // Pairs the cached ciudad's codigo with ciudadID.
                return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID)? LazyLoader.Load(this, ref _ciudad, "ciudad"): _ciudad;
            }
            set
            {
                _ciudad=value;
            }
        }
        private empresa _empresa;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // Pairs the cached empresa's id with empresaID.
                return ShoudLoadNavigationProperty(_empresa?.id, empresaID)? LazyLoader.Load(this, ref _empresa, "empresa"): _empresa;
            }
            set
            {
                _empresa=value;
            }
        }
        private nomina _nomina;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual nomina nomina
        {
            get
            {
                // Pairs the cached nomina's codigo with nominaID.
                return ShoudLoadNavigationProperty(_nomina?.codigo, nominaID)? LazyLoader.Load(this, ref _nomina, "nomina"): _nomina;
            }
            set
            {
                _nomina=value;
            }
        }
        private riesgo _riesgo;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual riesgo riesgo
        {
            get
            {
                // Pairs the cached riesgo's codigo with riesgoID.
                return ShoudLoadNavigationProperty(_riesgo?.codigo, riesgoID)? LazyLoader.Load(this, ref _riesgo, "riesgo"): _riesgo;
            }
            set
            {
                _riesgo=value;
            }
        }
        private tercero _tercero1;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual tercero tercero1
        {
            get
            {
                // The loader is asked for "tercero1", so this string must follow any rename of the
                // property.
                return ShoudLoadNavigationProperty(_tercero1?.id, terceroID)? LazyLoader.Load(this, ref _tercero1, "tercero1"): _tercero1;
            }
            set
            {
                _tercero1=value;
            }
        }
        private tercero _tercerobanco;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual tercero tercerobanco
        {
            get
            {
                // Shares the tercero type with tercero1 but has its own field and uses bancoID as
                // its key, so the two references are cached and loaded separately.
                return ShoudLoadNavigationProperty(_tercerobanco?.id, bancoID)? LazyLoader.Load(this, ref _tercerobanco, "tercerobanco"): _tercerobanco;
            }
            set
            {
                _tercerobanco=value;
            }
        }
        private tiempolaboral_personalizado _tiempolaboral_personalizado;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual tiempolaboral_personalizado tiempolaboral_personalizado
        {
            get
            {
                // Pairs the cached entity's id with the nullable tiempolaboral_personalizadoID.
                return ShoudLoadNavigationProperty(_tiempolaboral_personalizado?.id, tiempolaboral_personalizadoID)? LazyLoader.Load(this, ref _tiempolaboral_personalizado, "tiempolaboral_personalizado"): _tiempolaboral_personalizado;
            }
            set
            {
                _tiempolaboral_personalizado=value;
            }
        }

        #endregion
    }

    partial class contrato
    {
        public contrato()
        {
                // Each assignment goes through a property setter that only writes the backing
                // field. After construction the collections are non-null, and nothing has been
                // loaded.
                this.conceptofijos = new HashSet<conceptofijo>();
                this.conceptonov = new HashSet<conceptonov>();
                this.docnomicontratos = new HashSet<docnomicontrato>();
                this.histosalarios = new HashSet<histosalario>();
                this.horaslab = new HashSet<horaslab>();
                this.itnomis = new HashSet<itnomi>();
                this.itprestacionsociales = new HashSet<itprestacionsocial>();
                this.novedades = new HashSet<novedad>();
                this.reteresultados = new HashSet<reteresultado>();
                this.saldoprestacionsociales = new HashSet<saldoprestacionsocial>();
        }
        
        /// <summary>
        /// tercero1 is read twice, and each read goes through its getter and the
        /// ShoudLoadNavigationProperty check, so displaying a contract may trigger a load. For
        /// numcontrato "C-10" and id 42, the result is "C-10-42-" followed by the tercero's
        /// nombrecompleto. Without a tercero, only "C-10" is returned.
        /// </summary>
        public override string ToString()
        {
            // If tercero1 is null and numcontrato is also null, the else branch returns null. In
            // the first branch, a null numcontrato or nombrecompleto just adds nothing to the
            // concatenation.
            if(tercero1 != null)
                return numcontrato  + "-" + id + "-" + tercero1.nombrecompleto ;
            else return numcontrato;
        }
        
    }

}
