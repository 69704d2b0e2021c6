/*
 * Models one documento record for data binding and lazy loading: scalar properties hold its column
 * values, String, numeric and Guid ID properties hold keys of related rows, and virtual navigation
 * properties expose those related rows. Each scalar property except originalID writes a private
 * backing field and then calls OnPropertyChanged, inherited from BindableBase, with its own name;
 * navigation setters only write the field. Collection getters pass the LazyLoader delegate, this
 * instance and the backing field by reference to the Load extension. Reference getters first call
 * ShoudLoadNavigationProperty with the cached entity's key and the matching ID property, and
 * return the cached field unchanged when that call returns false. The parameterless constructor
 * gives every collection navigation an empty HashSet, the delegate constructor runs it and then
 * keeps the delegate, and static helpers join and split "tipo - numero" text.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using NewtonsoftJson = Newtonsoft.Json;
    
    /// <summary>
    /// Derives from BindableBase so that setters can raise change notifications through the
    /// inherited OnPropertyChanged. Nothing in the class validates input: each setter stores
    /// whatever its type allows, and no setter updates any other property. Keys, navigations and
    /// amounts therefore agree with each other only when callers keep them in step.
    /// </summary>
    [DisplayName("documento")]
    public class documento : BindableBase
    {
        /// <summary>
        /// Backing stores for the column properties. Each field is read and written only by its own
        /// property, so a direct write to a field from inside the class would skip the
        /// OnPropertyChanged call that the property setter makes.
        /// </summary>
        private Int32 _id;
        private String _tipo;
        private String _numero;
        /// <summary>
        /// _fecha is non-nullable, so a document whose date was never set holds DateTime.MinValue
        /// rather than null; _fecha1 and _fecha2 below can hold null instead.
        /// </summary>
        private DateTime _fecha;
        private Boolean _anulado;
        private String _observac;
        private String _numexterno;
        private String _vendedorID;
        private String _cobradorID;
        private String _terceroID1;
        /// <summary>
        /// The Decimal amounts start at 0 and are stored exactly as assigned. No code in this class
        /// derives one amount from the others, so a total such as _vrtotal reflects only the last
        /// value a caller set, not a sum of the other fields.
        /// </summary>
        private Decimal _vrtotal;
        private Decimal _vriva;
        private Decimal _vrretef;
        private Decimal _vrretei;
        private Decimal _vrreteic;
        private Decimal _vrfletes;
        private Decimal _vripocon;
        private Decimal _pretefte;
        private Decimal _preteiva;
        private Decimal _preteica;
        private Decimal _vrsubtotal;
        private Decimal _vrexcento;
        private Decimal _vrgravado;
        private Decimal _vrdto;
        private Decimal _vrbomberil;
        /// <summary>
        /// Nullable keys of other documento rows. The docrela1 and docrela2 getters pass them,
        /// together with the cached document's id, to ShoudLoadNavigationProperty; null here stays
        /// distinct from 0, which is what a non-nullable key would default to.
        /// </summary>
        private Int32? _docrela1ID;
        private Int32? _docrela2ID;
        private DateTime? _fecha1;
        private DateTime? _fecha2;
        /// <summary>
        /// The log fields are plain stored values. Nothing in this class fills them from the clock
        /// or the environment, so they hold only what a caller assigns and stay null until then.
        /// </summary>
        private String _logusucreo;
        private DateTime? _logfecreo;
        private String _logpcname;
        /// <summary>
        /// Held as a byte array reference that starts null, the default for a reference field.
        /// </summary>
        private Byte[] _versionfila;
        private String _logusumodi;
        private String _logpcnamemodi;
        private DateTime? _logfemodi;
        private Boolean _imputado;
        private String _ccostoID;
        private String _bodegaID;
        private String _bodega2ID;
        private String _taricaID;
        private Decimal? _vrsaldo;
        private String _ctacontrap;
        private String _zonaID;
        private String _ciudadID;
        private String _tareteID;
        private String _tarete_ivaID;
        private DateTime? _fecharecibe;
        private DateTime? _fechaentrega;
        private DateTime? _fechaconfirma;
        private Boolean _sincronizado;
        private String _tiponumero;
        private Boolean? _costeado;
        private Boolean? _itcconitem;
        private String _conceptoID;
        private String _grupovendID;
        private String _grupocobraID;
        private String _observac2;
        private DateTime? _logfecreopkt;
        private Boolean? _revisado;
        private Int32 _numimpre;
        private Boolean? _apropedcomer;
        private Boolean? _apropedcarte;
        private Int32? _periodonomiID;
        private String _repvendID;
        private String _msjreqaprobcomer;
        private String _estadofludoc;
        private Decimal? _totalcajas;
        private Decimal? _totalvarios;
        private String _jaula;
        private String _fila;
        private DateTime? _fechafludoc;
        private String _tasacambioID;
        private Decimal? _tasacambiof;
        private Int32? _copropiedadID;
        private Boolean? _autorizaestratecomer;
        private String _msjautorizaestratecomer;
        private Decimal? _peso;
        private Int32? _devolcausalID;
        private String _taretecreeID;
        private Decimal _vrretecree;
        private String _legaliza1;
        private String _observalegaliza;
        private String _transportaID;
        private String _codeudorID;
        /// <summary>
        /// _turnocajaID is the only Guid key in the class and is compared with the cached
        /// turnocaja's id in that navigation's getter.
        /// </summary>
        private Guid? _turnocajaID;
        /// <summary>
        /// _areadatosID and _empresaID are non-nullable, so an unset document carries key 0 for
        /// both, and the areadatos and empresa getters pass a number, never null, as the foreign
        /// key.
        /// </summary>
        private Int32 _areadatosID;
        private Int32 _puntos;
        private String _geocoordenadas;
        private Boolean? _sincfox;
        private Decimal _vrtotalextranjero;
        private String _monedaext;
        private Int32 _empresaID;
        private Decimal? _vrbono;
        private String _tercero2ID;
        private Decimal _vrdifcontabmanual;
        private Decimal _vrtotaldebito;
        private Decimal _vrtotalcredito;
        private String _canastas;
        private Int32 _bolsas;
        private Int32? _periodoID;
        /// <summary>
        /// Four nullable 64-bit keys for postal address and contact rows, read by the
        /// direccionpostal and infocontacto getters; null and 0 are different stored states.
        /// </summary>
        private Int64? _direccionpostalenvioID;
        private Int64? _direccionpostalcobroID;
        private Int64? _infocontactoenvioID;
        private Int64? _infocontactocobroID;
        /// <summary>
        /// _estado and the other Int16 fields default to 0 and are not range-checked, so any value
        /// from -32768 to 32767 is stored.
        /// </summary>
        private Int16 _estado;
        private String _estadohistorico;
        private Int16 _estadoproceso;
        private Boolean _despachodirecto;
        private DateTime? _fechaestado;
        private String _datosextra;
        private Int64? _idexterno;
        private Boolean _separacionconfirmada;
        private Decimal _vrimpbolsa;
        private Int32 _balanceado;
        private String _listprecioID;
        private Int32? _planientregaID;
        private Int16? _clasedocrecepcionordencompra;
        private Boolean _inventariado;
        private String _cufe;
        private Int32 _tipocontabilizacion;
        private Int16 _estadofe;
        private String _ebdocumentid;
        private Int32? _ebloteid;
        private Decimal _vrdtoglobal;
        private DateTime? _fechavalidacionfe;
        private Boolean _facturaobsequio;
        private Decimal _vringresoredepunto;
        private Int32? _fideprogramaID;
        private Int16 _estadofactuprog;
        private Decimal _vrcambioefectivo;
        private Decimal _vrbillete;
        private Boolean _preconiva;
        private Int16 _estadoadicional;
        private Decimal _vribuaicui;
        /// <summary>
        /// Backing fields for the collection navigations. All 33 are set to empty HashSets by the
        /// parameterless constructor, so none is null after construction unless a caller later
        /// assigns null through its setter.
        /// </summary>
        private ICollection<baseivadoc> _baseivadocs;
        private ICollection<conceptonov> _conceptonov;
        private ICollection<distrisepara> _distriseparas;
        private ICollection<docnomicontrato> _docnomicontratos;
        private ICollection<documento_aux> _documento_aux_docrela1ID;
        private ICollection<documento_aux> _documento_aux_docrela2ID;
        private ICollection<documento> _docrelahijos1;
        private ICollection<documento> _docrelahijos2;
        private ICollection<flujodoc> _flujodocs;
        private ICollection<itart> _itarts;
        private ICollection<itartimpto> _itartimptos;
        private ICollection<itcheque> _itcheques;
        private ICollection<itcontab_aux> _itcontab_aux;
        private ICollection<itcontab> _itcontabs;
        private ICollection<itcontab> _itcontabsdocrela;
        private ICollection<itcontabrela> _itcontabrelas;
        private ICollection<itemscambio> _itemscambios;
        private ICollection<itestadofe> _itestadofes;
        private ICollection<itfpago> _itfpagos;
        private ICollection<itfpago> _itfpagosdocrela;
        private ICollection<itimptoresu> _itimptoresus;
        private ICollection<itimptorete> _itimptoretes;
        private ICollection<itinvent> _itinvents;
        private ICollection<itnomi> _itnomis;
        private ICollection<itnomi> _itnomis_docrelaID;
        private ICollection<itprestacionsocial> _itprestacionsociales;
        private ICollection<ittran> _ittranes_docrelaID;
        private ICollection<ittran> _ittrans;
        private ICollection<planientregadt> _planientregadts;
        private ICollection<prestamo> _prestamos;
        private ICollection<refarchivoadjunto> _refarchivoadjuntos;
        private ICollection<reteresultado> _reteresultados;
        private ICollection<revelacion> _revelaciones;
        /// <summary>
        /// Backing fields for single related entities. Neither constructor sets them, so each
        /// starts null, and each is handed by ref to Load whenever its getter's check asks for a
        /// load.
        /// </summary>
        private areadatos _areadatos;
        private bodega _bodega;
        private bodega _bodega2;
        private ccosto _ccosto;
        private ciudad _ciudad;
        private concepto _concepto;
        private copropiedad _copropiedad;
        private cuenta _cuenta;
        private devolcausal _devolcausal;
        private direccionpostal _direccionpostalcobro;
        private direccionpostal _direccionpostalenvio;
        /// <summary>
        /// _docrela1 and _docrela2 are of this same type, so a loaded document can point to further
        /// documents in turn; because every navigation property is JSON-ignored, a serializer does
        /// not follow such chains.
        /// </summary>
        private documento _docrela1;
        private documento _docrela2;
        private empresa _empresa;
        private fideprograma _fideprograma;
        private grupoter _grupocobra;
        private grupoter _grupovend;
        private infocontacto _infocontactocobro;
        private infocontacto _infocontactoenvio;
        private listprecio _listprecio;
        private periodonomi _periodonomi;
        private planientrega _planientrega;
        private tarete _tarete;
        private tarete _taretecree;
        private tarete _tareteiva;
        private tarica _tarica;
        /// <summary>
        /// Seven fields share the tercero type, each tied to a different key property (cobradorID,
        /// codeudorID, repvendID, terceroID1, tercero2ID, transportaID, vendedorID). The compiler
        /// cannot catch one being used in place of another.
        /// </summary>
        private tercero _cobrador;
        private tercero _codeudor;
        private tercero _repvend;
        private tercero _tercero;
        private tercero _tercero2;
        private tercero _transporta;
        private tercero _vendedor;
        private tipodoc _tipodoc;
        private turnocaja _turnocaja;
        private zona _zona;
            
        /// <summary>
        /// Gets or sets the LazyLoader of the entity
        /// </summary>
        private Action<object, string> LazyLoader {get; set;}
        /// <summary>
        /// Constructor for a caller that supplies a delegate of the (object, string) shape that the
        /// navigation getters hand to Load. The this() call runs first, so the collections are
        /// already empty sets when the delegate is stored.
        /// </summary>
        public documento(Action<object, string> lazyLoader) : this()
        {
            // Stored only after this() returns. That order causes no problem because the
            // collection setters used by the parameterless constructor never read LazyLoader.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// id is the only property in the class that carries ReadOnlyCSql; its arguments are the
        /// string "Ids", the property's name and "id". The docrela1 and docrela2 getters read id on
        /// the related document, not on this one.
        /// </summary>
        [ReadOnlyCSql("Ids", nameof(id), "id")]
        [DisplayName("id")]
        public Int32 id
        {
            get { return this._id; }
            set
            {
                this._id = value;
                // Assigns first and notifies second, so a handler that reads id during
                // OnPropertyChanged sees the new value. There is no equality check, so assigning
                // the current value again still raises the notification; every column setter below
                // follows the same order.
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// tipo is the key that the tipodoc getter pairs with the cached tipodoc's codigo, and it
        /// is the first part of ToString's output. Changing it does not clear _tipodoc, so a
        /// previously loaded object stays in the field until the getter's check leads to a load.
        /// </summary>
        [DisplayName("tipo")]
        public String tipo
        {
            get { return this._tipo; }
            set
            {
                this._tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        /// <summary>
        /// numero is the second part of ToString's output, after a hyphen. A numero that itself
        /// contains a hyphen makes that text split into three parts, and GetTipNum then returns
        /// null.
        /// </summary>
        [DisplayName("numero")]
        public String numero
        {
            get { return this._numero; }
            set
            {
                this._numero = value;
                OnPropertyChanged("numero");
            }
        }

        /// <summary>
        /// fecha is a non-nullable DateTime, so an unassigned document reports DateTime.MinValue
        /// here; the setter enforces no DateTimeKind and no range.
        /// </summary>
        [DisplayName("fecha")]
        public DateTime fecha
        {
            get { return this._fecha; }
            set
            {
                this._fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        /// <summary>
        /// anulado is a plain flag. Setting it to true does not change amounts, keys or related
        /// collections anywhere in this class.
        /// </summary>
        [DisplayName("anulado")]
        public Boolean anulado
        {
            get { return this._anulado; }
            set
            {
                this._anulado = value;
                OnPropertyChanged("anulado");
            }
        }

        [DisplayName("observac")]
        public String observac
        {
            get { return this._observac; }
            set
            {
                this._observac = value;
                OnPropertyChanged("observac");
            }
        }

        [DisplayName("numexterno")]
        public String numexterno
        {
            get { return this._numexterno; }
            set
            {
                this._numexterno = value;
                OnPropertyChanged("numexterno");
            }
        }

        /// <summary>
        /// vendedorID is the String key that the vendedor getter passes, with the cached tercero's
        /// id, to ShoudLoadNavigationProperty. Setting it leaves _vendedor as it is.
        /// </summary>
        [DisplayName("vendedorID")]
        public String vendedorID
        {
            get { return this._vendedorID; }
            set
            {
                this._vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        /// <summary>
        /// cobradorID feeds the cobrador getter in the same way, paired with the cached tercero's
        /// id; vendedor and cobrador load the same tercero type through different keys.
        /// </summary>
        [DisplayName("cobradorID")]
        public String cobradorID
        {
            get { return this._cobradorID; }
            set
            {
                this._cobradorID = value;
                OnPropertyChanged("cobradorID");
            }
        }

        /// <summary>
        /// terceroID1 is the key behind the navigation named tercero, while tercero2 uses
        /// tercero2ID. The two naming patterns differ, so check which key a getter reads before
        /// editing it.
        /// </summary>
        [DisplayName("terceroID1")]
        public String terceroID1
        {
            get { return this._terceroID1; }
            set
            {
                this._terceroID1 = value;
                OnPropertyChanged("terceroID1");
            }
        }

        /// <summary>
        /// vrtotal is stored as assigned. It is not checked against vrsubtotal, vriva or the item
        /// collections, and no rounding or scale is applied to the Decimal.
        /// </summary>
        [DisplayName("vrtotal")]
        public Decimal vrtotal
        {
            get { return this._vrtotal; }
            set
            {
                this._vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }

        [DisplayName("vriva")]
        public Decimal vriva
        {
            get { return this._vriva; }
            set
            {
                this._vriva = value;
                OnPropertyChanged("vriva");
            }
        }

        [DisplayName("vrretef")]
        public Decimal vrretef
        {
            get { return this._vrretef; }
            set
            {
                this._vrretef = value;
                OnPropertyChanged("vrretef");
            }
        }

        [DisplayName("vrretei")]
        public Decimal vrretei
        {
            get { return this._vrretei; }
            set
            {
                this._vrretei = value;
                OnPropertyChanged("vrretei");
            }
        }

        [DisplayName("vrreteic")]
        public Decimal vrreteic
        {
            get { return this._vrreteic; }
            set
            {
                this._vrreteic = value;
                OnPropertyChanged("vrreteic");
            }
        }

        [DisplayName("vrfletes")]
        public Decimal vrfletes
        {
            get { return this._vrfletes; }
            set
            {
                this._vrfletes = value;
                OnPropertyChanged("vrfletes");
            }
        }

        [DisplayName("vripocon")]
        public Decimal vripocon
        {
            get { return this._vripocon; }
            set
            {
                this._vripocon = value;
                OnPropertyChanged("vripocon");
            }
        }

        /// <summary>
        /// pretefte, preteiva and preteica are Decimal values stored without range checks, and
        /// nothing in this class derives any other amount from them.
        /// </summary>
        [DisplayName("pretefte")]
        public Decimal pretefte
        {
            get { return this._pretefte; }
            set
            {
                this._pretefte = value;
                OnPropertyChanged("pretefte");
            }
        }

        [DisplayName("preteiva")]
        public Decimal preteiva
        {
            get { return this._preteiva; }
            set
            {
                this._preteiva = value;
                OnPropertyChanged("preteiva");
            }
        }

        [DisplayName("preteica")]
        public Decimal preteica
        {
            get { return this._preteica; }
            set
            {
                this._preteica = value;
                OnPropertyChanged("preteica");
            }
        }

        /// <summary>
        /// vrsubtotal, vrexcento and vrgravado are independent stored values; changing one does not
        /// change the others or vrtotal.
        /// </summary>
        [DisplayName("vrsubtotal")]
        public Decimal vrsubtotal
        {
            get { return this._vrsubtotal; }
            set
            {
                this._vrsubtotal = value;
                OnPropertyChanged("vrsubtotal");
            }
        }

        [DisplayName("vrexcento")]
        public Decimal vrexcento
        {
            get { return this._vrexcento; }
            set
            {
                this._vrexcento = value;
                OnPropertyChanged("vrexcento");
            }
        }

        [DisplayName("vrgravado")]
        public Decimal vrgravado
        {
            get { return this._vrgravado; }
            set
            {
                this._vrgravado = value;
                OnPropertyChanged("vrgravado");
            }
        }

        [DisplayName("vrdto")]
        public Decimal vrdto
        {
            get { return this._vrdto; }
            set
            {
                this._vrdto = value;
                OnPropertyChanged("vrdto");
            }
        }

        [DisplayName("vrbomberil")]
        public Decimal vrbomberil
        {
            get { return this._vrbomberil; }
            set
            {
                this._vrbomberil = value;
                OnPropertyChanged("vrbomberil");
            }
        }

        /// <summary>
        /// docrela1ID may hold another documento's id. The docrela1 getter compares it with
        /// _docrela1?.id, which is null while no related document is cached, so a fresh instance
        /// with docrela1ID 42 passes (null, 42) to the check.
        /// </summary>
        [DisplayName("docrela1ID")]
        public Int32? docrela1ID
        {
            get { return this._docrela1ID; }
            set
            {
                this._docrela1ID = value;
                OnPropertyChanged("docrela1ID");
            }
        }

        /// <summary>
        /// docrela2ID is a second, independent self-link that only the docrela2 getter reads;
        /// setting it does not touch docrela1ID or either cached document.
        /// </summary>
        [DisplayName("docrela2ID")]
        public Int32? docrela2ID
        {
            get { return this._docrela2ID; }
            set
            {
                this._docrela2ID = value;
                OnPropertyChanged("docrela2ID");
            }
        }

        /// <summary>
        /// fecha1 and fecha2 are nullable, so a caller can store "no date" as null, unlike fecha.
        /// </summary>
        [DisplayName("fecha1")]
        public DateTime? fecha1
        {
            get { return this._fecha1; }
            set
            {
                this._fecha1 = value;
                OnPropertyChanged("fecha1");
            }
        }

        [DisplayName("fecha2")]
        public DateTime? fecha2
        {
            get { return this._fecha2; }
            set
            {
                this._fecha2 = value;
                OnPropertyChanged("fecha2");
            }
        }

        [DisplayName("logusucreo")]
        public String logusucreo
        {
            get { return this._logusucreo; }
            set
            {
                this._logusucreo = value;
                OnPropertyChanged("logusucreo");
            }
        }

        [DisplayName("logfecreo")]
        public DateTime? logfecreo
        {
            get { return this._logfecreo; }
            set
            {
                this._logfecreo = value;
                OnPropertyChanged("logfecreo");
            }
        }

        [DisplayName("logpcname")]
        public String logpcname
        {
            get { return this._logpcname; }
            set
            {
                this._logpcname = value;
                OnPropertyChanged("logpcname");
            }
        }

        /// <summary>
        /// The setter keeps the array it receives without copying it. Assigning a new array raises
        /// OnPropertyChanged, but changing the bytes of the current array does not, because the
        /// setter is never called in that case.
        /// </summary>
        [DisplayName("versionfila")]
        public Byte[] versionfila
        {
            get { return this._versionfila; }
            set
            {
                this._versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }

        [DisplayName("logusumodi")]
        public String logusumodi
        {
            get { return this._logusumodi; }
            set
            {
                this._logusumodi = value;
                OnPropertyChanged("logusumodi");
            }
        }

        [DisplayName("logpcnamemodi")]
        public String logpcnamemodi
        {
            get { return this._logpcnamemodi; }
            set
            {
                this._logpcnamemodi = value;
                OnPropertyChanged("logpcnamemodi");
            }
        }

        [DisplayName("logfemodi")]
        public DateTime? logfemodi
        {
            get { return this._logfemodi; }
            set
            {
                this._logfemodi = value;
                OnPropertyChanged("logfemodi");
            }
        }

        [DisplayName("imputado")]
        public Boolean imputado
        {
            get { return this._imputado; }
            set
            {
                this._imputado = value;
                OnPropertyChanged("imputado");
            }
        }

        /// <summary>
        /// ccostoID is matched against the cached ccosto's codigo rather than an id, like the other
        /// code-based String keys below.
        /// </summary>
        [DisplayName("ccostoID")]
        public String ccostoID
        {
            get { return this._ccostoID; }
            set
            {
                this._ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }

        /// <summary>
        /// bodegaID and bodega2ID both refer to bodega rows matched on codigo; the bodega getter
        /// reads only bodegaID, and bodega2 reads only bodega2ID.
        /// </summary>
        [DisplayName("bodegaID")]
        public String bodegaID
        {
            get { return this._bodegaID; }
            set
            {
                this._bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }

        /// <summary>
        /// bodega2ID may equal bodegaID; the two getters still keep separate objects in _bodega and
        /// _bodega2.
        /// </summary>
        [DisplayName("bodega2ID")]
        public String bodega2ID
        {
            get { return this._bodega2ID; }
            set
            {
                this._bodega2ID = value;
                OnPropertyChanged("bodega2ID");
            }
        }

        /// <summary>
        /// taricaID is paired with the cached tarica's codigo in the tarica getter.
        /// </summary>
        [DisplayName("taricaID")]
        public String taricaID
        {
            get { return this._taricaID; }
            set
            {
                this._taricaID = value;
                OnPropertyChanged("taricaID");
            }
        }

        /// <summary>
        /// vrsaldo is nullable, unlike most amounts here, so null and 0 are different states a
        /// caller can store.
        /// </summary>
        [DisplayName("vrsaldo")]
        public Decimal? vrsaldo
        {
            get { return this._vrsaldo; }
            set
            {
                this._vrsaldo = value;
                OnPropertyChanged("vrsaldo");
            }
        }

        /// <summary>
        /// ctacontrap is the key of the navigation named cuenta and is compared with the cached
        /// cuenta's codigo. Its name does not follow the ID-suffix pattern, so it is easy to miss
        /// when tracing that link.
        /// </summary>
        [DisplayName("ctacontrap")]
        public String ctacontrap
        {
            get { return this._ctacontrap; }
            set
            {
                this._ctacontrap = value;
                OnPropertyChanged("ctacontrap");
            }
        }

        /// <summary>
        /// zonaID is a String key matched on codigo by the zona getter.
        /// </summary>
        [DisplayName("zonaID")]
        public String zonaID
        {
            get { return this._zonaID; }
            set
            {
                this._zonaID = value;
                OnPropertyChanged("zonaID");
            }
        }

        /// <summary>
        /// ciudadID is a String key matched on codigo by the ciudad getter.
        /// </summary>
        [DisplayName("ciudadID")]
        public String ciudadID
        {
            get { return this._ciudadID; }
            set
            {
                this._ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }

        /// <summary>
        /// tareteID, tarete_ivaID and taretecreeID all key tarete rows on codigo, each for its own
        /// navigation and backing field.
        /// </summary>
        [DisplayName("tareteID")]
        public String tareteID
        {
            get { return this._tareteID; }
            set
            {
                this._tareteID = value;
                OnPropertyChanged("tareteID");
            }
        }

        /// <summary>
        /// tarete_ivaID feeds the navigation called tareteiva, which has no underscore, so the key
        /// and navigation names do not match character for character.
        /// </summary>
        [DisplayName("tarete_ivaID")]
        public String tarete_ivaID
        {
            get { return this._tarete_ivaID; }
            set
            {
                this._tarete_ivaID = value;
                OnPropertyChanged("tarete_ivaID");
            }
        }

        /// <summary>
        /// The three nullable dates here are stored independently; no ordering between them is
        /// checked.
        /// </summary>
        [DisplayName("fecharecibe")]
        public DateTime? fecharecibe
        {
            get { return this._fecharecibe; }
            set
            {
                this._fecharecibe = value;
                OnPropertyChanged("fecharecibe");
            }
        }

        [DisplayName("fechaentrega")]
        public DateTime? fechaentrega
        {
            get { return this._fechaentrega; }
            set
            {
                this._fechaentrega = value;
                OnPropertyChanged("fechaentrega");
            }
        }

        [DisplayName("fechaconfirma")]
        public DateTime? fechaconfirma
        {
            get { return this._fechaconfirma; }
            set
            {
                this._fechaconfirma = value;
                OnPropertyChanged("fechaconfirma");
            }
        }

        /// <summary>
        /// sincronizado is a non-nullable flag starting at false, while sincfox below is nullable
        /// and can also be null.
        /// </summary>
        [DisplayName("sincronizado")]
        public Boolean sincronizado
        {
            get { return this._sincronizado; }
            set
            {
                this._sincronizado = value;
                OnPropertyChanged("sincronizado");
            }
        }

        [DisplayName("tiponumero")]
        public String tiponumero
        {
            get { return this._tiponumero; }
            set
            {
                this._tiponumero = value;
                OnPropertyChanged("tiponumero");
            }
        }

        /// <summary>
        /// costeado is a nullable Boolean, so it has three stored states, null, false and true, and
        /// callers testing it must decide how to treat null.
        /// </summary>
        [DisplayName("costeado")]
        public Boolean? costeado
        {
            get { return this._costeado; }
            set
            {
                this._costeado = value;
                OnPropertyChanged("costeado");
            }
        }

        [DisplayName("itcconitem")]
        public Boolean? itcconitem
        {
            get { return this._itcconitem; }
            set
            {
                this._itcconitem = value;
                OnPropertyChanged("itcconitem");
            }
        }

        /// <summary>
        /// conceptoID is matched on the cached concepto's codigo.
        /// </summary>
        [DisplayName("conceptoID")]
        public String conceptoID
        {
            get { return this._conceptoID; }
            set
            {
                this._conceptoID = value;
                OnPropertyChanged("conceptoID");
            }
        }

        /// <summary>
        /// grupovendID and grupocobraID both key grupoter rows on codigo, feeding the grupovend and
        /// grupocobra getters.
        /// </summary>
        [DisplayName("grupovendID")]
        public String grupovendID
        {
            get { return this._grupovendID; }
            set
            {
                this._grupovendID = value;
                OnPropertyChanged("grupovendID");
            }
        }

        [DisplayName("grupocobraID")]
        public String grupocobraID
        {
            get { return this._grupocobraID; }
            set
            {
                this._grupocobraID = value;
                OnPropertyChanged("grupocobraID");
            }
        }

        [DisplayName("observac2")]
        public String observac2
        {
            get { return this._observac2; }
            set
            {
                this._observac2 = value;
                OnPropertyChanged("observac2");
            }
        }

        [DisplayName("logfecreopkt")]
        public DateTime? logfecreopkt
        {
            get { return this._logfecreopkt; }
            set
            {
                this._logfecreopkt = value;
                OnPropertyChanged("logfecreopkt");
            }
        }

        [DisplayName("revisado")]
        public Boolean? revisado
        {
            get { return this._revisado; }
            set
            {
                this._revisado = value;
                OnPropertyChanged("revisado");
            }
        }

        /// <summary>
        /// numimpre is a plain Int32 that starts at 0; the setter neither increments nor bounds it.
        /// </summary>
        [DisplayName("numimpre")]
        public Int32 numimpre
        {
            get { return this._numimpre; }
            set
            {
                this._numimpre = value;
                OnPropertyChanged("numimpre");
            }
        }

        [DisplayName("apropedcomer")]
        public Boolean? apropedcomer
        {
            get { return this._apropedcomer; }
            set
            {
                this._apropedcomer = value;
                OnPropertyChanged("apropedcomer");
            }
        }

        [DisplayName("apropedcarte")]
        public Boolean? apropedcarte
        {
            get { return this._apropedcarte; }
            set
            {
                this._apropedcarte = value;
                OnPropertyChanged("apropedcarte");
            }
        }

        /// <summary>
        /// periodonomiID is a nullable Int32 matched against the cached periodonomi's id.
        /// </summary>
        [DisplayName("periodonomiID")]
        public Int32? periodonomiID
        {
            get { return this._periodonomiID; }
            set
            {
                this._periodonomiID = value;
                OnPropertyChanged("periodonomiID");
            }
        }

        /// <summary>
        /// repvendID is one of the seven String keys into tercero and is read only by the repvend
        /// getter.
        /// </summary>
        [DisplayName("repvendID")]
        public String repvendID
        {
            get { return this._repvendID; }
            set
            {
                this._repvendID = value;
                OnPropertyChanged("repvendID");
            }
        }

        [DisplayName("msjreqaprobcomer")]
        public String msjreqaprobcomer
        {
            get { return this._msjreqaprobcomer; }
            set
            {
                this._msjreqaprobcomer = value;
                OnPropertyChanged("msjreqaprobcomer");
            }
        }

        [DisplayName("estadofludoc")]
        public String estadofludoc
        {
            get { return this._estadofludoc; }
            set
            {
                this._estadofludoc = value;
                OnPropertyChanged("estadofludoc");
            }
        }

        [DisplayName("totalcajas")]
        public Decimal? totalcajas
        {
            get { return this._totalcajas; }
            set
            {
                this._totalcajas = value;
                OnPropertyChanged("totalcajas");
            }
        }

        [DisplayName("totalvarios")]
        public Decimal? totalvarios
        {
            get { return this._totalvarios; }
            set
            {
                this._totalvarios = value;
                OnPropertyChanged("totalvarios");
            }
        }

        [DisplayName("jaula")]
        public String jaula
        {
            get { return this._jaula; }
            set
            {
                this._jaula = value;
                OnPropertyChanged("jaula");
            }
        }

        [DisplayName("fila")]
        public String fila
        {
            get { return this._fila; }
            set
            {
                this._fila = value;
                OnPropertyChanged("fila");
            }
        }

        [DisplayName("fechafludoc")]
        public DateTime? fechafludoc
        {
            get { return this._fechafludoc; }
            set
            {
                this._fechafludoc = value;
                OnPropertyChanged("fechafludoc");
            }
        }

        [DisplayName("tasacambioID")]
        public String tasacambioID
        {
            get { return this._tasacambioID; }
            set
            {
                this._tasacambioID = value;
                OnPropertyChanged("tasacambioID");
            }
        }

        /// <summary>
        /// tasacambiof is nullable and is not applied to any amount in this class.
        /// </summary>
        [DisplayName("tasacambiof")]
        public Decimal? tasacambiof
        {
            get { return this._tasacambiof; }
            set
            {
                this._tasacambiof = value;
                OnPropertyChanged("tasacambiof");
            }
        }

        /// <summary>
        /// copropiedadID, a nullable Int32, is compared with the cached copropiedad's id.
        /// </summary>
        [DisplayName("copropiedadID")]
        public Int32? copropiedadID
        {
            get { return this._copropiedadID; }
            set
            {
                this._copropiedadID = value;
                OnPropertyChanged("copropiedadID");
            }
        }

        [DisplayName("autorizaestratecomer")]
        public Boolean? autorizaestratecomer
        {
            get { return this._autorizaestratecomer; }
            set
            {
                this._autorizaestratecomer = value;
                OnPropertyChanged("autorizaestratecomer");
            }
        }

        [DisplayName("msjautorizaestratecomer")]
        public String msjautorizaestratecomer
        {
            get { return this._msjautorizaestratecomer; }
            set
            {
                this._msjautorizaestratecomer = value;
                OnPropertyChanged("msjautorizaestratecomer");
            }
        }

        [DisplayName("peso")]
        public Decimal? peso
        {
            get { return this._peso; }
            set
            {
                this._peso = value;
                OnPropertyChanged("peso");
            }
        }

        /// <summary>
        /// devolcausalID is paired with the cached devolcausal's id.
        /// </summary>
        [DisplayName("devolcausalID")]
        public Int32? devolcausalID
        {
            get { return this._devolcausalID; }
            set
            {
                this._devolcausalID = value;
                OnPropertyChanged("devolcausalID");
            }
        }

        /// <summary>
        /// taretecreeID keys the taretecree navigation, a third tarete link independent of tareteID
        /// and tarete_ivaID.
        /// </summary>
        [DisplayName("taretecreeID")]
        public String taretecreeID
        {
            get { return this._taretecreeID; }
            set
            {
                this._taretecreeID = value;
                OnPropertyChanged("taretecreeID");
            }
        }

        [DisplayName("vrretecree")]
        public Decimal vrretecree
        {
            get { return this._vrretecree; }
            set
            {
                this._vrretecree = value;
                OnPropertyChanged("vrretecree");
            }
        }

        [DisplayName("legaliza1")]
        public String legaliza1
        {
            get { return this._legaliza1; }
            set
            {
                this._legaliza1 = value;
                OnPropertyChanged("legaliza1");
            }
        }

        [DisplayName("observalegaliza")]
        public String observalegaliza
        {
            get { return this._observalegaliza; }
            set
            {
                this._observalegaliza = value;
                OnPropertyChanged("observalegaliza");
            }
        }

        /// <summary>
        /// transportaID keys the transporta navigation, another tercero link matched on id.
        /// </summary>
        [DisplayName("transportaID")]
        public String transportaID
        {
            get { return this._transportaID; }
            set
            {
                this._transportaID = value;
                OnPropertyChanged("transportaID");
            }
        }

        /// <summary>
        /// codeudorID keys the codeudor navigation, matched on the cached tercero's id.
        /// </summary>
        [DisplayName("codeudorID")]
        public String codeudorID
        {
            get { return this._codeudorID; }
            set
            {
                this._codeudorID = value;
                OnPropertyChanged("codeudorID");
            }
        }

        /// <summary>
        /// turnocajaID is the only Guid key; the turnocaja getter compares it with the cached
        /// turnocaja's id, and null is allowed.
        /// </summary>
        [DisplayName("turnocajaID")]
        public Guid? turnocajaID
        {
            get { return this._turnocajaID; }
            set
            {
                this._turnocajaID = value;
                OnPropertyChanged("turnocajaID");
            }
        }

        /// <summary>
        /// areadatosID cannot be null, so a new document reports 0 and the areadatos getter passes
        /// 0 rather than null as the key until a caller sets it.
        /// </summary>
        [DisplayName("areadatosID")]
        public Int32 areadatosID
        {
            get { return this._areadatosID; }
            set
            {
                this._areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        [DisplayName("puntos")]
        public Int32 puntos
        {
            get { return this._puntos; }
            set
            {
                this._puntos = value;
                OnPropertyChanged("puntos");
            }
        }

        /// <summary>
        /// geocoordenadas is kept as free text; the setter does not parse or check its format.
        /// </summary>
        [DisplayName("geocoordenadas")]
        public String geocoordenadas
        {
            get { return this._geocoordenadas; }
            set
            {
                this._geocoordenadas = value;
                OnPropertyChanged("geocoordenadas");
            }
        }

        [DisplayName("sincfox")]
        public Boolean? sincfox
        {
            get { return this._sincfox; }
            set
            {
                this._sincfox = value;
                OnPropertyChanged("sincfox");
            }
        }

        /// <summary>
        /// vrtotalextranjero is not derived from vrtotal or tasacambiof here; each is whatever was
        /// last assigned.
        /// </summary>
        [DisplayName("vrtotalextranjero")]
        public Decimal vrtotalextranjero
        {
            get { return this._vrtotalextranjero; }
            set
            {
                this._vrtotalextranjero = value;
                OnPropertyChanged("vrtotalextranjero");
            }
        }

        [DisplayName("monedaext")]
        public String monedaext
        {
            get { return this._monedaext; }
            set
            {
                this._monedaext = value;
                OnPropertyChanged("monedaext");
            }
        }

        /// <summary>
        /// empresaID behaves like areadatosID: non-nullable, 0 by default, and compared with the
        /// cached empresa's id.
        /// </summary>
        [DisplayName("empresaID")]
        public Int32 empresaID
        {
            get { return this._empresaID; }
            set
            {
                this._empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        [DisplayName("vrbono")]
        public Decimal? vrbono
        {
            get { return this._vrbono; }
            set
            {
                this._vrbono = value;
                OnPropertyChanged("vrbono");
            }
        }

        /// <summary>
        /// tercero2ID keys tercero2, separately from terceroID1, which keys tercero.
        /// </summary>
        [DisplayName("tercero2ID")]
        public String tercero2ID
        {
            get { return this._tercero2ID; }
            set
            {
                this._tercero2ID = value;
                OnPropertyChanged("tercero2ID");
            }
        }

        [DisplayName("vrdifcontabmanual")]
        public Decimal vrdifcontabmanual
        {
            get { return this._vrdifcontabmanual; }
            set
            {
                this._vrdifcontabmanual = value;
                OnPropertyChanged("vrdifcontabmanual");
            }
        }

        /// <summary>
        /// vrtotaldebito and vrtotalcredito are stored independently; nothing here checks that they
        /// match or updates balanceado from them.
        /// </summary>
        [DisplayName("vrtotaldebito")]
        public Decimal vrtotaldebito
        {
            get { return this._vrtotaldebito; }
            set
            {
                this._vrtotaldebito = value;
                OnPropertyChanged("vrtotaldebito");
            }
        }

        [DisplayName("vrtotalcredito")]
        public Decimal vrtotalcredito
        {
            get { return this._vrtotalcredito; }
            set
            {
                this._vrtotalcredito = value;
                OnPropertyChanged("vrtotalcredito");
            }
        }

        [DisplayName("canastas")]
        public String canastas
        {
            get { return this._canastas; }
            set
            {
                this._canastas = value;
                OnPropertyChanged("canastas");
            }
        }

        [DisplayName("bolsas")]
        public Int32 bolsas
        {
            get { return this._bolsas; }
            set
            {
                this._bolsas = value;
                OnPropertyChanged("bolsas");
            }
        }

        [DisplayName("periodoID")]
        public Int32? periodoID
        {
            get { return this._periodoID; }
            set
            {
                this._periodoID = value;
                OnPropertyChanged("periodoID");
            }
        }

        /// <summary>
        /// direccionpostalenvioID and direccionpostalcobroID are Int64? keys into direccionpostal,
        /// and the envio and cobro getters each keep their own instance.
        /// </summary>
        [DisplayName("direccionpostalenvioID")]
        public Int64? direccionpostalenvioID
        {
            get { return this._direccionpostalenvioID; }
            set
            {
                this._direccionpostalenvioID = value;
                OnPropertyChanged("direccionpostalenvioID");
            }
        }

        [DisplayName("direccionpostalcobroID")]
        public Int64? direccionpostalcobroID
        {
            get { return this._direccionpostalcobroID; }
            set
            {
                this._direccionpostalcobroID = value;
                OnPropertyChanged("direccionpostalcobroID");
            }
        }

        /// <summary>
        /// infocontactoenvioID and infocontactocobroID follow the same split for infocontacto rows.
        /// </summary>
        [DisplayName("infocontactoenvioID")]
        public Int64? infocontactoenvioID
        {
            get { return this._infocontactoenvioID; }
            set
            {
                this._infocontactoenvioID = value;
                OnPropertyChanged("infocontactoenvioID");
            }
        }

        [DisplayName("infocontactocobroID")]
        public Int64? infocontactocobroID
        {
            get { return this._infocontactocobroID; }
            set
            {
                this._infocontactocobroID = value;
                OnPropertyChanged("infocontactocobroID");
            }
        }

        /// <summary>
        /// estado is an Int16 with no named values in this class; any number is stored and notified
        /// as given.
        /// </summary>
        [DisplayName("estado")]
        public Int16 estado
        {
            get { return this._estado; }
            set
            {
                this._estado = value;
                OnPropertyChanged("estado");
            }
        }

        [DisplayName("estadohistorico")]
        public String estadohistorico
        {
            get { return this._estadohistorico; }
            set
            {
                this._estadohistorico = value;
                OnPropertyChanged("estadohistorico");
            }
        }

        [DisplayName("estadoproceso")]
        public Int16 estadoproceso
        {
            get { return this._estadoproceso; }
            set
            {
                this._estadoproceso = value;
                OnPropertyChanged("estadoproceso");
            }
        }

        [DisplayName("despachodirecto")]
        public Boolean despachodirecto
        {
            get { return this._despachodirecto; }
            set
            {
                this._despachodirecto = value;
                OnPropertyChanged("despachodirecto");
            }
        }

        [DisplayName("fechaestado")]
        public DateTime? fechaestado
        {
            get { return this._fechaestado; }
            set
            {
                this._fechaestado = value;
                OnPropertyChanged("fechaestado");
            }
        }

        /// <summary>
        /// datosextra is stored as an opaque string; nothing in this class parses it.
        /// </summary>
        [DisplayName("datosextra")]
        public String datosextra
        {
            get { return this._datosextra; }
            set
            {
                this._datosextra = value;
                OnPropertyChanged("datosextra");
            }
        }

        [DisplayName("idexterno")]
        public Int64? idexterno
        {
            get { return this._idexterno; }
            set
            {
                this._idexterno = value;
                OnPropertyChanged("idexterno");
            }
        }

        [DisplayName("separacionconfirmada")]
        public Boolean separacionconfirmada
        {
            get { return this._separacionconfirmada; }
            set
            {
                this._separacionconfirmada = value;
                OnPropertyChanged("separacionconfirmada");
            }
        }

        [DisplayName("vrimpbolsa")]
        public Decimal vrimpbolsa
        {
            get { return this._vrimpbolsa; }
            set
            {
                this._vrimpbolsa = value;
                OnPropertyChanged("vrimpbolsa");
            }
        }

        /// <summary>
        /// balanceado is an Int32, not a Boolean, so values other than 0 and 1 are stored as given.
        /// </summary>
        [DisplayName("balanceado")]
        public Int32 balanceado
        {
            get { return this._balanceado; }
            set
            {
                this._balanceado = value;
                OnPropertyChanged("balanceado");
            }
        }

        /// <summary>
        /// listprecioID is a String key matched on the cached listprecio's codigo.
        /// </summary>
        [DisplayName("listprecioID")]
        public String listprecioID
        {
            get { return this._listprecioID; }
            set
            {
                this._listprecioID = value;
                OnPropertyChanged("listprecioID");
            }
        }

        /// <summary>
        /// planientregaID is a nullable Int32 matched on the cached planientrega's id.
        /// </summary>
        [DisplayName("planientregaID")]
        public Int32? planientregaID
        {
            get { return this._planientregaID; }
            set
            {
                this._planientregaID = value;
                OnPropertyChanged("planientregaID");
            }
        }

        [DisplayName("clasedocrecepcionordencompra")]
        public Int16? clasedocrecepcionordencompra
        {
            get { return this._clasedocrecepcionordencompra; }
            set
            {
                this._clasedocrecepcionordencompra = value;
                OnPropertyChanged("clasedocrecepcionordencompra");
            }
        }

        [DisplayName("inventariado")]
        public Boolean inventariado
        {
            get { return this._inventariado; }
            set
            {
                this._inventariado = value;
                OnPropertyChanged("inventariado");
            }
        }

        [DisplayName("cufe")]
        public String cufe
        {
            get { return this._cufe; }
            set
            {
                this._cufe = value;
                OnPropertyChanged("cufe");
            }
        }

        [DisplayName("tipocontabilizacion")]
        public Int32 tipocontabilizacion
        {
            get { return this._tipocontabilizacion; }
            set
            {
                this._tipocontabilizacion = value;
                OnPropertyChanged("tipocontabilizacion");
            }
        }

        [DisplayName("estadofe")]
        public Int16 estadofe
        {
            get { return this._estadofe; }
            set
            {
                this._estadofe = value;
                OnPropertyChanged("estadofe");
            }
        }

        [DisplayName("ebdocumentid")]
        public String ebdocumentid
        {
            get { return this._ebdocumentid; }
            set
            {
                this._ebdocumentid = value;
                OnPropertyChanged("ebdocumentid");
            }
        }

        [DisplayName("ebloteid")]
        public Int32? ebloteid
        {
            get { return this._ebloteid; }
            set
            {
                this._ebloteid = value;
                OnPropertyChanged("ebloteid");
            }
        }

        [DisplayName("vrdtoglobal")]
        public Decimal vrdtoglobal
        {
            get { return this._vrdtoglobal; }
            set
            {
                this._vrdtoglobal = value;
                OnPropertyChanged("vrdtoglobal");
            }
        }

        [DisplayName("fechavalidacionfe")]
        public DateTime? fechavalidacionfe
        {
            get { return this._fechavalidacionfe; }
            set
            {
                this._fechavalidacionfe = value;
                OnPropertyChanged("fechavalidacionfe");
            }
        }

        [DisplayName("facturaobsequio")]
        public Boolean facturaobsequio
        {
            get { return this._facturaobsequio; }
            set
            {
                this._facturaobsequio = value;
                OnPropertyChanged("facturaobsequio");
            }
        }

        [DisplayName("vringresoredepunto")]
        public Decimal vringresoredepunto
        {
            get { return this._vringresoredepunto; }
            set
            {
                this._vringresoredepunto = value;
                OnPropertyChanged("vringresoredepunto");
            }
        }

        /// <summary>
        /// fideprogramaID is a nullable Int32 matched on the cached fideprograma's id.
        /// </summary>
        [DisplayName("fideprogramaID")]
        public Int32? fideprogramaID
        {
            get { return this._fideprogramaID; }
            set
            {
                this._fideprogramaID = value;
                OnPropertyChanged("fideprogramaID");
            }
        }

        [DisplayName("estadofactuprog")]
        public Int16 estadofactuprog
        {
            get { return this._estadofactuprog; }
            set
            {
                this._estadofactuprog = value;
                OnPropertyChanged("estadofactuprog");
            }
        }

        [DisplayName("vrcambioefectivo")]
        public Decimal vrcambioefectivo
        {
            get { return this._vrcambioefectivo; }
            set
            {
                this._vrcambioefectivo = value;
                OnPropertyChanged("vrcambioefectivo");
            }
        }

        [DisplayName("vrbillete")]
        public Decimal vrbillete
        {
            get { return this._vrbillete; }
            set
            {
                this._vrbillete = value;
                OnPropertyChanged("vrbillete");
            }
        }

        [DisplayName("preconiva")]
        public Boolean preconiva
        {
            get { return this._preconiva; }
            set
            {
                this._preconiva = value;
                OnPropertyChanged("preconiva");
            }
        }

        [DisplayName("estadoadicional")]
        public Int16 estadoadicional
        {
            get { return this._estadoadicional; }
            set
            {
                this._estadoadicional = value;
                OnPropertyChanged("estadoadicional");
            }
        }

        [DisplayName("vribuaicui")]
        public Decimal vribuaicui
        {
            get { return this._vribuaicui; }
            set
            {
                this._vribuaicui = value;
                OnPropertyChanged("vribuaicui");
            }
        }

        /// <summary>
        /// All collection navigations share this shape: excluded from both System.Text.Json and
        /// Newtonsoft.Json output, virtual, and read through Load. Without the two JsonIgnore
        /// attributes, serializing a document would walk into related rows, and the documento-typed
        /// navigations could lead back to documents already written.
        /// </summary>
        [DisplayName("baseivadocs")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<baseivadoc> baseivadocs
        {
            // Hands the stored delegate, this instance and the backing field by reference to the
            // Load extension and returns its result; unlike the reference getters, there is no
            // ShoudLoadNavigationProperty check first.
            get { return LazyLoader.Load(this, ref _baseivadocs); }
            // Stores the collection as given, null included, without calling the loader or raising
            // OnPropertyChanged, so binding listeners are not told when a caller swaps in a new
            // set.
            set { _baseivadocs = value; }
        }

        [DisplayName("conceptonov")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<conceptonov> conceptonov
        {
            get { return LazyLoader.Load(this, ref _conceptonov); }
            set { _conceptonov = value; }
        }

        [DisplayName("distriseparas")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<distrisepara> distriseparas
        {
            get { return LazyLoader.Load(this, ref _distriseparas); }
            set { _distriseparas = value; }
        }

        [DisplayName("docnomicontratos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<docnomicontrato> docnomicontratos
        {
            get { return LazyLoader.Load(this, ref _docnomicontratos); }
            set { _docnomicontratos = value; }
        }

        /// <summary>
        /// documento_aux_docrela1ID and documento_aux_docrela2ID are two separate collections of
        /// documento_aux, each with its own backing field, so an item added to one does not appear
        /// in the other.
        /// </summary>
        [DisplayName("documento_aux_docrela1ID")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<documento_aux> documento_aux_docrela1ID
        {
            get { return LazyLoader.Load(this, ref _documento_aux_docrela1ID); }
            set { _documento_aux_docrela1ID = value; }
        }

        [DisplayName("documento_aux_docrela2ID")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<documento_aux> documento_aux_docrela2ID
        {
            get { return LazyLoader.Load(this, ref _documento_aux_docrela2ID); }
            set { _documento_aux_docrela2ID = value; }
        }

        /// <summary>
        /// docrelahijos1 and docrelahijos2 hold documento instances, so documents of this same type
        /// appear both as single links (docrela1, docrela2) and as collections.
        /// </summary>
        [DisplayName("docrelahijos1")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<documento> docrelahijos1
        {
            get { return LazyLoader.Load(this, ref _docrelahijos1); }
            set { _docrelahijos1 = value; }
        }

        [DisplayName("docrelahijos2")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<documento> docrelahijos2
        {
            get { return LazyLoader.Load(this, ref _docrelahijos2); }
            set { _docrelahijos2 = value; }
        }

        [DisplayName("flujodocs")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<flujodoc> flujodocs
        {
            get { return LazyLoader.Load(this, ref _flujodocs); }
            set { _flujodocs = value; }
        }

        [DisplayName("itarts")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itart> itarts
        {
            get { return LazyLoader.Load(this, ref _itarts); }
            set { _itarts = value; }
        }

        [DisplayName("itartimptos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itartimpto> itartimptos
        {
            get { return LazyLoader.Load(this, ref _itartimptos); }
            set { _itartimptos = value; }
        }

        [DisplayName("itcheques")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itcheque> itcheques
        {
            get { return LazyLoader.Load(this, ref _itcheques); }
            set { _itcheques = value; }
        }

        [DisplayName("itcontab_aux")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get { return LazyLoader.Load(this, ref _itcontab_aux); }
            set { _itcontab_aux = value; }
        }

        /// <summary>
        /// itcontabs and itcontabsdocrela are two separate sets of itcontab with separate backing
        /// fields; adding to one does not add to the other.
        /// </summary>
        [DisplayName("itcontabs")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itcontab> itcontabs
        {
            get { return LazyLoader.Load(this, ref _itcontabs); }
            set { _itcontabs = value; }
        }

        [DisplayName("itcontabsdocrela")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itcontab> itcontabsdocrela
        {
            get { return LazyLoader.Load(this, ref _itcontabsdocrela); }
            set { _itcontabsdocrela = value; }
        }

        [DisplayName("itcontabrelas")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itcontabrela> itcontabrelas
        {
            get { return LazyLoader.Load(this, ref _itcontabrelas); }
            set { _itcontabrelas = value; }
        }

        [DisplayName("itemscambios")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itemscambio> itemscambios
        {
            get { return LazyLoader.Load(this, ref _itemscambios); }
            set { _itemscambios = value; }
        }

        [DisplayName("itestadofes")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itestadofe> itestadofes
        {
            get { return LazyLoader.Load(this, ref _itestadofes); }
            set { _itestadofes = value; }
        }

        /// <summary>
        /// itfpagos and itfpagosdocrela repeat that split for itfpago items.
        /// </summary>
        [DisplayName("itfpagos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itfpago> itfpagos
        {
            get { return LazyLoader.Load(this, ref _itfpagos); }
            set { _itfpagos = value; }
        }

        [DisplayName("itfpagosdocrela")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itfpago> itfpagosdocrela
        {
            get { return LazyLoader.Load(this, ref _itfpagosdocrela); }
            set { _itfpagosdocrela = value; }
        }

        [DisplayName("itimptoresus")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itimptoresu> itimptoresus
        {
            get { return LazyLoader.Load(this, ref _itimptoresus); }
            set { _itimptoresus = value; }
        }

        [DisplayName("itimptoretes")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itimptorete> itimptoretes
        {
            get { return LazyLoader.Load(this, ref _itimptoretes); }
            set { _itimptoretes = value; }
        }

        [DisplayName("itinvents")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itinvent> itinvents
        {
            get { return LazyLoader.Load(this, ref _itinvents); }
            set { _itinvents = value; }
        }

        /// <summary>
        /// itnomis and itnomis_docrelaID likewise hold itnomi items in two independent sets.
        /// </summary>
        [DisplayName("itnomis")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itnomi> itnomis
        {
            get { return LazyLoader.Load(this, ref _itnomis); }
            set { _itnomis = value; }
        }

        [DisplayName("itnomis_docrelaID")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itnomi> itnomis_docrelaID
        {
            get { return LazyLoader.Load(this, ref _itnomis_docrelaID); }
            set { _itnomis_docrelaID = value; }
        }

        [DisplayName("itprestacionsociales")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<itprestacionsocial> itprestacionsociales
        {
            get { return LazyLoader.Load(this, ref _itprestacionsociales); }
            set { _itprestacionsociales = value; }
        }

        /// <summary>
        /// ittranes_docrelaID and ittrans hold ittran items in two independent sets; their plural
        /// spellings differ, so check the exact name when referring to them.
        /// </summary>
        [DisplayName("ittranes_docrelaID")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<ittran> ittranes_docrelaID
        {
            get { return LazyLoader.Load(this, ref _ittranes_docrelaID); }
            set { _ittranes_docrelaID = value; }
        }

        [DisplayName("ittrans")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<ittran> ittrans
        {
            get { return LazyLoader.Load(this, ref _ittrans); }
            set { _ittrans = value; }
        }

        [DisplayName("planientregadts")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<planientregadt> planientregadts
        {
            get { return LazyLoader.Load(this, ref _planientregadts); }
            set { _planientregadts = value; }
        }

        [DisplayName("prestamos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<prestamo> prestamos
        {
            get { return LazyLoader.Load(this, ref _prestamos); }
            set { _prestamos = value; }
        }

        [DisplayName("refarchivoadjuntos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<refarchivoadjunto> refarchivoadjuntos
        {
            get { return LazyLoader.Load(this, ref _refarchivoadjuntos); }
            set { _refarchivoadjuntos = value; }
        }

        [DisplayName("reteresultados")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<reteresultado> reteresultados
        {
            get { return LazyLoader.Load(this, ref _reteresultados); }
            set { _reteresultados = value; }
        }

        [DisplayName("revelaciones")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ICollection<revelacion> revelaciones
        {
            get { return LazyLoader.Load(this, ref _revelaciones); }
            set { _revelaciones = value; }
        }

        /// <summary>
        /// Reference navigations share this shape: JSON-ignored, virtual, and checked by
        /// ShoudLoadNavigationProperty before any call to Load.
        /// </summary>
        [DisplayName("areadatos")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual areadatos areadatos
        {
            // Passes the cached areadatos's id (null when nothing is cached) and areadatosID to
            // ShoudLoadNavigationProperty. When that call returns false, the cached field is
            // returned with no loader call; when it returns true, the delegate, this instance and
            // the field by ref go to Load. A fresh document with areadatosID 0 passes (null, 0).
            get { if (!ShoudLoadNavigationProperty(this._areadatos?.id, this.areadatosID)) return this._areadatos; return LazyLoader.Load(this, ref _areadatos); }
            // Stores the object without changing areadatosID, so the next get compares the new
            // object's id with the old key; a caller who wants the two to agree sets both.
            set { _areadatos = value; }
        }

        [DisplayName("bodega")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual bodega bodega
        {
            // bodega and the other code-keyed navigations compare codigo, not id, with their
            // String key.
            get { if (!ShoudLoadNavigationProperty(this._bodega?.codigo, this.bodegaID)) return this._bodega; return LazyLoader.Load(this, ref _bodega); }
            set { _bodega = value; }
        }

        [DisplayName("bodega2")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual bodega bodega2
        {
            // bodega2 uses the same bodega type, but its getter passes only _bodega2 and
            // bodega2ID, never the fields behind bodega.
            get { if (!ShoudLoadNavigationProperty(this._bodega2?.codigo, this.bodega2ID)) return this._bodega2; return LazyLoader.Load(this, ref _bodega2); }
            set { _bodega2 = value; }
        }

        [DisplayName("ccosto")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ccosto ccosto
        {
            get { if (!ShoudLoadNavigationProperty(this._ccosto?.codigo, this.ccostoID)) return this._ccosto; return LazyLoader.Load(this, ref _ccosto); }
            set { _ccosto = value; }
        }

        [DisplayName("ciudad")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual ciudad ciudad
        {
            get { if (!ShoudLoadNavigationProperty(this._ciudad?.codigo, this.ciudadID)) return this._ciudad; return LazyLoader.Load(this, ref _ciudad); }
            set { _ciudad = value; }
        }

        [DisplayName("concepto")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual concepto concepto
        {
            get { if (!ShoudLoadNavigationProperty(this._concepto?.codigo, this.conceptoID)) return this._concepto; return LazyLoader.Load(this, ref _concepto); }
            set { _concepto = value; }
        }

        [DisplayName("copropiedad")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual copropiedad copropiedad
        {
            get { if (!ShoudLoadNavigationProperty(this._copropiedad?.id, this.copropiedadID)) return this._copropiedad; return LazyLoader.Load(this, ref _copropiedad); }
            set { _copropiedad = value; }
        }

        [DisplayName("cuenta")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual cuenta cuenta
        {
            // cuenta is keyed by ctacontrap, compared with the cached cuenta's codigo.
            get { if (!ShoudLoadNavigationProperty(this._cuenta?.codigo, this.ctacontrap)) return this._cuenta; return LazyLoader.Load(this, ref _cuenta); }
            set { _cuenta = value; }
        }

        [DisplayName("devolcausal")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual devolcausal devolcausal
        {
            get { if (!ShoudLoadNavigationProperty(this._devolcausal?.id, this.devolcausalID)) return this._devolcausal; return LazyLoader.Load(this, ref _devolcausal); }
            set { _devolcausal = value; }
        }

        [DisplayName("direccionpostalcobro")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual direccionpostal direccionpostalcobro
        {
            // direccionpostalcobro and direccionpostalenvio are both direccionpostal, keyed by
            // direccionpostalcobroID and direccionpostalenvioID respectively.
            get { if (!ShoudLoadNavigationProperty(this._direccionpostalcobro?.id, this.direccionpostalcobroID)) return this._direccionpostalcobro; return LazyLoader.Load(this, ref _direccionpostalcobro); }
            set { _direccionpostalcobro = value; }
        }

        [DisplayName("direccionpostalenvio")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual direccionpostal direccionpostalenvio
        {
            get { if (!ShoudLoadNavigationProperty(this._direccionpostalenvio?.id, this.direccionpostalenvioID)) return this._direccionpostalenvio; return LazyLoader.Load(this, ref _direccionpostalenvio); }
            set { _direccionpostalenvio = value; }
        }

        [DisplayName("docrela1")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual documento docrela1
        {
            // docrela1 returns another documento keyed by docrela1ID. That document has its own
            // docrela1, so following the link repeatedly walks a chain of documents one get at a
            // time.
            get { if (!ShoudLoadNavigationProperty(this._docrela1?.id, this.docrela1ID)) return this._docrela1; return LazyLoader.Load(this, ref _docrela1); }
            set { _docrela1 = value; }
        }

        [DisplayName("docrela2")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual documento docrela2
        {
            get { if (!ShoudLoadNavigationProperty(this._docrela2?.id, this.docrela2ID)) return this._docrela2; return LazyLoader.Load(this, ref _docrela2); }
            set { _docrela2 = value; }
        }

        [DisplayName("empresa")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual empresa empresa
        {
            // empresa pairs the cached empresa's id with the non-nullable empresaID.
            get { if (!ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID)) return this._empresa; return LazyLoader.Load(this, ref _empresa); }
            set { _empresa = value; }
        }

        [DisplayName("fideprograma")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual fideprograma fideprograma
        {
            get { if (!ShoudLoadNavigationProperty(this._fideprograma?.id, this.fideprogramaID)) return this._fideprograma; return LazyLoader.Load(this, ref _fideprograma); }
            set { _fideprograma = value; }
        }

        [DisplayName("grupocobra")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual grupoter grupocobra
        {
            get { if (!ShoudLoadNavigationProperty(this._grupocobra?.codigo, this.grupocobraID)) return this._grupocobra; return LazyLoader.Load(this, ref _grupocobra); }
            set { _grupocobra = value; }
        }

        [DisplayName("grupovend")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual grupoter grupovend
        {
            get { if (!ShoudLoadNavigationProperty(this._grupovend?.codigo, this.grupovendID)) return this._grupovend; return LazyLoader.Load(this, ref _grupovend); }
            set { _grupovend = value; }
        }

        [DisplayName("infocontactocobro")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual infocontacto infocontactocobro
        {
            get { if (!ShoudLoadNavigationProperty(this._infocontactocobro?.id, this.infocontactocobroID)) return this._infocontactocobro; return LazyLoader.Load(this, ref _infocontactocobro); }
            set { _infocontactocobro = value; }
        }

        [DisplayName("infocontactoenvio")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual infocontacto infocontactoenvio
        {
            get { if (!ShoudLoadNavigationProperty(this._infocontactoenvio?.id, this.infocontactoenvioID)) return this._infocontactoenvio; return LazyLoader.Load(this, ref _infocontactoenvio); }
            set { _infocontactoenvio = value; }
        }

        [DisplayName("listprecio")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual listprecio listprecio
        {
            get { if (!ShoudLoadNavigationProperty(this._listprecio?.codigo, this.listprecioID)) return this._listprecio; return LazyLoader.Load(this, ref _listprecio); }
            set { _listprecio = value; }
        }

        [DisplayName("periodonomi")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual periodonomi periodonomi
        {
            get { if (!ShoudLoadNavigationProperty(this._periodonomi?.id, this.periodonomiID)) return this._periodonomi; return LazyLoader.Load(this, ref _periodonomi); }
            set { _periodonomi = value; }
        }

        [DisplayName("planientrega")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual planientrega planientrega
        {
            get { if (!ShoudLoadNavigationProperty(this._planientrega?.id, this.planientregaID)) return this._planientrega; return LazyLoader.Load(this, ref _planientrega); }
            set { _planientrega = value; }
        }

        [DisplayName("tarete")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tarete tarete
        {
            get { if (!ShoudLoadNavigationProperty(this._tarete?.codigo, this.tareteID)) return this._tarete; return LazyLoader.Load(this, ref _tarete); }
            set { _tarete = value; }
        }

        [DisplayName("taretecree")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tarete taretecree
        {
            get { if (!ShoudLoadNavigationProperty(this._taretecree?.codigo, this.taretecreeID)) return this._taretecree; return LazyLoader.Load(this, ref _taretecree); }
            set { _taretecree = value; }
        }

        [DisplayName("tareteiva")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tarete tareteiva
        {
            get { if (!ShoudLoadNavigationProperty(this._tareteiva?.codigo, this.tarete_ivaID)) return this._tareteiva; return LazyLoader.Load(this, ref _tareteiva); }
            set { _tareteiva = value; }
        }

        [DisplayName("tarica")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tarica tarica
        {
            get { if (!ShoudLoadNavigationProperty(this._tarica?.codigo, this.taricaID)) return this._tarica; return LazyLoader.Load(this, ref _tarica); }
            set { _tarica = value; }
        }

        [DisplayName("cobrador")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero cobrador
        {
            // cobrador compares the cached tercero's id with the String cobradorID; each tercero
            // navigation below uses the same pairing with its own key.
            get { if (!ShoudLoadNavigationProperty(this._cobrador?.id, this.cobradorID)) return this._cobrador; return LazyLoader.Load(this, ref _cobrador); }
            set { _cobrador = value; }
        }

        [DisplayName("codeudor")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero codeudor
        {
            get { if (!ShoudLoadNavigationProperty(this._codeudor?.id, this.codeudorID)) return this._codeudor; return LazyLoader.Load(this, ref _codeudor); }
            set { _codeudor = value; }
        }

        [DisplayName("repvend")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero repvend
        {
            get { if (!ShoudLoadNavigationProperty(this._repvend?.id, this.repvendID)) return this._repvend; return LazyLoader.Load(this, ref _repvend); }
            set { _repvend = value; }
        }

        [DisplayName("tercero")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero tercero
        {
            // The tercero navigation is keyed by terceroID1, the one tercero key whose name is not
            // its navigation's name followed by ID.
            get { if (!ShoudLoadNavigationProperty(this._tercero?.id, this.terceroID1)) return this._tercero; return LazyLoader.Load(this, ref _tercero); }
            set { _tercero = value; }
        }

        [DisplayName("tercero2")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero tercero2
        {
            get { if (!ShoudLoadNavigationProperty(this._tercero2?.id, this.tercero2ID)) return this._tercero2; return LazyLoader.Load(this, ref _tercero2); }
            set { _tercero2 = value; }
        }

        [DisplayName("transporta")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero transporta
        {
            get { if (!ShoudLoadNavigationProperty(this._transporta?.id, this.transportaID)) return this._transporta; return LazyLoader.Load(this, ref _transporta); }
            set { _transporta = value; }
        }

        [DisplayName("vendedor")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tercero vendedor
        {
            get { if (!ShoudLoadNavigationProperty(this._vendedor?.id, this.vendedorID)) return this._vendedor; return LazyLoader.Load(this, ref _vendedor); }
            set { _vendedor = value; }
        }

        [DisplayName("tipodoc")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual tipodoc tipodoc
        {
            // tipodoc is keyed by tipo and compared with the cached tipodoc's codigo; tipo is also
            // the first part of ToString's output.
            get { if (!ShoudLoadNavigationProperty(this._tipodoc?.codigo, this.tipo)) return this._tipodoc; return LazyLoader.Load(this, ref _tipodoc); }
            set { _tipodoc = value; }
        }

        [DisplayName("turnocaja")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual turnocaja turnocaja
        {
            // turnocaja pairs the cached id with the Guid? turnocajaID.
            get { if (!ShoudLoadNavigationProperty(this._turnocaja?.id, this.turnocajaID)) return this._turnocaja; return LazyLoader.Load(this, ref _turnocaja); }
            set { _turnocaja = value; }
        }

        [DisplayName("zona")]
        [System.Text.Json.Serialization.JsonIgnore]
        [NewtonsoftJson.JsonIgnore]
        public virtual zona zona
        {
            // zona compares the cached zona's codigo with zonaID.
            get { if (!ShoudLoadNavigationProperty(this._zona?.codigo, this.zonaID)) return this._zona; return LazyLoader.Load(this, ref _zona); }
            set { _zona = value; }
        }
        
        /// <summary>
        /// Gives every collection navigation an empty HashSet, so callers can add items right after
        /// construction without a null check. The reference navigations, LazyLoader and all column
        /// values are left at their defaults.
        /// </summary>
        public documento()
        {
            // Assigns through the public setters, which only store the field, so no
            // OnPropertyChanged is raised and LazyLoader is not read here.
            this.baseivadocs = new HashSet<baseivadoc>();
            this.conceptonov = new HashSet<conceptonov>();
            this.distriseparas = new HashSet<distrisepara>();
            this.docnomicontratos = new HashSet<docnomicontrato>();
            // The order of these assignments has no effect, since each setter writes only its own
            // field.
            this.docrelahijos1 = new HashSet<documento>();
            this.docrelahijos2 = new HashSet<documento>();
            this.documento_aux_docrela1ID = new HashSet<documento_aux>();
            this.documento_aux_docrela2ID = new HashSet<documento_aux>();
            this.flujodocs = new HashSet<flujodoc>();
            this.itarts = new HashSet<itart>();
            this.itartimptos = new HashSet<itartimpto>();
            this.itcheques = new HashSet<itcheque>();
            this.itcontabsdocrela = new HashSet<itcontab>();
            this.itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itcontabrelas = new HashSet<itcontabrela>();
            this.itemscambios = new HashSet<itemscambio>();
            this.itestadofes = new HashSet<itestadofe>();
            this.itfpagosdocrela = new HashSet<itfpago>();
            this.itfpagos = new HashSet<itfpago>();
            this.itimptoresus = new HashSet<itimptoresu>();
            this.itimptoretes = new HashSet<itimptorete>();
            this.itinvents = new HashSet<itinvent>();
            this.itnomis_docrelaID = new HashSet<itnomi>();
            this.itnomis = new HashSet<itnomi>();
            this.itprestacionsociales = new HashSet<itprestacionsocial>();
            this.ittranes_docrelaID = new HashSet<ittran>();
            this.ittrans = new HashSet<ittran>();
            this.planientregadts = new HashSet<planientregadt>();
            this.prestamos = new HashSet<prestamo>();
            this.refarchivoadjuntos = new HashSet<refarchivoadjunto>();
            this.reteresultados = new HashSet<reteresultado>();
            this.revelaciones = new HashSet<revelacion>();
        }

        /// <summary>
        /// originalID is an auto-property with no OnPropertyChanged call, so binding listeners are
        /// not told when it changes; it starts at 0.
        /// </summary>
        [DisplayName("originalID")]
        public Int32 originalID { get; set; }

        /// <summary>
        /// Joins tipo and numero with a bare hyphen. String concatenation treats null as empty, so
        /// tipo "AB" with numero "15" gives "AB-15", null numero gives "AB-", and both null give
        /// "-".
        /// </summary>
        public override string ToString()
        {
            return this.tipo + "-" + this.numero;
        }

        /// <summary>
        /// Builds the display form with a space on each side of the hyphen, so FormatDoc("AB",
        /// "15") gives "AB - 15" rather than ToString's "AB-15"; null arguments become empty text.
        /// </summary>
        public static string FormatDoc(string tip, string num)
        {
            return tip + " - " + num;
        }

        /// <summary>
        /// Reverses FormatDoc or ToString. It splits on '-' and returns a Tuple of trimmed tipo and
        /// numero only when there are exactly two parts, otherwise null; a null s throws
        /// NullReferenceException at Split.
        /// </summary>
        public static Tuple<string, string> GetTipNum(string s)
        {
            // Convert.ToChar turns the one-character string into '-'. Every hyphen splits, so "AB
            // - 15" gives ["AB ", " 15"] and "AB-1-5" gives three parts.
            var d = s.Split(Convert.ToChar("-"));
            // Text without a hyphen, including an empty string, yields one part, and text with two
            // or more hyphens yields three or more; both fall through to null.
            if (d.Length == 2)
            {
                // Trim removes the spaces that FormatDoc adds, so "AB - 15" becomes ("AB", "15").
                // "-" alone gives ("", ""), which is what ToString produces when tipo and numero
                // are both null.
                return new Tuple<string, string>(d[0].Trim(), d[1].Trim());
            }

            // Callers must test for null, because a malformed string raises no exception here.
            return null;
        }
    }
}
