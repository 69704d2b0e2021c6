/*
 * Holds one documento_aux row as a bindable object. Each scalar property writes a private field
 * and then raises OnPropertyChanged with its own name. Related rows are reached through virtual
 * navigation properties that read a cached backing field and may pass it by ref to LazyLoader.Load
 * with the navigation's name. Reference navigations first call the base
 * ShoudLoadNavigationProperty with the cached entity's key and the matching ID property, and load
 * only on a true result. The three item collections call Load on every read, and the delegate they
 * use is set only by the second constructor.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    /// <summary>
    /// Derives from BindableBase, which supplies the OnPropertyChanged and
    /// ShoudLoadNavigationProperty members that every property below relies on.
    /// </summary>
    public class documento_aux : BindableBase
    {
        /// <summary>
        /// Gives a new document three empty item collections, so items can be added before anything
        /// has been loaded and readers do not see null.
        /// </summary>
        public documento_aux()
        {
            // The assignments go through the navigation setters, which only write the backing
            // field, so construction raises no change notifications.
            this.itart_aux = new HashSet<itart_aux>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itfpago_aux = new HashSet<itfpago_aux>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the collections exist before the
        /// delegate is stored.
        /// </summary>
        public documento_aux(Action<object, string> lazyLoader) : this()
        {
            // Every navigation getter in this class hands this delegate to Load.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and assigned only in the constructor above. When the parameterless constructor
        /// is used it stays null, and the getters still pass that null value to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// Every scalar property below follows the same pattern. The setter has no equality check,
        /// so assigning the current value again still raises a notification.
        /// </summary>
        private int _id;
        public int id {
            get { return _id; }
            set
            {
                // The field is written before notifying, so a handler that reads id during the
                // notification sees the new value rather than the old one.
                _id = value;
                // The string literal must equal the property name for bindings to react. Renaming
                // the property without updating the literal leaves listeners watching the old
                // name.
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// tipo is also the key the tipodoc navigation compares with the cached tipodoc's codigo,
        /// so it acts as that navigation's foreign key even though it has no ID suffix.
        /// </summary>
        private string _tipo;
        public string tipo {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        private string _numero;
        public string numero {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }

        /// <summary>
        /// fecha is a non-nullable DateTime, so a new instance reports DateTime.MinValue until it
        /// is set. fecha1, fecha2 and the later dates are nullable and start as null.
        /// </summary>
        private DateTime _fecha;
        public DateTime fecha {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        /// <summary>
        /// A plain stored flag that starts false. Setting it does not touch any amount or related
        /// row in this class.
        /// </summary>
        private bool _anulado;
        public bool anulado {
            get { return _anulado; }
            set
            {
                _anulado = value;
                OnPropertyChanged("anulado");
            }
        }

        private string _observac;
        public string observac {
            get { return _observac; }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }

        private string _numexterno;
        public string numexterno {
            get { return _numexterno; }
            set
            {
                _numexterno = value;
                OnPropertyChanged("numexterno");
            }
        }

        /// <summary>
        /// vendedorID and the other string ID properties are what the matching navigation getters
        /// pass to ShoudLoadNavigationProperty, paired with the cached related entity's key.
        /// </summary>
        private string _vendedorID;
        public string vendedorID {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }

        private string _cobradorID;
        public string cobradorID {
            get { return _cobradorID; }
            set
            {
                _cobradorID = value;
                OnPropertyChanged("cobradorID");
            }
        }

        /// <summary>
        /// terceroID1 is the key paired with the tercero_terceroID1 navigation, not with a
        /// navigation named after it.
        /// </summary>
        private string _terceroID1;
        public string terceroID1 {
            get { return _terceroID1; }
            set
            {
                _terceroID1 = value;
                OnPropertyChanged("terceroID1");
            }
        }

        /// <summary>
        /// The decimal amounts from here on are independent stored values. Nothing in this class
        /// derives vrtotal from the others or checks that they add up, and each starts at 0 on a
        /// new instance.
        /// </summary>
        private decimal _vrtotal;
        public decimal vrtotal {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }

        private decimal _vriva;
        public decimal vriva {
            get { return _vriva; }
            set
            {
                _vriva = value;
                OnPropertyChanged("vriva");
            }
        }

        private decimal _vrretef;
        public decimal vrretef {
            get { return _vrretef; }
            set
            {
                _vrretef = value;
                OnPropertyChanged("vrretef");
            }
        }

        private decimal _vrretei;
        public decimal vrretei {
            get { return _vrretei; }
            set
            {
                _vrretei = value;
                OnPropertyChanged("vrretei");
            }
        }

        private decimal _vrreteic;
        public decimal vrreteic {
            get { return _vrreteic; }
            set
            {
                _vrreteic = value;
                OnPropertyChanged("vrreteic");
            }
        }

        private decimal _vrfletes;
        public decimal vrfletes {
            get { return _vrfletes; }
            set
            {
                _vrfletes = value;
                OnPropertyChanged("vrfletes");
            }
        }

        private decimal _vripocon;
        public decimal vripocon {
            get { return _vripocon; }
            set
            {
                _vripocon = value;
                OnPropertyChanged("vripocon");
            }
        }

        /// <summary>
        /// pretefte, preteiva and preteica are stored as given. No amount in this class is computed
        /// from them, so keeping amounts and these values consistent is up to the caller.
        /// </summary>
        private decimal _pretefte;
        public decimal pretefte {
            get { return _pretefte; }
            set
            {
                _pretefte = value;
                OnPropertyChanged("pretefte");
            }
        }

        private decimal _preteiva;
        public decimal preteiva {
            get { return _preteiva; }
            set
            {
                _preteiva = value;
                OnPropertyChanged("preteiva");
            }
        }

        private decimal _preteica;
        public decimal preteica {
            get { return _preteica; }
            set
            {
                _preteica = value;
                OnPropertyChanged("preteica");
            }
        }

        private decimal _vrsubtotal;
        public decimal vrsubtotal {
            get { return _vrsubtotal; }
            set
            {
                _vrsubtotal = value;
                OnPropertyChanged("vrsubtotal");
            }
        }

        private decimal _vrexcento;
        public decimal vrexcento {
            get { return _vrexcento; }
            set
            {
                _vrexcento = value;
                OnPropertyChanged("vrexcento");
            }
        }

        private decimal _vrgravado;
        public decimal vrgravado {
            get { return _vrgravado; }
            set
            {
                _vrgravado = value;
                OnPropertyChanged("vrgravado");
            }
        }

        private decimal _vrdto;
        public decimal vrdto {
            get { return _vrdto; }
            set
            {
                _vrdto = value;
                OnPropertyChanged("vrdto");
            }
        }

        private decimal _vrbomberil;
        public decimal vrbomberil {
            get { return _vrbomberil; }
            set
            {
                _vrbomberil = value;
                OnPropertyChanged("vrbomberil");
            }
        }

        /// <summary>
        /// docrela1ID and docrela2ID are nullable ints, so a document can carry no related
        /// documento. When they are null, the docrela1 and docrela2 getters pass null as the stored
        /// key.
        /// </summary>
        private int? _docrela1ID;
        public int? docrela1ID {
            get { return _docrela1ID; }
            set
            {
                _docrela1ID = value;
                OnPropertyChanged("docrela1ID");
            }
        }

        private int? _docrela2ID;
        public int? docrela2ID {
            get { return _docrela2ID; }
            set
            {
                _docrela2ID = value;
                OnPropertyChanged("docrela2ID");
            }
        }

        /// <summary>
        /// fecha1 and fecha2 are nullable and independent of fecha, and no ordering between the
        /// three is enforced here.
        /// </summary>
        private DateTime? _fecha1;
        public DateTime? fecha1 {
            get { return _fecha1; }
            set
            {
                _fecha1 = value;
                OnPropertyChanged("fecha1");
            }
        }

        private DateTime? _fecha2;
        public DateTime? fecha2 {
            get { return _fecha2; }
            set
            {
                _fecha2 = value;
                OnPropertyChanged("fecha2");
            }
        }

        /// <summary>
        /// The log fields are plain stored values. No setter in this class fills in a user, machine
        /// name or time by itself.
        /// </summary>
        private string _logusucreo;
        public string logusucreo {
            get { return _logusucreo; }
            set
            {
                _logusucreo = value;
                OnPropertyChanged("logusucreo");
            }
        }

        private DateTime? _logfecreo;
        public DateTime? logfecreo {
            get { return _logfecreo; }
            set
            {
                _logfecreo = value;
                OnPropertyChanged("logfecreo");
            }
        }

        private string _logpcname;
        public string logpcname {
            get { return _logpcname; }
            set
            {
                _logpcname = value;
                OnPropertyChanged("logpcname");
            }
        }

        /// <summary>
        /// The setter keeps the caller's array reference rather than a copy. Later writes into that
        /// same array change what this property returns without raising a notification.
        /// </summary>
        private byte[] _versionfila;
        public byte[] versionfila {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }

        private string _logusumodi;
        public string logusumodi {
            get { return _logusumodi; }
            set
            {
                _logusumodi = value;
                OnPropertyChanged("logusumodi");
            }
        }

        private string _logpcnamemodi;
        public string logpcnamemodi {
            get { return _logpcnamemodi; }
            set
            {
                _logpcnamemodi = value;
                OnPropertyChanged("logpcnamemodi");
            }
        }

        private DateTime? _logfemodi;
        public DateTime? logfemodi {
            get { return _logfemodi; }
            set
            {
                _logfemodi = value;
                OnPropertyChanged("logfemodi");
            }
        }

        /// <summary>
        /// imputado and sincronizado are non-nullable bools that start false on a new instance.
        /// </summary>
        private bool _imputado;
        public bool imputado {
            get { return _imputado; }
            set
            {
                _imputado = value;
                OnPropertyChanged("imputado");
            }
        }

        /// <summary>
        /// ccostoID is paired with the ccosto navigation, which compares it with the cached
        /// ccosto's codigo.
        /// </summary>
        private string _ccostoID;
        public string ccostoID {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }

        /// <summary>
        /// bodegaID and bodega2ID each key a separate bodega navigation, so a document can
        /// reference two different bodega rows at once.
        /// </summary>
        private string _bodegaID;
        public string bodegaID {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }

        private string _bodega2ID;
        public string bodega2ID {
            get { return _bodega2ID; }
            set
            {
                _bodega2ID = value;
                OnPropertyChanged("bodega2ID");
            }
        }

        /// <summary>
        /// zonaID is paired with the zona navigation's codigo.
        /// </summary>
        private string _zonaID;
        public string zonaID {
            get { return _zonaID; }
            set
            {
                _zonaID = value;
                OnPropertyChanged("zonaID");
            }
        }

        /// <summary>
        /// tareteID, tarete_ivaID and taretecreeID each key their own tarete navigation, and all
        /// three compare against codigo.
        /// </summary>
        private string _tareteID;
        public string tareteID {
            get { return _tareteID; }
            set
            {
                _tareteID = value;
                OnPropertyChanged("tareteID");
            }
        }

        private string _tarete_ivaID;
        public string tarete_ivaID {
            get { return _tarete_ivaID; }
            set
            {
                _tarete_ivaID = value;
                OnPropertyChanged("tarete_ivaID");
            }
        }

        /// <summary>
        /// taricaID is paired with the tarica navigation's codigo.
        /// </summary>
        private string _taricaID;
        public string taricaID {
            get { return _taricaID; }
            set
            {
                _taricaID = value;
                OnPropertyChanged("taricaID");
            }
        }

        /// <summary>
        /// These three dates are nullable and unrelated to fecha. No check here orders them against
        /// each other.
        /// </summary>
        private DateTime? _fecharecibe;
        public DateTime? fecharecibe {
            get { return _fecharecibe; }
            set
            {
                _fecharecibe = value;
                OnPropertyChanged("fecharecibe");
            }
        }

        private DateTime? _fechaentrega;
        public DateTime? fechaentrega {
            get { return _fechaentrega; }
            set
            {
                _fechaentrega = value;
                OnPropertyChanged("fechaentrega");
            }
        }

        private DateTime? _fechaconfirma;
        public DateTime? fechaconfirma {
            get { return _fechaconfirma; }
            set
            {
                _fechaconfirma = value;
                OnPropertyChanged("fechaconfirma");
            }
        }

        private bool _sincronizado;
        public bool sincronizado {
            get { return _sincronizado; }
            set
            {
                _sincronizado = value;
                OnPropertyChanged("sincronizado");
            }
        }

        /// <summary>
        /// costeado and revisado are bool?, so null is a third state distinct from false. This
        /// differs from imputado and sincronizado, which always hold true or false.
        /// </summary>
        private bool? _costeado;
        public bool? costeado {
            get { return _costeado; }
            set
            {
                _costeado = value;
                OnPropertyChanged("costeado");
            }
        }

        /// <summary>
        /// conceptoID, grupovendID and grupocobraID key the concepto, grupovend and grupocobra
        /// navigations. The two grupo properties both point to grupoter and differ only in which ID
        /// they compare.
        /// </summary>
        private string _conceptoID;
        public string conceptoID {
            get { return _conceptoID; }
            set
            {
                _conceptoID = value;
                OnPropertyChanged("conceptoID");
            }
        }

        private string _grupovendID;
        public string grupovendID {
            get { return _grupovendID; }
            set
            {
                _grupovendID = value;
                OnPropertyChanged("grupovendID");
            }
        }

        private string _grupocobraID;
        public string grupocobraID {
            get { return _grupocobraID; }
            set
            {
                _grupocobraID = value;
                OnPropertyChanged("grupocobraID");
            }
        }

        private string _observac2;
        public string observac2 {
            get { return _observac2; }
            set
            {
                _observac2 = value;
                OnPropertyChanged("observac2");
            }
        }

        private DateTime? _logfecreopkt;
        public DateTime? logfecreopkt {
            get { return _logfecreopkt; }
            set
            {
                _logfecreopkt = value;
                OnPropertyChanged("logfecreopkt");
            }
        }

        private bool? _revisado;
        public bool? revisado {
            get { return _revisado; }
            set
            {
                _revisado = value;
                OnPropertyChanged("revisado");
            }
        }

        /// <summary>
        /// repvendID, transportaID and codeudorID are three more string keys into tercero, each
        /// with its own navigation below.
        /// </summary>
        private string _repvendID;
        public string repvendID {
            get { return _repvendID; }
            set
            {
                _repvendID = value;
                OnPropertyChanged("repvendID");
            }
        }

        private string _msjreqaprobcomer;
        public string msjreqaprobcomer {
            get { return _msjreqaprobcomer; }
            set
            {
                _msjreqaprobcomer = value;
                OnPropertyChanged("msjreqaprobcomer");
            }
        }

        private string _transportaID;
        public string transportaID {
            get { return _transportaID; }
            set
            {
                _transportaID = value;
                OnPropertyChanged("transportaID");
            }
        }

        private string _codeudorID;
        public string codeudorID {
            get { return _codeudorID; }
            set
            {
                _codeudorID = value;
                OnPropertyChanged("codeudorID");
            }
        }

        private string _taretecreeID;
        public string taretecreeID {
            get { return _taretecreeID; }
            set
            {
                _taretecreeID = value;
                OnPropertyChanged("taretecreeID");
            }
        }

        /// <summary>
        /// vrretecree is stored independently of taretecreeID. Changing the tarete key does not
        /// recompute this amount.
        /// </summary>
        private decimal _vrretecree;
        public decimal vrretecree {
            get { return _vrretecree; }
            set
            {
                _vrretecree = value;
                OnPropertyChanged("vrretecree");
            }
        }

        /// <summary>
        /// areadatosID and empresaID are non-nullable ints, so a new instance carries 0 in both.
        /// That 0 is what the areadatos and empresa getters pass as the stored key until a real
        /// value is set.
        /// </summary>
        private int _areadatosID;
        public int areadatosID {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        private int _numimpre;
        public int numimpre {
            get { return _numimpre; }
            set
            {
                _numimpre = value;
                OnPropertyChanged("numimpre");
            }
        }

        /// <summary>
        /// Kept as a raw string. Nothing in this class parses or validates its contents.
        /// </summary>
        private string _geocoordenadas;
        public string geocoordenadas {
            get { return _geocoordenadas; }
            set
            {
                _geocoordenadas = value;
                OnPropertyChanged("geocoordenadas");
            }
        }

        private int _empresaID;
        public int empresaID {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>
        /// Backing fields for the navigations below. Each getter reads its own field, Load may fill
        /// it through the ref argument, and each setter overwrites it directly.
        /// </summary>
        private ICollection<itart_aux> _itart_aux;
        private ICollection<itcontab_aux> _itcontab_aux;
        private ICollection<itfpago_aux> _itfpago_aux;
        private areadatos _areadatos;
        private bodega _bodega_bodegaID;
        private bodega _bodega2;
        private ccosto _ccosto;
        private concepto _concepto;
        private documento _docrela1;
        private documento _docrela2;
        private empresa _empresa;
        private grupoter _grupocobra;
        private grupoter _grupovend;
        private tarete _tarete_iva;
        private tarete _tarete_tareteID;
        private tarete _taretecree;
        private tarica _tarica;
        private tercero _cobrador;
        private tercero _codeudor;
        private tercero _repvend;
        private tercero _tercero_terceroID1;
        private tercero _transporta;
        private tercero _vendedor;
        private tipodoc _tipodoc;
        private zona _zona;

        /// <summary>
        /// Collection navigations call Load on every read with no key check, so whether a fetch
        /// happens is decided inside Load alone. The setter replaces the collection without raising
        /// a notification.
        /// </summary>
        public virtual ICollection<itart_aux>			itart_aux				{ get { return LazyLoader.Load(this, ref _itart_aux, "itart_aux"); } set { _itart_aux = value; } }
        public virtual ICollection<itcontab_aux>		itcontab_aux			{ get { return LazyLoader.Load(this, ref _itcontab_aux, "itcontab_aux"); } set { _itcontab_aux = value; } }
        public virtual ICollection<itfpago_aux>			itfpago_aux				{ get { return LazyLoader.Load(this, ref _itfpago_aux, "itfpago_aux"); } set { _itfpago_aux = value; } }
        /// <summary>
        /// _areadatos?.id is null when nothing is cached, and together with areadatosID it goes to
        /// the base check. Only a true result calls Load; otherwise the cached field comes back as
        /// is, even if null. Setting this navigation leaves areadatosID unchanged.
        /// </summary>
        public virtual areadatos						areadatos				{ get { return base.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos, "areadatos") : _areadatos; } set { _areadatos = value; } }
        /// <summary>
        /// bodega_bodegaID and bodega2 both target bodega. They differ only in whether they compare
        /// codigo with bodegaID or bodega2ID, and in the name passed to Load.
        /// </summary>
        public virtual bodega							bodega_bodegaID			{ get { return base.ShoudLoadNavigationProperty(_bodega_bodegaID?.codigo, bodegaID) ? LazyLoader.Load(this, ref _bodega_bodegaID, "bodega_bodegaID") : _bodega_bodegaID; } set { _bodega_bodegaID = value; } }
        public virtual bodega							bodega2					{ get { return base.ShoudLoadNavigationProperty(_bodega2?.codigo, bodega2ID) ? LazyLoader.Load(this, ref _bodega2, "bodega2") : _bodega2; } set { _bodega2 = value; } }
        public virtual ccosto							ccosto					{ get { return base.ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID) ? LazyLoader.Load(this, ref _ccosto, "ccosto") : _ccosto; } set { _ccosto = value; } }
        public virtual concepto							concepto				{ get { return base.ShoudLoadNavigationProperty(_concepto?.codigo, conceptoID) ? LazyLoader.Load(this, ref _concepto, "concepto") : _concepto; } set { _concepto = value; } }
        /// <summary>
        /// docrela1 and docrela2 both target documento by id, so the two related documents are
        /// loaded and cached independently of each other.
        /// </summary>
        public virtual documento						docrela1				{ get { return base.ShoudLoadNavigationProperty(_docrela1?.id, docrela1ID) ? LazyLoader.Load(this, ref _docrela1, "docrela1") : _docrela1; } set { _docrela1 = value; } }
        public virtual documento						docrela2				{ get { return base.ShoudLoadNavigationProperty(_docrela2?.id, docrela2ID) ? LazyLoader.Load(this, ref _docrela2, "docrela2") : _docrela2; } set { _docrela2 = value; } }
        /// <summary>
        /// empresa is keyed by the int empresaID, the same pattern docuref and dpto use for their
        /// own empresa navigation.
        /// </summary>
        public virtual empresa							empresa					{ get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, "empresa") : _empresa; } set { _empresa = value; } }
        public virtual grupoter							grupocobra				{ get { return base.ShoudLoadNavigationProperty(_grupocobra?.codigo, grupocobraID) ? LazyLoader.Load(this, ref _grupocobra, "grupocobra") : _grupocobra; } set { _grupocobra = value; } }
        public virtual grupoter							grupovend				{ get { return base.ShoudLoadNavigationProperty(_grupovend?.codigo, grupovendID) ? LazyLoader.Load(this, ref _grupovend, "grupovend") : _grupovend; } set { _grupovend = value; } }
        /// <summary>
        /// tarete_iva, tarete_tareteID and taretecree all target tarete. Each keeps its own cached
        /// instance, even when two of the IDs hold the same codigo.
        /// </summary>
        public virtual tarete							tarete_iva				{ get { return base.ShoudLoadNavigationProperty(_tarete_iva?.codigo, tarete_ivaID) ? LazyLoader.Load(this, ref _tarete_iva, "tarete_iva") : _tarete_iva; } set { _tarete_iva = value; } }
        public virtual tarete							tarete_tareteID			{ get { return base.ShoudLoadNavigationProperty(_tarete_tareteID?.codigo, tareteID) ? LazyLoader.Load(this, ref _tarete_tareteID, "tarete_tareteID") : _tarete_tareteID; } set { _tarete_tareteID = value; } }
        public virtual tarete							taretecree				{ get { return base.ShoudLoadNavigationProperty(_taretecree?.codigo, taretecreeID) ? LazyLoader.Load(this, ref _taretecree, "taretecree") : _taretecree; } set { _taretecree = value; } }
        public virtual tarica							tarica					{ get { return base.ShoudLoadNavigationProperty(_tarica?.codigo, taricaID) ? LazyLoader.Load(this, ref _tarica, "tarica") : _tarica; } set { _tarica = value; } }
        /// <summary>
        /// Six navigations from here target tercero: cobrador, codeudor, repvend,
        /// tercero_terceroID1, transporta and vendedor. Each compares the cached tercero's id with
        /// its own string ID property.
        /// </summary>
        public virtual tercero							cobrador				{ get { return base.ShoudLoadNavigationProperty(_cobrador?.id, cobradorID) ? LazyLoader.Load(this, ref _cobrador, "cobrador") : _cobrador; } set { _cobrador = value; } }
        public virtual tercero							codeudor				{ get { return base.ShoudLoadNavigationProperty(_codeudor?.id, codeudorID) ? LazyLoader.Load(this, ref _codeudor, "codeudor") : _codeudor; } set { _codeudor = value; } }
        public virtual tercero							repvend					{ get { return base.ShoudLoadNavigationProperty(_repvend?.id, repvendID) ? LazyLoader.Load(this, ref _repvend, "repvend") : _repvend; } set { _repvend = value; } }
        public virtual tercero							tercero_terceroID1		{ get { return base.ShoudLoadNavigationProperty(_tercero_terceroID1?.id, terceroID1) ? LazyLoader.Load(this, ref _tercero_terceroID1, "tercero_terceroID1") : _tercero_terceroID1; } set { _tercero_terceroID1 = value; } }
        public virtual tercero							transporta				{ get { return base.ShoudLoadNavigationProperty(_transporta?.id, transportaID) ? LazyLoader.Load(this, ref _transporta, "transporta") : _transporta; } set { _transporta = value; } }
        public virtual tercero							vendedor				{ get { return base.ShoudLoadNavigationProperty(_vendedor?.id, vendedorID) ? LazyLoader.Load(this, ref _vendedor, "vendedor") : _vendedor; } set { _vendedor = value; } }
        /// <summary>
        /// The key here is the tipo property rather than one ending in ID, so tipo is the value
        /// checked against the cached tipodoc's codigo.
        /// </summary>
        public virtual tipodoc							tipodoc					{ get { return base.ShoudLoadNavigationProperty(_tipodoc?.codigo, tipo) ? LazyLoader.Load(this, ref _tipodoc, "tipodoc") : _tipodoc; } set { _tipodoc = value; } }
        /// <summary>
        /// zona follows the same pattern, comparing the cached zona's codigo with zonaID.
        /// </summary>
        public virtual zona								zona					{ get { return base.ShoudLoadNavigationProperty(_zona?.codigo, zonaID) ? LazyLoader.Load(this, ref _zona, "zona") : _zona; } set { _zona = value; } }
    }
}
