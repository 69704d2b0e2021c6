/*
 * Holds one line-item row as a change-notifying object. Each scalar property stores its backing
 * field and then calls OnPropertyChanged with its own name. The navigation properties fetch
 * related rows and collections through PocoLoadingExtensions.Load, using the delegate handed to
 * the second constructor. Every single-entity navigation except itpedreladoccedi first asks
 * ShoudLoadNavigationProperty, passing the cached entity's key and a foreign-key property of this
 * row; when it answers false, the cached object comes back without a Load call. The parameterless
 * constructor, which the delegate constructor runs first, fills all thirteen collections with
 * empty HashSets and then applies defaults. The custom members at the end derive prices and totals
 * from vrunit, vrprecio, piva, vriva, vrico and cantidadpres, and several read documento, so
 * reading them goes through that navigation's loading path.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;

    /// <summary>
    /// ShoudLoadNavigationProperty is called with no receiver, so it cannot be an extension method
    /// and must come through the BindableBase type chain; OnPropertyChanged is always reached as
    /// this.OnPropertyChanged.
    /// </summary>
    public class itart : BindableBase
    {
        /// <summary>
        /// Within this class each scalar backing field is assigned only in its own property setter,
        /// so every change made here raises a notification; the navigation fields below are also
        /// passed by ref to Load.
        /// </summary>
        private int _id;

        /// <summary>
        /// _documentID is the value the documento getter passes to ShoudLoadNavigationProperty; as
        /// a non-nullable int it is 0 on a new row until assigned.
        /// </summary>
        private int _documentID;

        private int _orden;

        /// <summary>
        /// _articuloID is compared with the cached articulo's codigo, not an id, when the articulo
        /// navigation decides whether to load.
        /// </summary>
        private string _articuloID;

        private string _detalle;

        private string _presentacion;

        /// <summary>
        /// _cantidadpres is the multiplier in vrtotalBruto (times vrprecio) and in
        /// CalcularVrCostoTotal (times vrunit); the nullable cantidad is not read by any computed
        /// member here.
        /// </summary>
        private decimal _cantidadpres;

        /// <summary>
        /// _factorpres starts at 1 on a new row because InitializePartial assigns it, not the CLR
        /// default of 0.
        /// </summary>
        private int _factorpres;

        /// <summary>
        /// Although nullable, _cantidad holds 0 rather than null right after construction, since
        /// InitializePartial sets it.
        /// </summary>
        private Nullable<decimal> _cantidad;

        private decimal _peso;

        private decimal _vrcosto;

        /// <summary>
        /// _vrprecio is the per-unit figure that vrtotalBruto multiplies by cantidadpres and that
        /// VrUnitBruto returns unchanged.
        /// </summary>
        private decimal _vrprecio;

        /// <summary>
        /// _vrunit feeds vrunitsinconiva, VrPrecioUnitMasImptos, VrNetoUnitario and
        /// CalcularVrCostoTotal, so a change here shifts all four.
        /// </summary>
        private decimal _vrunit;

        /// <summary>
        /// _vrtotal is returned by VrNetoTotal and added to vriva and vrico in vrtotalconiva.
        /// </summary>
        private decimal _vrtotal;

        /// <summary>
        /// _vrcostototal is not written by CalcularVrCostoTotal, which only returns its result; any
        /// caller wanting that value stored here must assign it.
        /// </summary>
        private decimal _vrcostototal;

        /// <summary>
        /// _vriva and _vrico below are added to vrtotal in vrtotalconiva and, when the document
        /// type's preconiva is true, subtracted from the gross amount in vrtotalBruto.
        /// </summary>
        private decimal _vriva;

        /// <summary>
        /// _piva is treated as a percentage: vrunitsinconiva divides it by 100 before use, so 19
        /// gives a factor of 1.19 and 0 gives a factor of 1.
        /// </summary>
        private decimal _piva;

        private decimal _vrico;

        /// <summary>
        /// _vricouni is added per unit in VrPrecioUnitMasImptos on both branches of its preconiva
        /// test.
        /// </summary>
        private decimal _vricouni;

        private decimal _vrreteiva;

        private decimal _vrdto;

        private decimal _pdto;

        private decimal _pdto1;

        private decimal _pdto2;

        private decimal _pdto3;

        private Nullable<decimal> _pdtoe;

        /// <summary>
        /// _terceroID1 is the value the tercero navigation compares with the cached tercero's id.
        /// </summary>
        private string _terceroID1;

        private string _ccostoID;

        private string _tarivaID;

        private string _bodegaID;

        private Nullable<decimal> _vrvalor1;

        private Nullable<decimal> _vrvalor2;

        private string _ref1;

        private string _ref2;

        private string _ref3;

        /// <summary>
        /// _versionfila keeps the array reference exactly as assigned; arrays are reference types,
        /// so no copy is made and later edits to that array show through here.
        /// </summary>
        private byte[] _versionfila;

        /// <summary>
        /// _otroscostos is nullable, but a new row holds false here because InitializePartial sets
        /// it.
        /// </summary>
        private Nullable<bool> _otroscostos;

        private string _listprecioID;

        private Nullable<decimal> _cantidadsugerida;

        /// <summary>
        /// _ctasalidaID is the key the cuenta navigation checks against the cached cuenta's codigo.
        /// </summary>
        private string _ctasalidaID;

        private Nullable<decimal> _cantcruza;

        private Nullable<bool> _cruzado;

        private Nullable<bool> _especial;

        private string _promosaplicadas;

        private Nullable<bool> _noaplicarpromos;

        /// <summary>
        /// _productoID keys the producto navigation, a second articulo reference held apart from
        /// articulo and checked against its codigo.
        /// </summary>
        private string _productoID;

        private Nullable<decimal> _cajas;

        private Nullable<decimal> _undsueltas;

        private Nullable<decimal> _vrvalor3;

        private Nullable<decimal> _vrunitextranjero;

        private Nullable<decimal> _vrtotalextranjero;

        /// <summary>
        /// _areadatosID is a non-nullable int, so the areadatos getter receives 0 for it until a
        /// value is assigned.
        /// </summary>
        private int _areadatosID;

        private Nullable<int> _itartrID;

        private Nullable<short> _costerror;

        private Nullable<bool> _sincfoxc;

        private Nullable<bool> _separado;

        /// <summary>
        /// _empresaID, like _documentID, is non-nullable and 0 on a new row; the empresa getter
        /// passes it to ShoudLoadNavigationProperty.
        /// </summary>
        private int _empresaID;

        private Nullable<decimal> _vrbono;

        private Nullable<decimal> _vrdtofin;

        private Nullable<long> _inventdimID;

        private string _tipoimpexogena;

        private Nullable<decimal> _cantidadoriginal;

        private short _estado;

        private string _estadohistorico;

        private Nullable<int> _limiteidaplicado;

        /// <summary>
        /// _articulobasevarianteID, a non-nullable long, is the key the articulobase navigation
        /// compares with the cached articulobase's id.
        /// </summary>
        private long _articulobasevarianteID;

        private short _estadoproceso;

        private string _datosextra;

        private byte _tipoit;

        private Nullable<System.DateTime> _fechaestado;

        private Nullable<bool> _despachodirecto;

        /// <summary>
        /// _catalogoID is the key checked by the artcatalogo navigation; null stays possible
        /// because the field is nullable.
        /// </summary>
        private Nullable<int> _catalogoID;

        private Nullable<decimal> _cantidadrecibe;

        /// <summary>
        /// _causalestadoID is the key the devolcausal navigation checks against the cached
        /// devolcausal's id.
        /// </summary>
        private Nullable<int> _causalestadoID;

        private Nullable<short> _causalcancelacion;

        private Nullable<int> _ordenpadre;

        private string _refprovee;

        private Nullable<System.DateTime> _fechamodificacion;

        private Nullable<bool> _origenreajustecosto;

        private Nullable<decimal> _vrdtoglobal;

        private Nullable<decimal> _vringresoredepunto;

        private short _estadofactuprog;

        /// <summary>
        /// _tareterentaID is the key the tarete navigation checks against the cached tarete's
        /// codigo.
        /// </summary>
        private string _tareterentaID;

        private Nullable<int> _tipodevolventa;

        /// <summary>
        /// _grupoimptoID is matched against the cached grupoimpto's Id with a capital I, unlike the
        /// lowercase id or codigo the other navigations read.
        /// </summary>
        private Nullable<int> _grupoimptoID;

        private decimal _vribuaicui;

        /// <summary>
        /// Delegate handed to every Load call in the navigation getters; it is set only by the
        /// constructor that takes it and stays null when the parameterless constructor is used
        /// alone.
        /// </summary>
        private System.Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// Backing stores for the thirteen collection navigations; several share an element type
        /// and are told apart only by the suffix in their names, which is also the string each
        /// getter passes to Load.
        /// </summary>
        private ICollection<flujodoc> _flujodocs;
        private ICollection<itartimpto> _itartimptos;
        private ICollection<itimptorete> _itimptoretes;
        private ICollection<itordcomprarelaitpedido> _itordcomprarelaitpedidos_itordcompraID;
        private ICollection<itordcomprarelaitpedido> _itordcomprarelaitpedidos_itpedID;
        private ICollection<itpedreladoccedi> _itpedreladoccedis_itcompraID;
        private ICollection<itpedreladoccedi> _itpedreladoccedis_itdevolremidespID;
        private ICollection<itpedreladoccedi> _itpedreladoccedis_itordcompraID;
        private ICollection<itpedreladoccedi> _itpedreladoccedis_itremicompraID;
        private ICollection<itpedreladoccedi> _itpedreladoccedis_itremidespID;
        private ICollection<itpedrelafactuprog> _itpedrelafactuprogs_itfacturaID;
        private ICollection<itpedrelafactuprog> _itpedrelafactuprogs_itpedID;
        private ICollection<itpedrelafactuprog> _itpedrelafactuprogs_itprefacturaID;
        /// <summary>
        /// Backing stores for the single-entity navigations; their setters compare by reference and
        /// raise no change notification.
        /// </summary>
        private itpedreladoccedi _itpedreladoccedi;
        private areadatos _areadatos;
        private artcatalogo _artcatalogo;
        private articulo _articulo;
        private articulo _producto;
        private articulobase _articulobase;
        private bodega _bodega;
        private ccosto _ccosto;
        private cuenta _cuenta;
        private devolcausal _devolcausal;
        private documento _documento;
        private empresa _empresa;
        private grupoimpto _grupoimpto;
        private listprecio _listprecio;
        private tarete _tarete;
        private tariva _tariva;
        private tercero _tercero;

        /// <summary>
        /// Chains to the parameterless constructor first, so the empty collections and defaults
        /// exist before LazyLoader is stored; none of those assignments touch the loader.
        /// </summary>
        public itart(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Pattern shared by every scalar property down to vribuaicui: the setter stores the value,
        /// then notifies with the property's own name, even when the new value equals the old one.
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// Changing documentID does not clear the cached documento; the next read of documento
        /// passes the cached id and this new value to ShoudLoadNavigationProperty, which decides
        /// whether Load runs.
        /// </summary>
        public int documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                this.OnPropertyChanged("documentID");
            }
        }

        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                this.OnPropertyChanged("orden");
            }
        }

        /// <summary>
        /// As with documentID, assigning a new code here leaves the cached articulo in place until
        /// the getter's check decides to reload it.
        /// </summary>
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                this.OnPropertyChanged("articuloID");
            }
        }

        public string detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                this.OnPropertyChanged("detalle");
            }
        }

        public string presentacion
        {
            get { return _presentacion; }
            set
            {
                _presentacion = value;
                this.OnPropertyChanged("presentacion");
            }
        }

        public decimal cantidadpres
        {
            get { return _cantidadpres; }
            set
            {
                _cantidadpres = value;
                this.OnPropertyChanged("cantidadpres");
            }
        }

        public int factorpres
        {
            get { return _factorpres; }
            set
            {
                _factorpres = value;
                this.OnPropertyChanged("factorpres");
            }
        }

        /// <summary>
        /// Assigning null is accepted and notified like any other value; the computed members at
        /// the end use cantidadpres, not this property.
        /// </summary>
        public Nullable<decimal> cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                this.OnPropertyChanged("cantidad");
            }
        }

        public decimal peso
        {
            get { return _peso; }
            set
            {
                _peso = value;
                this.OnPropertyChanged("peso");
            }
        }

        public decimal vrcosto
        {
            get { return _vrcosto; }
            set
            {
                _vrcosto = value;
                this.OnPropertyChanged("vrcosto");
            }
        }

        public decimal vrprecio
        {
            get { return _vrprecio; }
            set
            {
                _vrprecio = value;
                this.OnPropertyChanged("vrprecio");
            }
        }

        public decimal vrunit
        {
            get { return _vrunit; }
            set
            {
                _vrunit = value;
                this.OnPropertyChanged("vrunit");
            }
        }

        public decimal vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                this.OnPropertyChanged("vrtotal");
            }
        }

        public decimal vrcostototal
        {
            get { return _vrcostototal; }
            set
            {
                _vrcostototal = value;
                this.OnPropertyChanged("vrcostototal");
            }
        }

        public decimal vriva
        {
            get { return _vriva; }
            set
            {
                _vriva = value;
                this.OnPropertyChanged("vriva");
            }
        }

        /// <summary>
        /// piva is read as a percent by vrunitsinconiva, and through it by VrPrecioUnitMasImptos
        /// when preconiva is false.
        /// </summary>
        public decimal piva
        {
            get { return _piva; }
            set
            {
                _piva = value;
                this.OnPropertyChanged("piva");
            }
        }

        public decimal vrico
        {
            get { return _vrico; }
            set
            {
                _vrico = value;
                this.OnPropertyChanged("vrico");
            }
        }

        public decimal vricouni
        {
            get { return _vricouni; }
            set
            {
                _vricouni = value;
                this.OnPropertyChanged("vricouni");
            }
        }

        public decimal vrreteiva
        {
            get { return _vrreteiva; }
            set
            {
                _vrreteiva = value;
                this.OnPropertyChanged("vrreteiva");
            }
        }

        public decimal vrdto
        {
            get { return _vrdto; }
            set
            {
                _vrdto = value;
                this.OnPropertyChanged("vrdto");
            }
        }

        public decimal pdto
        {
            get { return _pdto; }
            set
            {
                _pdto = value;
                this.OnPropertyChanged("pdto");
            }
        }

        public decimal pdto1
        {
            get { return _pdto1; }
            set
            {
                _pdto1 = value;
                this.OnPropertyChanged("pdto1");
            }
        }

        public decimal pdto2
        {
            get { return _pdto2; }
            set
            {
                _pdto2 = value;
                this.OnPropertyChanged("pdto2");
            }
        }

        public decimal pdto3
        {
            get { return _pdto3; }
            set
            {
                _pdto3 = value;
                this.OnPropertyChanged("pdto3");
            }
        }

        public Nullable<decimal> pdtoe
        {
            get { return _pdtoe; }
            set
            {
                _pdtoe = value;
                this.OnPropertyChanged("pdtoe");
            }
        }

        public string terceroID1
        {
            get { return _terceroID1; }
            set
            {
                _terceroID1 = value;
                this.OnPropertyChanged("terceroID1");
            }
        }

        public string ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                this.OnPropertyChanged("ccostoID");
            }
        }

        public string tarivaID
        {
            get { return _tarivaID; }
            set
            {
                _tarivaID = value;
                this.OnPropertyChanged("tarivaID");
            }
        }

        public string bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                this.OnPropertyChanged("bodegaID");
            }
        }

        public Nullable<decimal> vrvalor1
        {
            get { return _vrvalor1; }
            set
            {
                _vrvalor1 = value;
                this.OnPropertyChanged("vrvalor1");
            }
        }

        public Nullable<decimal> vrvalor2
        {
            get { return _vrvalor2; }
            set
            {
                _vrvalor2 = value;
                this.OnPropertyChanged("vrvalor2");
            }
        }

        public string ref1
        {
            get { return _ref1; }
            set
            {
                _ref1 = value;
                this.OnPropertyChanged("ref1");
            }
        }

        public string ref2
        {
            get { return _ref2; }
            set
            {
                _ref2 = value;
                this.OnPropertyChanged("ref2");
            }
        }

        public string ref3
        {
            get { return _ref3; }
            set
            {
                _ref3 = value;
                this.OnPropertyChanged("ref3");
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so changing its bytes through the returned
        /// reference alters the row without any notification.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                this.OnPropertyChanged("versionfila");
            }
        }

        public Nullable<bool> otroscostos
        {
            get { return _otroscostos; }
            set
            {
                _otroscostos = value;
                this.OnPropertyChanged("otroscostos");
            }
        }

        public string listprecioID
        {
            get { return _listprecioID; }
            set
            {
                _listprecioID = value;
                this.OnPropertyChanged("listprecioID");
            }
        }

        public Nullable<decimal> cantidadsugerida
        {
            get { return _cantidadsugerida; }
            set
            {
                _cantidadsugerida = value;
                this.OnPropertyChanged("cantidadsugerida");
            }
        }

        public string ctasalidaID
        {
            get { return _ctasalidaID; }
            set
            {
                _ctasalidaID = value;
                this.OnPropertyChanged("ctasalidaID");
            }
        }

        public Nullable<decimal> cantcruza
        {
            get { return _cantcruza; }
            set
            {
                _cantcruza = value;
                this.OnPropertyChanged("cantcruza");
            }
        }

        public Nullable<bool> cruzado
        {
            get { return _cruzado; }
            set
            {
                _cruzado = value;
                this.OnPropertyChanged("cruzado");
            }
        }

        public Nullable<bool> especial
        {
            get { return _especial; }
            set
            {
                _especial = value;
                this.OnPropertyChanged("especial");
            }
        }

        public string promosaplicadas
        {
            get { return _promosaplicadas; }
            set
            {
                _promosaplicadas = value;
                this.OnPropertyChanged("promosaplicadas");
            }
        }

        public Nullable<bool> noaplicarpromos
        {
            get { return _noaplicarpromos; }
            set
            {
                _noaplicarpromos = value;
                this.OnPropertyChanged("noaplicarpromos");
            }
        }

        /// <summary>
        /// producto and articulo are separate navigations; setting productoID affects only
        /// producto's load check.
        /// </summary>
        public string productoID
        {
            get { return _productoID; }
            set
            {
                _productoID = value;
                this.OnPropertyChanged("productoID");
            }
        }

        public Nullable<decimal> cajas
        {
            get { return _cajas; }
            set
            {
                _cajas = value;
                this.OnPropertyChanged("cajas");
            }
        }

        public Nullable<decimal> undsueltas
        {
            get { return _undsueltas; }
            set
            {
                _undsueltas = value;
                this.OnPropertyChanged("undsueltas");
            }
        }

        public Nullable<decimal> vrvalor3
        {
            get { return _vrvalor3; }
            set
            {
                _vrvalor3 = value;
                this.OnPropertyChanged("vrvalor3");
            }
        }

        public Nullable<decimal> vrunitextranjero
        {
            get { return _vrunitextranjero; }
            set
            {
                _vrunitextranjero = value;
                this.OnPropertyChanged("vrunitextranjero");
            }
        }

        public Nullable<decimal> vrtotalextranjero
        {
            get { return _vrtotalextranjero; }
            set
            {
                _vrtotalextranjero = value;
                this.OnPropertyChanged("vrtotalextranjero");
            }
        }

        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                this.OnPropertyChanged("areadatosID");
            }
        }

        /// <summary>
        /// itartrID is a plain nullable value here; no navigation in this class reads it.
        /// </summary>
        public Nullable<int> itartrID
        {
            get { return _itartrID; }
            set
            {
                _itartrID = value;
                this.OnPropertyChanged("itartrID");
            }
        }

        public Nullable<short> costerror
        {
            get { return _costerror; }
            set
            {
                _costerror = value;
                this.OnPropertyChanged("costerror");
            }
        }

        public Nullable<bool> sincfoxc
        {
            get { return _sincfoxc; }
            set
            {
                _sincfoxc = value;
                this.OnPropertyChanged("sincfoxc");
            }
        }

        public Nullable<bool> separado
        {
            get { return _separado; }
            set
            {
                _separado = value;
                this.OnPropertyChanged("separado");
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }

        public Nullable<decimal> vrbono
        {
            get { return _vrbono; }
            set
            {
                _vrbono = value;
                this.OnPropertyChanged("vrbono");
            }
        }

        public Nullable<decimal> vrdtofin
        {
            get { return _vrdtofin; }
            set
            {
                _vrdtofin = value;
                this.OnPropertyChanged("vrdtofin");
            }
        }

        public Nullable<long> inventdimID
        {
            get { return _inventdimID; }
            set
            {
                _inventdimID = value;
                this.OnPropertyChanged("inventdimID");
            }
        }

        public string tipoimpexogena
        {
            get { return _tipoimpexogena; }
            set
            {
                _tipoimpexogena = value;
                this.OnPropertyChanged("tipoimpexogena");
            }
        }

        public Nullable<decimal> cantidadoriginal
        {
            get { return _cantidadoriginal; }
            set
            {
                _cantidadoriginal = value;
                this.OnPropertyChanged("cantidadoriginal");
            }
        }

        public short estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                this.OnPropertyChanged("estado");
            }
        }

        public string estadohistorico
        {
            get { return _estadohistorico; }
            set
            {
                _estadohistorico = value;
                this.OnPropertyChanged("estadohistorico");
            }
        }

        public Nullable<int> limiteidaplicado
        {
            get { return _limiteidaplicado; }
            set
            {
                _limiteidaplicado = value;
                this.OnPropertyChanged("limiteidaplicado");
            }
        }

        /// <summary>
        /// Because this key is a non-nullable long, the articulobase getter never receives null for
        /// it, only 0 when unset.
        /// </summary>
        public long articulobasevarianteID
        {
            get { return _articulobasevarianteID; }
            set
            {
                _articulobasevarianteID = value;
                this.OnPropertyChanged("articulobasevarianteID");
            }
        }

        public short estadoproceso
        {
            get { return _estadoproceso; }
            set
            {
                _estadoproceso = value;
                this.OnPropertyChanged("estadoproceso");
            }
        }

        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;
                this.OnPropertyChanged("datosextra");
            }
        }

        public byte tipoit
        {
            get { return _tipoit; }
            set
            {
                _tipoit = value;
                this.OnPropertyChanged("tipoit");
            }
        }

        public Nullable<System.DateTime> fechaestado
        {
            get { return _fechaestado; }
            set
            {
                _fechaestado = value;
                this.OnPropertyChanged("fechaestado");
            }
        }

        public Nullable<bool> despachodirecto
        {
            get { return _despachodirecto; }
            set
            {
                _despachodirecto = value;
                this.OnPropertyChanged("despachodirecto");
            }
        }

        public Nullable<int> catalogoID
        {
            get { return _catalogoID; }
            set
            {
                _catalogoID = value;
                this.OnPropertyChanged("catalogoID");
            }
        }

        public Nullable<decimal> cantidadrecibe
        {
            get { return _cantidadrecibe; }
            set
            {
                _cantidadrecibe = value;
                this.OnPropertyChanged("cantidadrecibe");
            }
        }

        public Nullable<int> causalestadoID
        {
            get { return _causalestadoID; }
            set
            {
                _causalestadoID = value;
                this.OnPropertyChanged("causalestadoID");
            }
        }

        public Nullable<short> causalcancelacion
        {
            get { return _causalcancelacion; }
            set
            {
                _causalcancelacion = value;
                this.OnPropertyChanged("causalcancelacion");
            }
        }

        public Nullable<int> ordenpadre
        {
            get { return _ordenpadre; }
            set
            {
                _ordenpadre = value;
                this.OnPropertyChanged("ordenpadre");
            }
        }

        public string refprovee
        {
            get { return _refprovee; }
            set
            {
                _refprovee = value;
                this.OnPropertyChanged("refprovee");
            }
        }

        public Nullable<System.DateTime> fechamodificacion
        {
            get { return _fechamodificacion; }
            set
            {
                _fechamodificacion = value;
                this.OnPropertyChanged("fechamodificacion");
            }
        }

        public Nullable<bool> origenreajustecosto
        {
            get { return _origenreajustecosto; }
            set
            {
                _origenreajustecosto = value;
                this.OnPropertyChanged("origenreajustecosto");
            }
        }

        public Nullable<decimal> vrdtoglobal
        {
            get { return _vrdtoglobal; }
            set
            {
                _vrdtoglobal = value;
                this.OnPropertyChanged("vrdtoglobal");
            }
        }

        public Nullable<decimal> vringresoredepunto
        {
            get { return _vringresoredepunto; }
            set
            {
                _vringresoredepunto = value;
                this.OnPropertyChanged("vringresoredepunto");
            }
        }

        public short estadofactuprog
        {
            get { return _estadofactuprog; }
            set
            {
                _estadofactuprog = value;
                this.OnPropertyChanged("estadofactuprog");
            }
        }

        public string tareterentaID
        {
            get { return _tareterentaID; }
            set
            {
                _tareterentaID = value;
                this.OnPropertyChanged("tareterentaID");
            }
        }

        public Nullable<int> tipodevolventa
        {
            get { return _tipodevolventa; }
            set
            {
                _tipodevolventa = value;
                this.OnPropertyChanged("tipodevolventa");
            }
        }

        /// <summary>
        /// grupoimptoID may be null; what ShoudLoadNavigationProperty does with a null key is
        /// decided in the base type.
        /// </summary>
        public Nullable<int> grupoimptoID
        {
            get { return _grupoimptoID; }
            set
            {
                _grupoimptoID = value;
                this.OnPropertyChanged("grupoimptoID");
            }
        }

        public decimal vribuaicui
        {
            get { return _vribuaicui; }
            set
            {
                _vribuaicui = value;
                this.OnPropertyChanged("vribuaicui");
            }
        }

        /// <summary>
        /// Collection navigation pattern: the getter always calls Load, passing the field by ref so
        /// Load can write into it, and the string names the navigation; it matches the property
        /// name and must be kept in step if the property is renamed. The setter skips identical
        /// references and raises no notification.
        /// </summary>
        public virtual ICollection<flujodoc> flujodocs
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._flujodocs, "flujodocs"); }
            set
            {
                if (this._flujodocs != value)
                {
                    this._flujodocs = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as flujodocs; after construction the field holds an empty HashSet rather
        /// than null.
        /// </summary>
        public virtual ICollection<itartimpto> itartimptos
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itartimptos, "itartimptos"); }
            set
            {
                if (this._itartimptos != value)
                {
                    this._itartimptos = value;
                }
            }
        }

        public virtual ICollection<itimptorete> itimptoretes
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itimptoretes, "itimptoretes"); }
            set
            {
                if (this._itimptoretes != value)
                {
                    this._itimptoretes = value;
                }
            }
        }

        /// <summary>
        /// One of two itordcomprarelaitpedido collections; the other ends in _itpedID, and only the
        /// name string passed to Load distinguishes them.
        /// </summary>
        public virtual ICollection<itordcomprarelaitpedido> itordcomprarelaitpedidos_itordcompraID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itordcomprarelaitpedidos_itordcompraID, "itordcomprarelaitpedidos_itordcompraID");
            }
            set
            {
                if (this._itordcomprarelaitpedidos_itordcompraID != value)
                {
                    this._itordcomprarelaitpedidos_itordcompraID = value;
                }
            }
        }

        public virtual ICollection<itordcomprarelaitpedido> itordcomprarelaitpedidos_itpedID
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itordcomprarelaitpedidos_itpedID, "itordcomprarelaitpedidos_itpedID"); }
            set
            {
                if (this._itordcomprarelaitpedidos_itpedID != value)
                {
                    this._itordcomprarelaitpedidos_itpedID = value;
                }
            }
        }

        /// <summary>
        /// First of five itpedreladoccedi collections, each with its own backing field and Load
        /// name; a sixth, single itpedreladoccedi reference follows them.
        /// </summary>
        public virtual ICollection<itpedreladoccedi> itpedreladoccedis_itcompraID
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedis_itcompraID, "itpedreladoccedis_itcompraID"); }
            set
            {
                if (this._itpedreladoccedis_itcompraID != value)
                {
                    this._itpedreladoccedis_itcompraID = value;
                }
            }
        }

        public virtual ICollection<itpedreladoccedi> itpedreladoccedis_itdevolremidespID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedis_itdevolremidespID, "itpedreladoccedis_itdevolremidespID");
            }
            set
            {
                if (this._itpedreladoccedis_itdevolremidespID != value)
                {
                    this._itpedreladoccedis_itdevolremidespID = value;
                }
            }
        }

        public virtual ICollection<itpedreladoccedi> itpedreladoccedis_itordcompraID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedis_itordcompraID, "itpedreladoccedis_itordcompraID");
            }
            set
            {
                if (this._itpedreladoccedis_itordcompraID != value)
                {
                    this._itpedreladoccedis_itordcompraID = value;
                }
            }
        }

        public virtual ICollection<itpedreladoccedi> itpedreladoccedis_itremicompraID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedis_itremicompraID, "itpedreladoccedis_itremicompraID");
            }
            set
            {
                if (this._itpedreladoccedis_itremicompraID != value)
                {
                    this._itpedreladoccedis_itremicompraID = value;
                }
            }
        }

        public virtual ICollection<itpedreladoccedi> itpedreladoccedis_itremidespID
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedis_itremidespID, "itpedreladoccedis_itremidespID"); }
            set
            {
                if (this._itpedreladoccedis_itremidespID != value)
                {
                    this._itpedreladoccedis_itremidespID = value;
                }
            }
        }

        /// <summary>
        /// First of three itpedrelafactuprog collections, told apart by the _itfacturaID, _itpedID
        /// and _itprefacturaID suffixes.
        /// </summary>
        public virtual ICollection<itpedrelafactuprog> itpedrelafactuprogs_itfacturaID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedrelafactuprogs_itfacturaID, "itpedrelafactuprogs_itfacturaID");
            }
            set
            {
                if (this._itpedrelafactuprogs_itfacturaID != value)
                {
                    this._itpedrelafactuprogs_itfacturaID = value;
                }
            }
        }

        public virtual ICollection<itpedrelafactuprog> itpedrelafactuprogs_itpedID
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedrelafactuprogs_itpedID, "itpedrelafactuprogs_itpedID"); }
            set
            {
                if (this._itpedrelafactuprogs_itpedID != value)
                {
                    this._itpedrelafactuprogs_itpedID = value;
                }
            }
        }

        public virtual ICollection<itpedrelafactuprog> itpedrelafactuprogs_itprefacturaID
        {
            get
            {
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedrelafactuprogs_itprefacturaID, "itpedrelafactuprogs_itprefacturaID");
            }
            set
            {
                if (this._itpedrelafactuprogs_itprefacturaID != value)
                {
                    this._itpedrelafactuprogs_itprefacturaID = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other single-entity navigations, this getter has no
        /// ShoudLoadNavigationProperty check and always hands the field to Load.
        /// </summary>
        public virtual itpedreladoccedi itpedreladoccedi
        {
            get { return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._itpedreladoccedi, "itpedreladoccedi"); }
            set
            {
                if (!ReferenceEquals(this._itpedreladoccedi, value))
                {
                    this._itpedreladoccedi = value;
                }
            }
        }

        /// <summary>
        /// Single-entity pattern: the cached entity's key, null when nothing is cached because of
        /// ?., goes with this row's key to ShoudLoadNavigationProperty; on false the cached object,
        /// possibly null, is returned as is, otherwise Load is called with the loader and the field
        /// by ref.
        /// </summary>
        public virtual areadatos areadatos
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._areadatos?.id, this.areadatosID))
                {
                    return this._areadatos;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._areadatos, "areadatos");
            }
            set
            {
                if (!ReferenceEquals(this._areadatos, value))
                {
                    this._areadatos = value;
                }
            }
        }

        /// <summary>
        /// Checked against catalogoID rather than a property named after artcatalogo.
        /// </summary>
        public virtual artcatalogo artcatalogo
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._artcatalogo?.id, this.catalogoID))
                {
                    return this._artcatalogo;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._artcatalogo, "artcatalogo");
            }
            set
            {
                if (!ReferenceEquals(this._artcatalogo, value))
                {
                    this._artcatalogo = value;
                }
            }
        }

        /// <summary>
        /// Compares the cached articulo's codigo with articuloID before deciding whether to load.
        /// </summary>
        public virtual articulo articulo
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._articulo?.codigo, this.articuloID))
                {
                    return this._articulo;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._articulo, "articulo");
            }
            set
            {
                if (!ReferenceEquals(this._articulo, value))
                {
                    this._articulo = value;
                }
            }
        }

        /// <summary>
        /// Uses the same articulo type as the navigation above, but is keyed by productoID and
        /// cached in its own field.
        /// </summary>
        public virtual articulo producto
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._producto?.codigo, this.productoID))
                {
                    return this._producto;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._producto, "producto");
            }
            set
            {
                if (!ReferenceEquals(this._producto, value))
                {
                    this._producto = value;
                }
            }
        }

        /// <summary>
        /// The key passed here is articulobasevarianteID, compared with the cached articulobase's
        /// id.
        /// </summary>
        public virtual articulobase articulobase
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._articulobase?.id, this.articulobasevarianteID))
                {
                    return this._articulobase;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._articulobase, "articulobase");
            }
            set
            {
                if (!ReferenceEquals(this._articulobase, value))
                {
                    this._articulobase = value;
                }
            }
        }

        /// <summary>
        /// Keyed by bodegaID against the cached bodega's codigo.
        /// </summary>
        public virtual bodega bodega
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._bodega?.codigo, this.bodegaID))
                {
                    return this._bodega;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._bodega, "bodega");
            }
            set
            {
                if (!ReferenceEquals(this._bodega, value))
                {
                    this._bodega = value;
                }
            }
        }

        /// <summary>
        /// Keyed by ccostoID against the cached ccosto's codigo.
        /// </summary>
        public virtual ccosto ccosto
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._ccosto?.codigo, this.ccostoID))
                {
                    return this._ccosto;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._ccosto, "ccosto");
            }
            set
            {
                if (!ReferenceEquals(this._ccosto, value))
                {
                    this._ccosto = value;
                }
            }
        }

        /// <summary>
        /// Keyed by ctasalidaID against the cached cuenta's codigo.
        /// </summary>
        public virtual cuenta cuenta
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._cuenta?.codigo, this.ctasalidaID))
                {
                    return this._cuenta;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._cuenta, "cuenta");
            }
            set
            {
                if (!ReferenceEquals(this._cuenta, value))
                {
                    this._cuenta = value;
                }
            }
        }

        /// <summary>
        /// Keyed by causalestadoID against the cached devolcausal's id.
        /// </summary>
        public virtual devolcausal devolcausal
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._devolcausal?.id, this.causalestadoID))
                {
                    return this._devolcausal;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._devolcausal, "devolcausal");
            }
            set
            {
                if (!ReferenceEquals(this._devolcausal, value))
                {
                    this._devolcausal = value;
                }
            }
        }

        /// <summary>
        /// Read by vrunitsinconiva, vrtotalBruto and VrPrecioUnitMasImptos, so each of those reads
        /// runs this check and may call Load.
        /// </summary>
        public virtual documento documento
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._documento?.id, this.documentID))
                {
                    return this._documento;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._documento, "documento");
            }
            set
            {
                if (!ReferenceEquals(this._documento, value))
                {
                    this._documento = value;
                }
            }
        }

        /// <summary>
        /// Keyed by empresaID against the cached empresa's id.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                {
                    return this._empresa;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._empresa, "empresa");
            }
            set
            {
                if (!ReferenceEquals(this._empresa, value))
                {
                    this._empresa = value;
                }
            }
        }

        /// <summary>
        /// Keyed by grupoimptoID against the cached entity's Id property.
        /// </summary>
        public virtual grupoimpto grupoimpto
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._grupoimpto?.Id, this.grupoimptoID))
                {
                    return this._grupoimpto;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._grupoimpto, "grupoimpto");
            }
            set
            {
                if (!ReferenceEquals(this._grupoimpto, value))
                {
                    this._grupoimpto = value;
                }
            }
        }

        /// <summary>
        /// Keyed by listprecioID against the cached listprecio's codigo.
        /// </summary>
        public virtual listprecio listprecio
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._listprecio?.codigo, this.listprecioID))
                {
                    return this._listprecio;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._listprecio, "listprecio");
            }
            set
            {
                if (!ReferenceEquals(this._listprecio, value))
                {
                    this._listprecio = value;
                }
            }
        }

        /// <summary>
        /// Keyed by tareterentaID against the cached tarete's codigo.
        /// </summary>
        public virtual tarete tarete
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._tarete?.codigo, this.tareterentaID))
                {
                    return this._tarete;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._tarete, "tarete");
            }
            set
            {
                if (!ReferenceEquals(this._tarete, value))
                {
                    this._tarete = value;
                }
            }
        }

        /// <summary>
        /// Keyed by tarivaID against the cached tariva's codigo.
        /// </summary>
        public virtual tariva tariva
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._tariva?.codigo, this.tarivaID))
                {
                    return this._tariva;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._tariva, "tariva");
            }
            set
            {
                if (!ReferenceEquals(this._tariva, value))
                {
                    this._tariva = value;
                }
            }
        }

        /// <summary>
        /// Keyed by terceroID1 against the cached tercero's id.
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                if (!ShoudLoadNavigationProperty(this._tercero?.id, this.terceroID1))
                {
                    return this._tercero;
                }
                return PocoLoadingExtensions.Load(this.LazyLoader, this, ref this._tercero, "tercero");
            }
            set
            {
                if (!ReferenceEquals(this._tercero, value))
                {
                    this._tercero = value;
                }
            }
        }

        /// <summary>
        /// Sets up every collection before the defaults. The collection setters find null fields
        /// and so assign each HashSet; the defaults go through notifying setters, so
        /// OnPropertyChanged fires during construction.
        /// </summary>
        public itart()
        {
            this.flujodocs = new HashSet<flujodoc>();
            this.itartimptos = new HashSet<itartimpto>();
            this.itimptoretes = new HashSet<itimptorete>();
            this.itordcomprarelaitpedidos_itordcompraID = new HashSet<itordcomprarelaitpedido>();
            this.itordcomprarelaitpedidos_itpedID = new HashSet<itordcomprarelaitpedido>();
            this.itpedreladoccedis_itcompraID = new HashSet<itpedreladoccedi>();
            this.itpedreladoccedis_itdevolremidespID = new HashSet<itpedreladoccedi>();
            this.itpedreladoccedis_itordcompraID = new HashSet<itpedreladoccedi>();
            this.itpedreladoccedis_itremicompraID = new HashSet<itpedreladoccedi>();
            this.itpedreladoccedis_itremidespID = new HashSet<itpedreladoccedi>();
            this.itpedrelafactuprogs_itfacturaID = new HashSet<itpedrelafactuprog>();
            this.itpedrelafactuprogs_itpedID = new HashSet<itpedrelafactuprog>();
            this.itpedrelafactuprogs_itprefacturaID = new HashSet<itpedrelafactuprog>();
            // Runs last so its defaults are in place before the delegate constructor, if used,
            // stores LazyLoader.
            this.InitializePartial();
        }

        /// <summary>
        /// Only these three properties get non-CLR defaults; the other decimals stay 0, strings and
        /// versionfila null, and nullable values null.
        /// </summary>
        private void InitializePartial()
        {
            this.factorpres = 1;
            this.otroscostos = false;
            this.cantidad = 0;
        }

        #region Points Custom Properties
        /// <summary>
        /// Plain auto-property: no backing field above, no notification, and nothing in this class
        /// reads or writes it.
        /// </summary>
        public int originalID { get; set; }
        /// <summary>
        /// Sum of line value and both charge amounts; e.g. vrtotal 100, vriva 19, vrico 5 gives
        /// 124. No rounding is applied.
        /// </summary>
        public decimal vrtotalconiva
        {
            get
            {
                return this.vrtotal + this.vriva + this.vrico;
            }
        }

        /// <summary>
        /// Converts vrunit by piva in the direction set by the document type's preconiva flag,
        /// rounded to 2 places with Math.Round's default banker's rounding, so 2.345 becomes 2.34.
        /// </summary>
        public decimal vrunitsinconiva
        {
            get
            {
                // A missing documento or tipodoc yields 0, which looks the same as a genuine zero
                // price to callers.
                if (this.documento?.tipodoc == null)
                {
                    return 0;
                }

                // preconiva false multiplies: vrunit 100 with piva 19 gives 100 × 1.19 = 119.00.
                if (!this.documento.tipodoc.preconiva)
                {
                    return Math.Round(this.vrunit * (1 + (this.piva / 100)), 2);
                }
                else
                {
                    // preconiva true divides: vrunit 100 with piva 19 gives 100 / 1.19 = 84.0336…,
                    // rounded to 84.03.
                    return Math.Round(this.vrunit / (1 + (this.piva / 100)), 2);
                }
            }
        }

        /// <summary>
        /// Gross line amount: cantidadpres times vrprecio rounded to 2 places, less vriva plus
        /// vrico only when preconiva is true; 0 if documento or tipodoc is missing.
        /// </summary>
        public decimal vrtotalBruto
        {
            get
            {
                if (this.documento?.tipodoc == null)
                {
                    return 0;
                }

                // E.g. cantidadpres 3, vrprecio 119 gives 357; with preconiva true, vriva 57 and
                // vrico 0 it drops to 300, and with preconiva false it stays 357.
                return Math.Round(this.cantidadpres * this.vrprecio, 2) -
                (this.documento.tipodoc.preconiva ? (this.vriva + this.vrico) : 0);
            }
        }

        /// <summary>
        /// VrNetoUnitario, VrUnitBruto and VrNetoTotal just return vrunit, vrprecio and vrtotal,
        /// and raise no notification of their own.
        /// </summary>
        public decimal VrNetoUnitario { get { return this.vrunit; } }

        public decimal VrUnitBruto
        {
            get { return this.vrprecio; }
        }

        public decimal VrNetoTotal { get { return this.vrtotal; } }

        /// <summary>
        /// Null document or tipodoc gives 0. When preconiva is false, the result is vrunitsinconiva
        /// plus vricouni; when true, it is vrunit plus vricouni. E.g. vrunit 100, piva 19, vricouni
        /// 2 gives 121 or 102. The documento getter runs again on each access, including inside
        /// vrunitsinconiva.
        /// </summary>
        public decimal VrPrecioUnitMasImptos
        {
            get
            {
                return this.documento?.tipodoc == null ? 0 : this.documento.tipodoc.preconiva == false ? (this.vrunitsinconiva) + this.vricouni : this.vrunit + this.vricouni;
            }
        }


        /// <summary>
        /// Same value as vrtotalconiva, under a second name.
        /// </summary>
        public decimal VrPrecioTotalMasImptos
        {
            get
            { return this.vrtotalconiva; }
        }

        /// <summary>
        /// Auto-property held independently of vrcostototal: it is not computed here, returns
        /// whatever was last assigned, and raises no notification.
        /// </summary>
        public decimal vrcostototalconiva { get; set; }

        /// <summary>
        /// Public field that is the only way to give SaldoBod a value, since that property has no
        /// setter; writing it raises no notification.
        /// </summary>
        public decimal _SaldoBod;
        public decimal SaldoBod
        {
            get
            {
                return _SaldoBod;
            }
        }

        /// <summary>
        /// Likewise the only write path for SaldoG, with no notification on change.
        /// </summary>
        public decimal _saldoG;
        public decimal SaldoG
        {
            get
            {
                return _saldoG;
            }
        }
        
        /// <summary>
        /// Operator precedence groups this as (PermiteCantidadCero &amp; (cantidadpres == 0)) ? 1 :
        /// cantidadpres, so quantity is replaced by 1 only when both hold. E.g. flag true,
        /// cantidadpres 0, vrunit 12.345 gives 12.34 under decimal.Round's banker's rounding; flag
        /// false gives 0; cantidadpres 2.5 and vrunit 10.003 give 25.0075, rounded to 25.01.
        /// </summary>
        public decimal CalcularVrCostoTotal(bool PermiteCantidadCero = false) { return decimal.Round((PermiteCantidadCero & this.cantidadpres == 0 ? 1 : this.cantidadpres) * this.vrunit, 2); }
    #endregion
    }
}
