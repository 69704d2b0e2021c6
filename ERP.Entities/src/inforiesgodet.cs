/*
 * Represents one inforiesgodet row: a wide, flat set of nullable amounts, counts, dates and
 * strings, each exposed as a change-notifying property, plus lazily resolved links to empresa,
 * inforiesgo and tercero. Every scalar setter stores the value unchanged and then raises
 * OnPropertyChanged with a literal that must match the property name. No setter validates ranges
 * or relations between fields. Each navigation getter asks ShoudLoadNavigationProperty, passing
 * the cached object's id and a key property. Only when a load is called for does it hand the
 * backing field by ref, with LazyLoader, to PocoLoadingExtensions.Load. The class has no
 * collections, so both constructors do no setup beyond storing the loader.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class inforiesgodet : BindableBase
    {
        private int _id;
        /// <summary>
        /// Nullable, so a row may carry no inforiesgoID at all. In that case the inforiesgo getter
        /// passes null as the key.
        /// </summary>
        private int? _inforiesgoID;
        /// <summary>
        /// bool?, so null is a third state distinct from false.
        /// </summary>
        private bool? _reporta;
        /// <summary>
        /// String key that the tercero getter compares with the cached tercero's id.
        /// </summary>
        private string _terceroID;
        private string _tdr;
        private string _numdocr;
        private string _numexterno;
        private DateTime? _fechaapertura;
        private DateTime? _fechaven;
        /// <summary>
        /// The amount fields are decimal?, so null means not given and is kept distinct from 0.
        /// </summary>
        private decimal? _vrinicial;
        private decimal? _saldodeuda;
        private decimal? _saldomora;
        /// <summary>
        /// The day and count fields are int? and default to null, not zero.
        /// </summary>
        private int? _diasmora;
        private int? _totcuotas;
        private int? _cuotascanceladas;
        private int? _cuotasmora;
        private decimal? _vrcuota;
        private string _novedad;
        private string _adjetivo;
        private string _edadmora;
        private string _calificacion;
        private DateTime? _fechapago;
        private string _formapago;
        private string _periocidadpago;
        private decimal? _cupodisponible;
        private DateTime? _fechaactualiza;
        private string _responsable;
        private string _tipomoneda;
        private string _tipoobliga;
        private string _tipogarantia;
        /// <summary>
        /// bool? like reporta, so unset reads as null.
        /// </summary>
        private bool? _updated;
        private int? _plazo;
        private string _nombrenov;
        private string _nomadjetivo;
        private string _nomformapago;
        private string _nomperiocidadpago;
        private string _responsabilidad;
        private string _nomresponsable;
        private string _claseid;
        private string _dptoID;
        private string _nomdep;
        private string _ciudadID;
        private DateTime? _nacio;
        private string _actiecon;
        private string _comprobante;
        private string _estado;
        private string _modoextincion;
        private string _tipopago;
        private string _lineacredito;
        private string _tipocontrato;
        private string _estadocontrato;
        private string _vigcontrato;
        private string _oblreestructurada;
        private string _sucursalID;
        private decimal? _cargofijo;
        private string _nomter;
        private string _direccion;
        private string _telefono;
        private string _nomciudad;
        private DateTime? _fechacorte;
        /// <summary>
        /// empresaID is the only non-nullable key here, so it reads 0 until assigned.
        /// </summary>
        private int _empresaID;
        private empresa _empresa;
        private inforiesgo _inforiesgo;
        private tercero _tercero;

        /// <summary>
        /// this() is empty for this class, so the chain only ensures the same path as the other
        /// entities before the loader is stored.
        /// </summary>
        public inforiesgodet(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null for instances made with the parameterless constructor. Every navigation getter
        /// forwards it to Load unchanged.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                // Raised on every assignment, even when the value is unchanged. This holds for
                // every scalar setter in the class.
                OnPropertyChanged("id");
            }
        }

        public int? inforiesgoID
        {
            get { return _inforiesgoID; }
            set
            {
                _inforiesgoID = value;
                OnPropertyChanged("inforiesgoID");
            }
        }

        public bool? reporta
        {
            get { return _reporta; }
            set
            {
                _reporta = value;
                OnPropertyChanged("reporta");
            }
        }

        /// <summary>
        /// Changing terceroID does not clear _tercero. The next tercero read passes both the old
        /// cached id and the new key to ShoudLoadNavigationProperty.
        /// </summary>
        public string terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }

        public string tdr
        {
            get { return _tdr; }
            set
            {
                _tdr = value;
                OnPropertyChanged("tdr");
            }
        }

        public string numdocr
        {
            get { return _numdocr; }
            set
            {
                _numdocr = value;
                OnPropertyChanged("numdocr");
            }
        }

        public string numexterno
        {
            get { return _numexterno; }
            set
            {
                _numexterno = value;
                OnPropertyChanged("numexterno");
            }
        }

        public DateTime? fechaapertura
        {
            get { return _fechaapertura; }
            set
            {
                _fechaapertura = value;
                OnPropertyChanged("fechaapertura");
            }
        }

        public DateTime? fechaven
        {
            get { return _fechaven; }
            set
            {
                _fechaven = value;
                OnPropertyChanged("fechaven");
            }
        }

        /// <summary>
        /// vrinicial, saldodeuda and saldomora are stored as given. Nothing here derives one from
        /// another or keeps them non-negative.
        /// </summary>
        public decimal? vrinicial
        {
            get { return _vrinicial; }
            set
            {
                _vrinicial = value;
                OnPropertyChanged("vrinicial");
            }
        }

        public decimal? saldodeuda
        {
            get { return _saldodeuda; }
            set
            {
                _saldodeuda = value;
                OnPropertyChanged("saldodeuda");
            }
        }

        public decimal? saldomora
        {
            get { return _saldomora; }
            set
            {
                _saldomora = value;
                OnPropertyChanged("saldomora");
            }
        }

        /// <summary>
        /// No link is kept between diasmora and the date fields. Each is set independently.
        /// </summary>
        public int? diasmora
        {
            get { return _diasmora; }
            set
            {
                _diasmora = value;
                OnPropertyChanged("diasmora");
            }
        }

        /// <summary>
        /// totcuotas, cuotascanceladas and cuotasmora are set independently, and no setter checks
        /// that the parts stay within the total.
        /// </summary>
        public int? totcuotas
        {
            get { return _totcuotas; }
            set
            {
                _totcuotas = value;
                OnPropertyChanged("totcuotas");
            }
        }

        public int? cuotascanceladas
        {
            get { return _cuotascanceladas; }
            set
            {
                _cuotascanceladas = value;
                OnPropertyChanged("cuotascanceladas");
            }
        }

        public int? cuotasmora
        {
            get { return _cuotasmora; }
            set
            {
                _cuotasmora = value;
                OnPropertyChanged("cuotasmora");
            }
        }

        /// <summary>
        /// vrcuota is not computed from vrinicial or totcuotas here. It holds whatever was
        /// assigned.
        /// </summary>
        public decimal? vrcuota
        {
            get { return _vrcuota; }
            set
            {
                _vrcuota = value;
                OnPropertyChanged("vrcuota");
            }
        }

        public string novedad
        {
            get { return _novedad; }
            set
            {
                _novedad = value;
                OnPropertyChanged("novedad");
            }
        }

        public string adjetivo
        {
            get { return _adjetivo; }
            set
            {
                _adjetivo = value;
                OnPropertyChanged("adjetivo");
            }
        }

        public string edadmora
        {
            get { return _edadmora; }
            set
            {
                _edadmora = value;
                OnPropertyChanged("edadmora");
            }
        }

        public string calificacion
        {
            get { return _calificacion; }
            set
            {
                _calificacion = value;
                OnPropertyChanged("calificacion");
            }
        }

        public DateTime? fechapago
        {
            get { return _fechapago; }
            set
            {
                _fechapago = value;
                OnPropertyChanged("fechapago");
            }
        }

        public string formapago
        {
            get { return _formapago; }
            set
            {
                _formapago = value;
                OnPropertyChanged("formapago");
            }
        }

        public string periocidadpago
        {
            get { return _periocidadpago; }
            set
            {
                _periocidadpago = value;
                OnPropertyChanged("periocidadpago");
            }
        }

        /// <summary>
        /// cupodisponible is decimal?, so absence is null rather than 0.
        /// </summary>
        public decimal? cupodisponible
        {
            get { return _cupodisponible; }
            set
            {
                _cupodisponible = value;
                OnPropertyChanged("cupodisponible");
            }
        }

        public DateTime? fechaactualiza
        {
            get { return _fechaactualiza; }
            set
            {
                _fechaactualiza = value;
                OnPropertyChanged("fechaactualiza");
            }
        }

        public string responsable
        {
            get { return _responsable; }
            set
            {
                _responsable = value;
                OnPropertyChanged("responsable");
            }
        }

        public string tipomoneda
        {
            get { return _tipomoneda; }
            set
            {
                _tipomoneda = value;
                OnPropertyChanged("tipomoneda");
            }
        }

        public string tipoobliga
        {
            get { return _tipoobliga; }
            set
            {
                _tipoobliga = value;
                OnPropertyChanged("tipoobliga");
            }
        }

        public string tipogarantia
        {
            get { return _tipogarantia; }
            set
            {
                _tipogarantia = value;
                OnPropertyChanged("tipogarantia");
            }
        }

        /// <summary>
        /// The event name literal here is "updated", the same word as the property, so listeners
        /// keyed on it must use that exact string.
        /// </summary>
        public bool? updated
        {
            get { return _updated; }
            set
            {
                _updated = value;
                OnPropertyChanged("updated");
            }
        }

        /// <summary>
        /// plazo is int? and is not related to fechaapertura or fechaven by any code in this class.
        /// </summary>
        public int? plazo
        {
            get { return _plazo; }
            set
            {
                _plazo = value;
                OnPropertyChanged("plazo");
            }
        }

        public string nombrenov
        {
            get { return _nombrenov; }
            set
            {
                _nombrenov = value;
                OnPropertyChanged("nombrenov");
            }
        }

        public string nomadjetivo
        {
            get { return _nomadjetivo; }
            set
            {
                _nomadjetivo = value;
                OnPropertyChanged("nomadjetivo");
            }
        }

        public string nomformapago
        {
            get { return _nomformapago; }
            set
            {
                _nomformapago = value;
                OnPropertyChanged("nomformapago");
            }
        }

        public string nomperiocidadpago
        {
            get { return _nomperiocidadpago; }
            set
            {
                _nomperiocidadpago = value;
                OnPropertyChanged("nomperiocidadpago");
            }
        }

        public string responsabilidad
        {
            get { return _responsabilidad; }
            set
            {
                _responsabilidad = value;
                OnPropertyChanged("responsabilidad");
            }
        }

        public string nomresponsable
        {
            get { return _nomresponsable; }
            set
            {
                _nomresponsable = value;
                OnPropertyChanged("nomresponsable");
            }
        }

        /// <summary>
        /// claseid uses a lowercase "id" suffix unlike the other key-like string fields. The
        /// literal passed to OnPropertyChanged matches that exact casing.
        /// </summary>
        public string claseid
        {
            get { return _claseid; }
            set
            {
                _claseid = value;
                OnPropertyChanged("claseid");
            }
        }

        /// <summary>
        /// dptoID and ciudadID are plain strings with no navigation property of their own, so no
        /// lazy load is tied to them.
        /// </summary>
        public string dptoID
        {
            get { return _dptoID; }
            set
            {
                _dptoID = value;
                OnPropertyChanged("dptoID");
            }
        }

        public string nomdep
        {
            get { return _nomdep; }
            set
            {
                _nomdep = value;
                OnPropertyChanged("nomdep");
            }
        }

        public string ciudadID
        {
            get { return _ciudadID; }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }

        /// <summary>
        /// nacio is a nullable DateTime stored as given, with no range check.
        /// </summary>
        public DateTime? nacio
        {
            get { return _nacio; }
            set
            {
                _nacio = value;
                OnPropertyChanged("nacio");
            }
        }

        public string actiecon
        {
            get { return _actiecon; }
            set
            {
                _actiecon = value;
                OnPropertyChanged("actiecon");
            }
        }

        public string comprobante
        {
            get { return _comprobante; }
            set
            {
                _comprobante = value;
                OnPropertyChanged("comprobante");
            }
        }

        public string estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        public string modoextincion
        {
            get { return _modoextincion; }
            set
            {
                _modoextincion = value;
                OnPropertyChanged("modoextincion");
            }
        }

        public string tipopago
        {
            get { return _tipopago; }
            set
            {
                _tipopago = value;
                OnPropertyChanged("tipopago");
            }
        }

        public string lineacredito
        {
            get { return _lineacredito; }
            set
            {
                _lineacredito = value;
                OnPropertyChanged("lineacredito");
            }
        }

        public string tipocontrato
        {
            get { return _tipocontrato; }
            set
            {
                _tipocontrato = value;
                OnPropertyChanged("tipocontrato");
            }
        }

        public string estadocontrato
        {
            get { return _estadocontrato; }
            set
            {
                _estadocontrato = value;
                OnPropertyChanged("estadocontrato");
            }
        }

        public string vigcontrato
        {
            get { return _vigcontrato; }
            set
            {
                _vigcontrato = value;
                OnPropertyChanged("vigcontrato");
            }
        }

        public string oblreestructurada
        {
            get { return _oblreestructurada; }
            set
            {
                _oblreestructurada = value;
                OnPropertyChanged("oblreestructurada");
            }
        }

        /// <summary>
        /// sucursalID is a plain string with no navigation property in this class.
        /// </summary>
        public string sucursalID
        {
            get { return _sucursalID; }
            set
            {
                _sucursalID = value;
                OnPropertyChanged("sucursalID");
            }
        }

        /// <summary>
        /// cargofijo is decimal?, null when not given.
        /// </summary>
        public decimal? cargofijo
        {
            get { return _cargofijo; }
            set
            {
                _cargofijo = value;
                OnPropertyChanged("cargofijo");
            }
        }

        public string nomter
        {
            get { return _nomter; }
            set
            {
                _nomter = value;
                OnPropertyChanged("nomter");
            }
        }

        public string direccion
        {
            get { return _direccion; }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }

        public string telefono
        {
            get { return _telefono; }
            set
            {
                _telefono = value;
                OnPropertyChanged("telefono");
            }
        }

        public string nomciudad
        {
            get { return _nomciudad; }
            set
            {
                _nomciudad = value;
                OnPropertyChanged("nomciudad");
            }
        }

        /// <summary>
        /// fechacorte is nullable and is not compared with any other date here.
        /// </summary>
        public DateTime? fechacorte
        {
            get { return _fechacorte; }
            set
            {
                _fechacorte = value;
                OnPropertyChanged("fechacorte");
            }
        }

        /// <summary>
        /// Non-nullable, so the empresa check always receives a number, 0 when unset.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

    
        /// <summary>
        /// The setter stores the object without notification and without updating empresaID. The
        /// two can differ until one is changed to match.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // Passes the cached empresa's id, or null when none is cached, with empresaID.
                // When no load is called for, the cached field is returned, possibly null.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }
    
        public virtual inforiesgo inforiesgo
        {
            get
            {
                // inforiesgoID may be null here, so the check can receive null for both the cached
                // id and the key.
                if (!ShoudLoadNavigationProperty(_inforiesgo?.id, inforiesgoID))
                {
                    return _inforiesgo;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _inforiesgo, "inforiesgo");
            }
            set { _inforiesgo = value; }
        }
    
        public virtual tercero tercero
        {
            get
            {
                // The key is the string terceroID. The setter does not update terceroID when a
                // tercero is assigned.
                if (!ShoudLoadNavigationProperty(_tercero?.id, terceroID))
                {
                    return _tercero;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _tercero, "tercero");
            }
            set { _tercero = value; }
        }

        /// <summary>
        /// Empty because there are no collections to initialise. LazyLoader stays null on this
        /// path.
        /// </summary>
        public inforiesgodet()
        {
        }
    }
}
