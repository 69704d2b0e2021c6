/*
 * Models a third party as a change-notifying entity: scalar columns live in private backing fields
 * whose setters store the value and call the inherited OnPropertyChanged with the property's name,
 * while related entities are reached through navigation properties that read via LazyLoader.Load
 * with a ref to their backing field. That backing field is the cache shared by getter, setter and
 * loader. References tied to a key property first ask ShoudLoadNavigationProperty, given the
 * cached object's key and the current key value, and return the cached object untouched when it
 * answers false. ToString and TerActivo are derived views over repvend, nombrecompleto and
 * inactivo.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;


namespace ERP.Entities
{
    /// <summary>
    /// Derives from BindableBase, from which OnPropertyChanged is inherited; that call is the only
    /// change-notification mechanism used in this class, and it is made from scalar setters, never
    /// from the navigation setters.
    /// </summary>
    public class tercero : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// Chains to the loader constructor with null, so an instance built this way gets the same
        /// empty collections but a null LazyLoader; every navigation getter then hands that null
        /// delegate to Load, and what happens next depends on how that extension treats a null
        /// delegate.
        /// </summary>
        public tercero() : this(null)
        {
        }

        /// <summary>
        /// Receives the delegate later passed to every Load call. The body assigns the collections
        /// through their public setters, which only write backing fields, so construction neither
        /// invokes the loader nor raises any change notification.
        /// </summary>
        public tercero(Action<object, string> lazyLoader)
        {
            // Collections begin as empty HashSets instead of null, so the backing fields are
            // non-null before any load happens and a new, unsaved third party can gather related
            // objects straight away. A HashSet ignores an Add of an element it already holds, as
            // judged by the element type's equality.
            this.amordif_terceroID = new HashSet<amordif>();
            this.amordif_terceroID2 = new HashSet<amordif>();
            this.arthistocompras = new HashSet<arthistocompra>();
            this.artsfavoritovend = new HashSet<artsfavoritovend>();
            this.artspromos = new HashSet<artspromo>();
            this.atfactivos = new HashSet<atfactivo>();
            this.bodegas = new HashSet<bodega>();
            this.cajamenores = new HashSet<cajamenor>();
            // Four separate cheque sets follow; one cheque object can sit in more than one of
            // them, and adding it to one set does not place it in the others.
            this.cheques_avalistaID = new HashSet<cheque>();
            this.cheques_bancoID = new HashSet<cheque>();
            this.cheques_beneficiarioID = new HashSet<cheque>();
            this.cheques_titularID = new HashSet<cheque>();
            // Pairs of sets with the same element type, such as these clientemarcavend ones, are
            // told apart only by their suffix; code that needs every related row of that type has
            // to read each set of the pair.
            this.clientemarcavend_clienteID = new HashSet<clientemarcavend>();
            this.clientemarcavend_vendedorID = new HashSet<clientemarcavend>();
            this.cntactivireles = new HashSet<cntactivirel>();
            this.codeudores_codeudorID = new HashSet<codeudor>();
            this.codeudores_deudorID = new HashSet<codeudor>();
            this.conceptonominas = new HashSet<conceptonomina>();
            this.condicionpromos_clienteID = new HashSet<condicionpromo>();
            this.condicionpromos_vendedorID = new HashSet<condicionpromo>();
            this.contactos = new HashSet<contacto>();
            this.contratos_bancoID = new HashSet<contrato>();
            this.contratos_terceroID = new HashSet<contrato>();
            this.contratocops = new HashSet<contratocop>();
            this.crmactivireles = new HashSet<crmactivirel>();
            this.deprecias = new HashSet<deprecia>();
            this.distriseparas = new HashSet<distrisepara>();
            // Seven documento sets and, just below, six documento_aux sets are kept distinct by
            // suffix; the two families have different element types, so an object of one family
            // can never be added to a set of the other.
            this.documentos_cobradorID = new HashSet<documento>();
            this.documentos_codeudorID = new HashSet<documento>();
            this.documentos_repvendID = new HashSet<documento>();
            this.documentos_tercero2ID = new HashSet<documento>();
            this.documentos_terceroID1 = new HashSet<documento>();
            this.documentos_transportaID = new HashSet<documento>();
            this.documentos_vendedorID = new HashSet<documento>();
            this.documento_aux_cobradorID = new HashSet<documento_aux>();
            this.documento_aux_codeudorID = new HashSet<documento_aux>();
            this.documento_aux_repvendID = new HashSet<documento_aux>();
            this.documento_aux_terceroID1 = new HashSet<documento_aux>();
            this.documento_aux_transportaID = new HashSet<documento_aux>();
            this.documento_aux_vendedorID = new HashSet<documento_aux>();
            this.empresas = new HashSet<empresa>();
            this.favrecurrconfigprogramaciones = new HashSet<favrecurrconfigprogramacion>();
            this.fideprogramas = new HashSet<fideprograma>();
            this.flujocheques = new HashSet<flujocheque>();
            this.fondoempleados_fondoID = new HashSet<fondoempleado>();
            this.fondoempleados_terceroID = new HashSet<fondoempleado>();
            this.formdiandets = new HashSet<formdiandet>();
            this.fpagos = new HashSet<fpago>();
            this.gruporestricvend = new HashSet<gruporestricvend>();
            this.gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
            this.gspedidoservicios = new HashSet<gspedidoservicio>();
            this.incidencias = new HashSet<incidencia>();
            this.inforiesgodets = new HashSet<inforiesgodet>();
            this.itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            this.itcajamenores = new HashSet<itcajamenor>();
            this.itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itfpagos_bancotransacbancariaID = new HashSet<itfpago>();
            this.itfpagos = new HashSet<itfpago>();
            this.itfpago_aux_bancotransacbancariaID = new HashSet<itfpago_aux>();
            this.itfpago_aux_terceroID = new HashSet<itfpago_aux>();
            this.itnomis = new HashSet<itnomi>();
            this.ittranes = new HashSet<ittran>();
            this.liccuentausuarios = new HashSet<liccuentausuario>();
            this.licencias = new HashSet<licencia>();
            this.limitepromos = new HashSet<limitepromo>();
            this.metaitems = new HashSet<metaitem>();
            this.nominas = new HashSet<nomina>();
            this.novepuntos = new HashSet<novepuntos>();
            this.objrecresultados = new HashSet<objrecresultado>();
            this.objvenresultados = new HashSet<objvenresultado>();
            this.oportunidades = new HashSet<oportunidad>();
            this.pdas = new HashSet<pda>();
            this.pediprov = new HashSet<pediprov>();
            this.planientregas_auxalmacenID = new HashSet<planientrega>();
            this.planientregas_transportaID = new HashSet<planientrega>();
            // Three prestamo sets; each is filled independently, so the same loan object may
            // appear in more than one of them at once.
            this.prestamos_codeudorID1 = new HashSet<prestamo>();
            this.prestamos_codeudorID2 = new HashSet<prestamo>();
            this.prestamos_terceroID = new HashSet<prestamo>();
            this.provarts = new HashSet<provart>();
            this.reglas_clienteID = new HashSet<regla>();
            this.reglas_proveedorID = new HashSet<regla>();
            this.reglas_tertransferID = new HashSet<regla>();
            this.reglas_vendedorID = new HashSet<regla>();
            this.reglaarts = new HashSet<reglaart>();
            this.resulcomis = new HashSet<resulcomi>();
            this.retededucmensuales = new HashSet<retededucmensual>();
            this.retepoliticaaplicas = new HashSet<retepoliticaaplica>();
            this.reteresultados = new HashSet<reteresultado>();
            this.rutaentregas = new HashSet<rutaentrega>();
            this.rutavenes = new HashSet<rutaven>();
            this.rutavendets = new HashSet<rutavendet>();
            this.saldos = new HashSet<saldos>();
            this.seguimientorutas_terceroID = new HashSet<seguimientoruta>();
            this.seguimientorutas_vendedorID = new HashSet<seguimientoruta>();
            this.supervisiones_supervidorID = new HashSet<supervision>();
            this.supervisiones_trabajadorID = new HashSet<supervision>();
            this.tarjetapuntoclientes = new HashSet<tarjetapuntocliente>();
            // These four sets hold tercero objects, so the object graph can loop back to this same
            // type; recursive walks over them, or over the single tercero references such as
            // terceropadre and repvend, need their own visited check to terminate.
            this.terceros_bancofID = new HashSet<tercero>();
            this.tercerohijos = new HashSet<tercero>();
            this.terceros_repvendID = new HashSet<tercero>();
            this.terceros_supervisorID = new HashSet<tercero>();
            this.tercob = new HashSet<tercob>();
            this.tergrupos = new HashSet<tergrupo>();
            this.tervend_cliente = new HashSet<tervend>();
            this.tervend_vendedor = new HashSet<tervend>();
            this.tipodocs_clienteventaID = new HashSet<tipodoc>();
            this.tipodocs_terceroID = new HashSet<tipodoc>();
            this.tipodocs_vendedorID = new HashSet<tipodoc>();
            this.unidadorganizativas = new HashSet<unidadorganizativa>();
            this.Useraccounts = new HashSet<UserAccount>();
            this.usuarios = new HashSet<usuario>();
            this.vehiculos = new HashSet<vehiculo>();
            // Assigned last; no collection setter above reads LazyLoader, so moving this line
            // would not change construction. It is never reassigned afterwards, because the
            // property's setter is private and only this constructor writes it.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Builds the display text from id and nombrecompleto and, when a representative is
        /// attached, appends that representative's nombrecompleto in parentheses. For id "901",
        /// nombrecompleto "Client A" and a repvend named "Rep B", the result is "901 - Client A
        /// (Rep B)"; with no repvend it is "901 - Client A".
        /// </summary>
        public override string ToString()
        {
            // Starts empty so the suffix simply vanishes from the final interpolation when there
            // is no representative.
            string reppedido = "";
            // Reads repvend through its getter rather than the backing field, so calling ToString
            // can run the key check and the loader for that reference; a ToString in a log line or
            // a debugger view may therefore trigger a load.
            if (repvend != null)
            {
                // The leading space keeps the parentheses apart from the name; a representative
                // whose nombrecompleto is null yields " ()", since string interpolation renders
                // null as empty text.
                reppedido = $" ({repvend.nombrecompleto})";
            }
            // A null id or nombrecompleto also renders as empty text, so a blank instance prints "
            // - " rather than throwing.
            return $"{id} - {nombrecompleto}{reppedido}";
        }


        /// <summary>
        /// Holds the delegate given to the constructor; every navigation getter passes it, together
        /// with this instance and a ref to its own backing field, to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// Backing fields for the scalar columns; each has a same-named public property below that
        /// writes it and then notifies. Value-type fields start at their defaults, so a new
        /// instance has empresaID 0, idx 0, factorprecio 0, every flag in this block false and
        /// fechacreacion at DateTime.MinValue.
        /// </summary>
        private string _id;
        private string _idpadre;
        private string _claseid;
        private string _claseter;
        /// <summary>
        /// Stored in the negative sense; TerActivo exposes the positive form by inverting this
        /// value on every read.
        /// </summary>
        private bool _inactivo;
        private string _digver;
        private bool _perjuridic;
        private string _nombrec;
        private string _nombrecompleto;
        private string _nombre;
        private string _nombre2;
        private string _apellido1;
        private string _apellido2;
        private string _direccion;
        private string _direccion2;
        private string _barrioID;
        private string _ciudadID;
        private string _telefono;
        private string _telefono2;
        private string _movil;
        private string _email;
        private string _codigo;
        private string _encargado;
        private string _observa;
        /// <summary>
        /// The es* flags are independent booleans; nothing in this class stops a third party from
        /// being client, supplier and employee at once, or from having none of them set.
        /// </summary>
        private bool _escliente;
        private bool _esproveedor;
        private bool _esvendedor;
        private bool _esasociado;
        private bool _esempleado;
        private bool _esbanco;
        private bool _espcliente;
        private bool _escobrador;
        private bool _escomision;
        private bool _essalud;
        private bool _espension;
        private bool _esriesgo;
        private bool _escaja;
        private bool _escesantia;
        private bool _esasegura;
        private bool _espatronal;
        private bool _esuniofi;
        private bool _estranspor;
        private bool _exasociado;
        private bool _esbenefi;
        private bool _esingotter;
        private bool _essucursal;
        private bool _retefte;
        private bool _autorete;
        private bool _retetodo;
        private string _regimen;
        private bool _grancontr;
        private bool _noiva;
        private string _taricaID;
        private bool _entidadestatal;
        private string _codcgn;
        /// <summary>
        /// _nacio, _fcreo, _fupdate and _fechar are nullable, so an unset date stays distinct from
        /// DateTime.MinValue; _fechacreacion further down is not nullable and has no such state.
        /// </summary>
        private DateTime? _nacio;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        /// <summary>
        /// Held as a plain array reference; the property returns this same array, so changing its
        /// bytes in place neither goes through the setter nor raises a notification.
        /// </summary>
        private byte[] _versionfila;
        private DateTime? _fechar;
        private string _sexo;
        private string _sitioweb;
        private bool _esempresa;
        private string _codtarjeta;
        private string _condipagoID;
        private bool _esparafiscal;
        private string _supervisorID;
        private bool _nodatacred;
        private string _repvendID;
        private bool _esrepvend;
        private bool _eschequeador;
        private bool _esseparador;
        private bool _esvehiculo;
        private bool _eschequeadorund;
        private bool _esseparadorund;
        private bool _essupervisor;
        private bool _esauxsurtidor;
        private bool _esauxmovmto;
        private bool _esauxrecibo;
        /// <summary>
        /// A decimal, so a new instance starts at exactly 0 until a value is assigned.
        /// </summary>
        private decimal _factorprecio;
        private string _geocoordenadas;
        private string _mentrega;
        private string _actieconID;
        private bool _escontacto;
        private string _int_torr_bloq;
        private string _casa_apart;
        private string _edificio_conjunto;
        private string _comollegar;
        private string _comollegar2;
        private string _actiecon;
        private string _bancofID;
        private string _tipoctabanco;
        private string _ctabancaria;
        /// <summary>
        /// Not nullable, unlike the string keys around it, so there is no empty key state; a fresh
        /// instance reports 0, and the empresa getter hands that 0 to ShoudLoadNavigationProperty.
        /// </summary>
        private int _empresaID;
        /// <summary>
        /// Kept as a long beside the string _id; nothing in this class derives either value from
        /// the other.
        /// </summary>
        private long _idx;
        /// <summary>
        /// Nullable long, in contrast to the string keys, so the tercerobase getter passes either a
        /// number or null as the key value.
        /// </summary>
        private long? _tercerobaseID;
        private string _postcode;
        private string _datosextra;
        private bool _esvendedorexterno;
        private bool _esarrendatario;
        private bool _esaccionista;
        private bool _usafacturaelectronica;
        /// <summary>
        /// Stored as a short; the class applies no range check, so any short value is accepted by
        /// the setter.
        /// </summary>
        private short _tiponotificacionfacturaelectronica;
        private bool _esproveedortecnologico;
        private bool _regimensimpletributacion;
        /// <summary>
        /// Creation timestamp without a null state: it is DateTime.MinValue from construction until
        /// a value is assigned.
        /// </summary>
        private DateTime _fechacreacion;
        private bool _sumaricobaseretfte;
        private string _proveecondipagoID;
        private string _retefteventaID;
        private string _reteftecompraID;

        /// <summary>
        /// Single-object navigation caches; each stays null until a setter assigns it or Load fills
        /// it through the ref passed from its getter.
        /// </summary>
        private cliente _cliente;
        private empleado _empleado;
        private fototercero _fototercero;
        private actiecon _actiecon_actieconID;
        private barrio _barrio;
        private ciudad _ciudad;
        private condipago _condipago_condipagoID;
        private condipago _proveecondipago;
        private empresa _empresa;
        private tarete _reteftecompra;
        private tarete _retefteventa;
        private tarica _tarica;
        private tercero _bancof;
        private tercero _repvend;
        private tercero _tercero_supervisorID;
        private tercero _terceropadre;
        private tercerobase _tercerobase;
        /// <summary>
        /// Backing fields for the to-many navigations; the constructor replaces each null with an
        /// empty HashSet, and each getter passes its own field by ref to Load, which is therefore
        /// able to reassign it.
        /// </summary>
        private ICollection<amordif> _amordif_terceroID;
        private ICollection<amordif> _amordif_terceroID2;
        private ICollection<arthistocompra> _arthistocompras;
        private ICollection<artsfavoritovend> _artsfavoritovend;
        private ICollection<artspromo> _artspromos;
        private ICollection<atfactivo> _atfactivos;
        private ICollection<bodega> _bodegas;
        private ICollection<cajamenor> _cajamenores;
        private ICollection<cheque> _cheques_avalistaID;
        private ICollection<cheque> _cheques_bancoID;
        private ICollection<cheque> _cheques_beneficiarioID;
        private ICollection<cheque> _cheques_titularID;
        private ICollection<clientemarcavend> _clientemarcavend_clienteID;
        private ICollection<clientemarcavend> _clientemarcavend_vendedorID;
        private ICollection<cntactivirel> _cntactivireles;
        private ICollection<codeudor> _codeudores_codeudorID;
        private ICollection<codeudor> _codeudores_deudorID;
        private ICollection<conceptonomina> _conceptonominas;
        private ICollection<condicionpromo> _condicionpromos_clienteID;
        private ICollection<condicionpromo> _condicionpromos_vendedorID;
        private ICollection<contacto> _contactos;
        private ICollection<contrato> _contratos_bancoID;
        private ICollection<contrato> _contratos_terceroID;
        private ICollection<contratocop> _contratocops;
        private ICollection<crmactivirel> _crmactivireles;
        private ICollection<deprecia> _deprecias;
        private ICollection<distrisepara> _distriseparas;
        private ICollection<documento_aux> _documento_aux_cobradorID;
        private ICollection<documento_aux> _documento_aux_codeudorID;
        private ICollection<documento_aux> _documento_aux_repvendID;
        private ICollection<documento_aux> _documento_aux_terceroID1;
        private ICollection<documento_aux> _documento_aux_transportaID;
        private ICollection<documento_aux> _documento_aux_vendedorID;
        private ICollection<documento> _documentos_cobradorID;
        private ICollection<documento> _documentos_codeudorID;
        private ICollection<documento> _documentos_repvendID;
        private ICollection<documento> _documentos_tercero2ID;
        private ICollection<documento> _documentos_terceroID1;
        private ICollection<documento> _documentos_transportaID;
        private ICollection<documento> _documentos_vendedorID;
        private ICollection<empresa> _empresas;
        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones;
        private ICollection<fideprograma> _fideprogramas;
        private ICollection<flujocheque> _flujocheques;
        private ICollection<fondoempleado> _fondoempleados_fondoID;
        private ICollection<fondoempleado> _fondoempleados_terceroID;
        private ICollection<formdiandet> _formdiandets;
        private ICollection<fpago> _fpagos;
        private ICollection<gruporestricvend> _gruporestricvend;
        private ICollection<gsitpedidoservicio> _gsitpedidoservicios;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private ICollection<gspedidoservicio> _gspedidoservicios;
        private ICollection<incidencia> _incidencias;
        private ICollection<inforiesgodet> _inforiesgodets;
        private ICollection<itart_aux> _itart_aux;
        private ICollection<itart> _itarts;
        private ICollection<itcajamenor> _itcajamenores;
        private ICollection<itcontab_aux> _itcontab_aux;
        private ICollection<itcontab> _itcontabs;
        private ICollection<itfpago_aux> _itfpago_aux_bancotransacbancariaID;
        private ICollection<itfpago_aux> _itfpago_aux_terceroID;
        private ICollection<itfpago> _itfpagos;
        private ICollection<itfpago> _itfpagos_bancotransacbancariaID;
        private ICollection<itnomi> _itnomis;
        private ICollection<ittran> _ittranes;
        private ICollection<liccuentausuario> _liccuentausuarios;
        private ICollection<licencia> _licencias;
        private ICollection<limitepromo> _limitepromos;
        private ICollection<metaitem> _metaitems;
        private ICollection<nomina> _nominas;
        private ICollection<novepuntos> _novepuntos;
        private ICollection<objrecresultado> _objrecresultados;
        private ICollection<objvenresultado> _objvenresultados;
        private ICollection<oportunidad> _oportunidades;
        private ICollection<pda> _pdas;
        private ICollection<pediprov> _pediprov;
        private ICollection<planientrega> _planientregas_auxalmacenID;
        private ICollection<planientrega> _planientregas_transportaID;
        private ICollection<prestamo> _prestamos_codeudorID1;
        private ICollection<prestamo> _prestamos_codeudorID2;
        private ICollection<prestamo> _prestamos_terceroID;
        private ICollection<provart> _provarts;
        private ICollection<regla> _reglas_clienteID;
        private ICollection<regla> _reglas_proveedorID;
        private ICollection<regla> _reglas_tertransferID;
        private ICollection<regla> _reglas_vendedorID;
        private ICollection<reglaart> _reglaarts;
        private ICollection<resulcomi> _resulcomis;
        private ICollection<retededucmensual> _retededucmensuales;
        private ICollection<retepoliticaaplica> _retepoliticaaplicas;
        private ICollection<reteresultado> _reteresultados;
        private ICollection<rutaentrega> _rutaentregas;
        private ICollection<rutaven> _rutavenes;
        private ICollection<rutavendet> _rutavendets;
        private ICollection<saldos> _saldos;
        private ICollection<seguimientoruta> _seguimientorutas_terceroID;
        private ICollection<seguimientoruta> _seguimientorutas_vendedorID;
        private ICollection<supervision> _supervisiones_supervidorID;
        private ICollection<supervision> _supervisiones_trabajadorID;
        private ICollection<tarjetapuntocliente> _tarjetapuntoclientes;
        private ICollection<tercero> _tercerohijos;
        private ICollection<tercero> _terceros_bancofID;
        private ICollection<tercero> _terceros_repvendID;
        private ICollection<tercero> _terceros_supervisorID;
        private ICollection<tercob> _tercob;
        private ICollection<tergrupo> _tergrupos;
        private ICollection<tervend> _tervend_cliente;
        private ICollection<tervend> _tervend_vendedor;
        private ICollection<tipodoc> _tipodocs_clienteventaID;
        private ICollection<tipodoc> _tipodocs_terceroID;
        private ICollection<tipodoc> _tipodocs_vendedorID;
        private ICollection<unidadorganizativa> _unidadorganizativas;
        private ICollection<UserAccount> _Useraccounts;
        private ICollection<usuario> _usuarios;
        private ICollection<vehiculo> _vehiculos;


        /// <summary>
        /// Setter pattern used for every scalar column: store the value, then call
        /// OnPropertyChanged with the property name as a string literal. There is no equality
        /// check, so assigning the current value still notifies, and renaming a property means
        /// editing its literal too, since nameof is not used.
        /// </summary>
        public string id { get => _id; set { _id = value; OnPropertyChanged("id"); } }
        /// <summary>
        /// idpadre is the key the terceropadre getter passes, with the cached parent's id, to
        /// ShoudLoadNavigationProperty.
        /// </summary>
        public string idpadre { get => _idpadre; set { _idpadre = value; OnPropertyChanged("idpadre"); } }
        public string claseid { get => _claseid; set { _claseid = value; OnPropertyChanged("claseid"); } }
        public string claseter { get => _claseter; set { _claseter = value; OnPropertyChanged("claseter"); } }
        /// <summary>
        /// The TerActivo setter records its changes by writing this property, so the notification
        /// named inactivo is the one raised for both.
        /// </summary>
        public bool inactivo { get => _inactivo; set { _inactivo = value; OnPropertyChanged("inactivo"); } }
        public string digver { get => _digver; set { _digver = value; OnPropertyChanged("digver"); } }
        public bool perjuridic { get => _perjuridic; set { _perjuridic = value; OnPropertyChanged("perjuridic"); } }
        public string nombrec { get => _nombrec; set { _nombrec = value; OnPropertyChanged("nombrec"); } }
        /// <summary>
        /// nombrecompleto feeds ToString, both for this instance and, through repvend, for its
        /// representative.
        /// </summary>
        public string nombrecompleto { get => _nombrecompleto; set { _nombrecompleto = value; OnPropertyChanged("nombrecompleto"); } }
        public string nombre { get => _nombre; set { _nombre = value; OnPropertyChanged("nombre"); } }
        public string nombre2 { get => _nombre2; set { _nombre2 = value; OnPropertyChanged("nombre2"); } }
        public string apellido1 { get => _apellido1; set { _apellido1 = value; OnPropertyChanged("apellido1"); } }
        public string apellido2 { get => _apellido2; set { _apellido2 = value; OnPropertyChanged("apellido2"); } }
        public string direccion { get => _direccion; set { _direccion = value; OnPropertyChanged("direccion"); } }
        public string direccion2 { get => _direccion2; set { _direccion2 = value; OnPropertyChanged("direccion2"); } }
        /// <summary>
        /// barrioID and ciudadID are what the barrio and ciudad getters hand to
        /// ShoudLoadNavigationProperty; changing either one leaves the cached object in place, so
        /// the getter's check decides whether the loader runs.
        /// </summary>
        public string barrioID { get => _barrioID; set { _barrioID = value; OnPropertyChanged("barrioID"); } }
        public string ciudadID { get => _ciudadID; set { _ciudadID = value; OnPropertyChanged("ciudadID"); } }
        public string telefono { get => _telefono; set { _telefono = value; OnPropertyChanged("telefono"); } }
        public string telefono2 { get => _telefono2; set { _telefono2 = value; OnPropertyChanged("telefono2"); } }
        public string movil { get => _movil; set { _movil = value; OnPropertyChanged("movil"); } }
        public string email { get => _email; set { _email = value; OnPropertyChanged("email"); } }
        public string codigo { get => _codigo; set { _codigo = value; OnPropertyChanged("codigo"); } }
        public string encargado { get => _encargado; set { _encargado = value; OnPropertyChanged("encargado"); } }
        public string observa { get => _observa; set { _observa = value; OnPropertyChanged("observa"); } }
        public bool escliente { get => _escliente; set { _escliente = value; OnPropertyChanged("escliente"); } }
        public bool esproveedor { get => _esproveedor; set { _esproveedor = value; OnPropertyChanged("esproveedor"); } }
        public bool esvendedor { get => _esvendedor; set { _esvendedor = value; OnPropertyChanged("esvendedor"); } }
        public bool esasociado { get => _esasociado; set { _esasociado = value; OnPropertyChanged("esasociado"); } }
        public bool esempleado { get => _esempleado; set { _esempleado = value; OnPropertyChanged("esempleado"); } }
        public bool esbanco { get => _esbanco; set { _esbanco = value; OnPropertyChanged("esbanco"); } }
        public bool espcliente { get => _espcliente; set { _espcliente = value; OnPropertyChanged("espcliente"); } }
        public bool escobrador { get => _escobrador; set { _escobrador = value; OnPropertyChanged("escobrador"); } }
        public bool escomision { get => _escomision; set { _escomision = value; OnPropertyChanged("escomision"); } }
        public bool essalud { get => _essalud; set { _essalud = value; OnPropertyChanged("essalud"); } }
        public bool espension { get => _espension; set { _espension = value; OnPropertyChanged("espension"); } }
        public bool esriesgo { get => _esriesgo; set { _esriesgo = value; OnPropertyChanged("esriesgo"); } }
        public bool escaja { get => _escaja; set { _escaja = value; OnPropertyChanged("escaja"); } }
        public bool escesantia { get => _escesantia; set { _escesantia = value; OnPropertyChanged("escesantia"); } }
        public bool esasegura { get => _esasegura; set { _esasegura = value; OnPropertyChanged("esasegura"); } }
        public bool espatronal { get => _espatronal; set { _espatronal = value; OnPropertyChanged("espatronal"); } }
        public bool esuniofi { get => _esuniofi; set { _esuniofi = value; OnPropertyChanged("esuniofi"); } }
        public bool estranspor { get => _estranspor; set { _estranspor = value; OnPropertyChanged("estranspor"); } }
        public bool exasociado { get => _exasociado; set { _exasociado = value; OnPropertyChanged("exasociado"); } }
        public bool esbenefi { get => _esbenefi; set { _esbenefi = value; OnPropertyChanged("esbenefi"); } }
        public bool esingotter { get => _esingotter; set { _esingotter = value; OnPropertyChanged("esingotter"); } }
        public bool essucursal { get => _essucursal; set { _essucursal = value; OnPropertyChanged("essucursal"); } }
        public bool retefte { get => _retefte; set { _retefte = value; OnPropertyChanged("retefte"); } }
        public bool autorete { get => _autorete; set { _autorete = value; OnPropertyChanged("autorete"); } }
        public bool retetodo { get => _retetodo; set { _retetodo = value; OnPropertyChanged("retetodo"); } }
        public string regimen { get => _regimen; set { _regimen = value; OnPropertyChanged("regimen"); } }
        public bool grancontr { get => _grancontr; set { _grancontr = value; OnPropertyChanged("grancontr"); } }
        public bool noiva { get => _noiva; set { _noiva = value; OnPropertyChanged("noiva"); } }
        /// <summary>
        /// Pairs with the tarica getter's key check; the setter stores the key alone and leaves
        /// _tarica as it was.
        /// </summary>
        public string taricaID { get => _taricaID; set { _taricaID = value; OnPropertyChanged("taricaID"); } }
        public bool entidadestatal { get => _entidadestatal; set { _entidadestatal = value; OnPropertyChanged("entidadestatal"); } }
        public string codcgn { get => _codcgn; set { _codcgn = value; OnPropertyChanged("codcgn"); } }
        public DateTime? nacio { get => _nacio; set { _nacio = value; OnPropertyChanged("nacio"); } }
        public string creadopor { get => _creadopor; set { _creadopor = value; OnPropertyChanged("creadopor"); } }
        public DateTime? fcreo { get => _fcreo; set { _fcreo = value; OnPropertyChanged("fcreo"); } }
        public string modifipor { get => _modifipor; set { _modifipor = value; OnPropertyChanged("modifipor"); } }
        public DateTime? fupdate { get => _fupdate; set { _fupdate = value; OnPropertyChanged("fupdate"); } }
        public byte[] versionfila { get => _versionfila; set { _versionfila = value; OnPropertyChanged("versionfila"); } }
        public DateTime? fechar { get => _fechar; set { _fechar = value; OnPropertyChanged("fechar"); } }
        public string sexo { get => _sexo; set { _sexo = value; OnPropertyChanged("sexo"); } }
        public string sitioweb { get => _sitioweb; set { _sitioweb = value; OnPropertyChanged("sitioweb"); } }
        public bool esempresa { get => _esempresa; set { _esempresa = value; OnPropertyChanged("esempresa"); } }
        public string codtarjeta { get => _codtarjeta; set { _codtarjeta = value; OnPropertyChanged("codtarjeta"); } }
        /// <summary>
        /// condipagoID drives condipago_condipagoID, while proveecondipagoID further down drives
        /// the separate proveecondipago reference; both lead to condipago objects, but through
        /// different keys.
        /// </summary>
        public string condipagoID { get => _condipagoID; set { _condipagoID = value; OnPropertyChanged("condipagoID"); } }
        public bool esparafiscal { get => _esparafiscal; set { _esparafiscal = value; OnPropertyChanged("esparafiscal"); } }
        /// <summary>
        /// Key checked by the tercero_supervisorID getter; the object it leads to is itself a
        /// tercero.
        /// </summary>
        public string supervisorID { get => _supervisorID; set { _supervisorID = value; OnPropertyChanged("supervisorID"); } }
        public bool nodatacred { get => _nodatacred; set { _nodatacred = value; OnPropertyChanged("nodatacred"); } }
        /// <summary>
        /// Key checked by the repvend getter, whose result ToString reads to append the
        /// representative's name.
        /// </summary>
        public string repvendID { get => _repvendID; set { _repvendID = value; OnPropertyChanged("repvendID"); } }
        public bool esrepvend { get => _esrepvend; set { _esrepvend = value; OnPropertyChanged("esrepvend"); } }
        public bool eschequeador { get => _eschequeador; set { _eschequeador = value; OnPropertyChanged("eschequeador"); } }
        public bool esseparador { get => _esseparador; set { _esseparador = value; OnPropertyChanged("esseparador"); } }
        public bool esvehiculo { get => _esvehiculo; set { _esvehiculo = value; OnPropertyChanged("esvehiculo"); } }
        public bool eschequeadorund { get => _eschequeadorund; set { _eschequeadorund = value; OnPropertyChanged("eschequeadorund"); } }
        public bool esseparadorund { get => _esseparadorund; set { _esseparadorund = value; OnPropertyChanged("esseparadorund"); } }
        public bool essupervisor { get => _essupervisor; set { _essupervisor = value; OnPropertyChanged("essupervisor"); } }
        public bool esauxsurtidor { get => _esauxsurtidor; set { _esauxsurtidor = value; OnPropertyChanged("esauxsurtidor"); } }
        public bool esauxmovmto { get => _esauxmovmto; set { _esauxmovmto = value; OnPropertyChanged("esauxmovmto"); } }
        public bool esauxrecibo { get => _esauxrecibo; set { _esauxrecibo = value; OnPropertyChanged("esauxrecibo"); } }
        public decimal factorprecio { get => _factorprecio; set { _factorprecio = value; OnPropertyChanged("factorprecio"); } }
        public string geocoordenadas { get => _geocoordenadas; set { _geocoordenadas = value; OnPropertyChanged("geocoordenadas"); } }
        public string mentrega { get => _mentrega; set { _mentrega = value; OnPropertyChanged("mentrega"); } }
        /// <summary>
        /// actieconID, not the actiecon string below, is what the actiecon_actieconID getter
        /// consults; the two are independent columns and nothing in this class keeps them in step.
        /// </summary>
        public string actieconID { get => _actieconID; set { _actieconID = value; OnPropertyChanged("actieconID"); } }
        public bool escontacto { get => _escontacto; set { _escontacto = value; OnPropertyChanged("escontacto"); } }
        public string int_torr_bloq { get => _int_torr_bloq; set { _int_torr_bloq = value; OnPropertyChanged("int_torr_bloq"); } }
        public string casa_apart { get => _casa_apart; set { _casa_apart = value; OnPropertyChanged("casa_apart"); } }
        public string edificio_conjunto { get => _edificio_conjunto; set { _edificio_conjunto = value; OnPropertyChanged("edificio_conjunto"); } }
        public string comollegar { get => _comollegar; set { _comollegar = value; OnPropertyChanged("comollegar"); } }
        public string comollegar2 { get => _comollegar2; set { _comollegar2 = value; OnPropertyChanged("comollegar2"); } }
        /// <summary>
        /// A plain string column that shares its name with the actiecon type; the navigation to
        /// that type is actiecon_actieconID, not this property.
        /// </summary>
        public string actiecon { get => _actiecon; set { _actiecon = value; OnPropertyChanged("actiecon"); } }
        /// <summary>
        /// Compared, through ShoudLoadNavigationProperty, with the cached bancof reference's id
        /// before any load.
        /// </summary>
        public string bancofID { get => _bancofID; set { _bancofID = value; OnPropertyChanged("bancofID"); } }
        public string tipoctabanco { get => _tipoctabanco; set { _tipoctabanco = value; OnPropertyChanged("tipoctabanco"); } }
        public string ctabancaria { get => _ctabancaria; set { _ctabancaria = value; OnPropertyChanged("ctabancaria"); } }
        /// <summary>
        /// The empresa getter compares this int with its cached company's id; an unset key is 0,
        /// never null.
        /// </summary>
        public int empresaID { get => _empresaID; set { _empresaID = value; OnPropertyChanged("empresaID"); } }
        public long idx { get => _idx; set { _idx = value; OnPropertyChanged("idx"); } }
        /// <summary>
        /// Key for tercerobase; when it is null, null is what the getter passes on as the key
        /// value.
        /// </summary>
        public long? tercerobaseID { get => _tercerobaseID; set { _tercerobaseID = value; OnPropertyChanged("tercerobaseID"); } }
        public string postcode { get => _postcode; set { _postcode = value; OnPropertyChanged("postcode"); } }
        public string datosextra { get => _datosextra; set { _datosextra = value; OnPropertyChanged("datosextra"); } }
        public bool esvendedorexterno { get => _esvendedorexterno; set { _esvendedorexterno = value; OnPropertyChanged("esvendedorexterno"); } }
        public bool esarrendatario { get => _esarrendatario; set { _esarrendatario = value; OnPropertyChanged("esarrendatario"); } }
        public bool esaccionista { get => _esaccionista; set { _esaccionista = value; OnPropertyChanged("esaccionista"); } }
        public bool usafacturaelectronica { get => _usafacturaelectronica; set { _usafacturaelectronica = value; OnPropertyChanged("usafacturaelectronica"); } }
        public short tiponotificacionfacturaelectronica { get => _tiponotificacionfacturaelectronica; set { _tiponotificacionfacturaelectronica = value; OnPropertyChanged("tiponotificacionfacturaelectronica"); } }
        public bool esproveedortecnologico { get => _esproveedortecnologico; set { _esproveedortecnologico = value; OnPropertyChanged("esproveedortecnologico"); } }
        public bool regimensimpletributacion { get => _regimensimpletributacion; set { _regimensimpletributacion = value; OnPropertyChanged("regimensimpletributacion"); } }
        /// <summary>
        /// Unlike fcreo, this timestamp cannot be null; an instance that never had one assigned
        /// carries DateTime.MinValue.
        /// </summary>
        public DateTime fechacreacion { get => _fechacreacion; set { _fechacreacion = value; OnPropertyChanged("fechacreacion"); } }
        public bool sumaricobaseretfte { get => _sumaricobaseretfte; set { _sumaricobaseretfte = value; OnPropertyChanged("sumaricobaseretfte"); } }
        /// <summary>
        /// Key for proveecondipago, independent of condipagoID even though both lead to condipago
        /// objects.
        /// </summary>
        public string proveecondipagoID { get => _proveecondipagoID; set { _proveecondipagoID = value; OnPropertyChanged("proveecondipagoID"); } }
        /// <summary>
        /// retefteventaID and reteftecompraID key two references of the same tarete type,
        /// retefteventa and reteftecompra, each checked on its own.
        /// </summary>
        public string retefteventaID { get => _retefteventaID; set { _retefteventaID = value; OnPropertyChanged("retefteventaID"); } }
        public string reteftecompraID { get => _reteftecompraID; set { _reteftecompraID = value; OnPropertyChanged("reteftecompraID"); } }


        /// <summary>
        /// Unconditional lazy reference: every read calls Load, and unlike the references further
        /// down no key property of this class is consulted first. The setter only stores the value
        /// and raises no notification.
        /// </summary>
        public virtual cliente cliente
        {
            get => LazyLoader.Load(this, ref _cliente);
            set => _cliente = value;
        }

        /// <summary>
        /// Same unconditional pattern as cliente; on an instance from the parameterless
        /// constructor, reading empleado passes a null delegate to Load.
        /// </summary>
        public virtual empleado empleado
        {
            get => LazyLoader.Load(this, ref _empleado);
            set => _empleado = value;
        }

        /// <summary>
        /// Same pattern; assigning fototercero replaces the cached object without notifying any
        /// binding.
        /// </summary>
        public virtual fototercero fototercero
        {
            get => LazyLoader.Load(this, ref _fototercero);
            set => _fototercero = value;
        }
        /// <summary>
        /// Collection getter pattern used by all the sets below: each read calls Load with this
        /// instance and a ref to its field, so Load can replace the set itself. The setter swaps in
        /// a whole new collection without notification, discarding the empty HashSet from the
        /// constructor.
        /// </summary>
        public virtual ICollection<amordif> amordif_terceroID
        {
            get => LazyLoader.Load(this, ref _amordif_terceroID);
            set => _amordif_terceroID = value;
        }

        /// <summary>
        /// A second amordif set, separate from the first; one amordif object may appear in both.
        /// </summary>
        public virtual ICollection<amordif> amordif_terceroID2
        {
            get => LazyLoader.Load(this, ref _amordif_terceroID2);
            set => _amordif_terceroID2 = value;
        }

        public virtual ICollection<arthistocompra> arthistocompras
        {
            get => LazyLoader.Load(this, ref _arthistocompras);
            set => _arthistocompras = value;
        }

        public virtual ICollection<artsfavoritovend> artsfavoritovend
        {
            get => LazyLoader.Load(this, ref _artsfavoritovend);
            set => _artsfavoritovend = value;
        }

        public virtual ICollection<artspromo> artspromos
        {
            get => LazyLoader.Load(this, ref _artspromos);
            set => _artspromos = value;
        }

        public virtual ICollection<atfactivo> atfactivos
        {
            get => LazyLoader.Load(this, ref _atfactivos);
            set => _atfactivos = value;
        }

        public virtual ICollection<bodega> bodegas
        {
            get => LazyLoader.Load(this, ref _bodegas);
            set => _bodegas = value;
        }

        public virtual ICollection<cajamenor> cajamenores
        {
            get => LazyLoader.Load(this, ref _cajamenores);
            set => _cajamenores = value;
        }

        /// <summary>
        /// The four cheque getters each pass only their own backing field to Load, so code needing
        /// all cheques of this party has to read each of them.
        /// </summary>
        public virtual ICollection<cheque> cheques_avalistaID
        {
            get => LazyLoader.Load(this, ref _cheques_avalistaID);
            set => _cheques_avalistaID = value;
        }

        public virtual ICollection<cheque> cheques_bancoID
        {
            get => LazyLoader.Load(this, ref _cheques_bancoID);
            set => _cheques_bancoID = value;
        }

        public virtual ICollection<cheque> cheques_beneficiarioID
        {
            get => LazyLoader.Load(this, ref _cheques_beneficiarioID);
            set => _cheques_beneficiarioID = value;
        }

        public virtual ICollection<cheque> cheques_titularID
        {
            get => LazyLoader.Load(this, ref _cheques_titularID);
            set => _cheques_titularID = value;
        }

        public virtual ICollection<clientemarcavend> clientemarcavend_clienteID
        {
            get => LazyLoader.Load(this, ref _clientemarcavend_clienteID);
            set => _clientemarcavend_clienteID = value;
        }

        public virtual ICollection<clientemarcavend> clientemarcavend_vendedorID
        {
            get => LazyLoader.Load(this, ref _clientemarcavend_vendedorID);
            set => _clientemarcavend_vendedorID = value;
        }

        public virtual ICollection<cntactivirel> cntactivireles
        {
            get => LazyLoader.Load(this, ref _cntactivireles);
            set => _cntactivireles = value;
        }

        public virtual ICollection<codeudor> codeudores_codeudorID
        {
            get => LazyLoader.Load(this, ref _codeudores_codeudorID);
            set => _codeudores_codeudorID = value;
        }

        public virtual ICollection<codeudor> codeudores_deudorID
        {
            get => LazyLoader.Load(this, ref _codeudores_deudorID);
            set => _codeudores_deudorID = value;
        }

        public virtual ICollection<conceptonomina> conceptonominas
        {
            get => LazyLoader.Load(this, ref _conceptonominas);
            set => _conceptonominas = value;
        }

        public virtual ICollection<condicionpromo> condicionpromos_clienteID
        {
            get => LazyLoader.Load(this, ref _condicionpromos_clienteID);
            set => _condicionpromos_clienteID = value;
        }

        public virtual ICollection<condicionpromo> condicionpromos_vendedorID
        {
            get => LazyLoader.Load(this, ref _condicionpromos_vendedorID);
            set => _condicionpromos_vendedorID = value;
        }

        public virtual ICollection<contacto> contactos
        {
            get => LazyLoader.Load(this, ref _contactos);
            set => _contactos = value;
        }

        public virtual ICollection<contrato> contratos_bancoID
        {
            get => LazyLoader.Load(this, ref _contratos_bancoID);
            set => _contratos_bancoID = value;
        }

        public virtual ICollection<contrato> contratos_terceroID
        {
            get => LazyLoader.Load(this, ref _contratos_terceroID);
            set => _contratos_terceroID = value;
        }

        public virtual ICollection<contratocop> contratocops
        {
            get => LazyLoader.Load(this, ref _contratocops);
            set => _contratocops = value;
        }

        public virtual ICollection<crmactivirel> crmactivireles
        {
            get => LazyLoader.Load(this, ref _crmactivireles);
            set => _crmactivireles = value;
        }

        public virtual ICollection<deprecia> deprecias
        {
            get => LazyLoader.Load(this, ref _deprecias);
            set => _deprecias = value;
        }

        public virtual ICollection<distrisepara> distriseparas
        {
            get => LazyLoader.Load(this, ref _distriseparas);
            set => _distriseparas = value;
        }

        /// <summary>
        /// The documento_aux getters work only on their own fields; none of them reads or writes
        /// the documento sets below.
        /// </summary>
        public virtual ICollection<documento_aux> documento_aux_cobradorID
        {
            get => LazyLoader.Load(this, ref _documento_aux_cobradorID);
            set => _documento_aux_cobradorID = value;
        }

        public virtual ICollection<documento_aux> documento_aux_codeudorID
        {
            get => LazyLoader.Load(this, ref _documento_aux_codeudorID);
            set => _documento_aux_codeudorID = value;
        }

        public virtual ICollection<documento_aux> documento_aux_repvendID
        {
            get => LazyLoader.Load(this, ref _documento_aux_repvendID);
            set => _documento_aux_repvendID = value;
        }

        public virtual ICollection<documento_aux> documento_aux_terceroID1
        {
            get => LazyLoader.Load(this, ref _documento_aux_terceroID1);
            set => _documento_aux_terceroID1 = value;
        }

        public virtual ICollection<documento_aux> documento_aux_transportaID
        {
            get => LazyLoader.Load(this, ref _documento_aux_transportaID);
            set => _documento_aux_transportaID = value;
        }

        public virtual ICollection<documento_aux> documento_aux_vendedorID
        {
            get => LazyLoader.Load(this, ref _documento_aux_vendedorID);
            set => _documento_aux_vendedorID = value;
        }

        /// <summary>
        /// Seven documento getters follow, one per suffix, each over its own independent field.
        /// </summary>
        public virtual ICollection<documento> documentos_cobradorID
        {
            get => LazyLoader.Load(this, ref _documentos_cobradorID);
            set => _documentos_cobradorID = value;
        }

        public virtual ICollection<documento> documentos_codeudorID
        {
            get => LazyLoader.Load(this, ref _documentos_codeudorID);
            set => _documentos_codeudorID = value;
        }

        public virtual ICollection<documento> documentos_repvendID
        {
            get => LazyLoader.Load(this, ref _documentos_repvendID);
            set => _documentos_repvendID = value;
        }

        public virtual ICollection<documento> documentos_tercero2ID
        {
            get => LazyLoader.Load(this, ref _documentos_tercero2ID);
            set => _documentos_tercero2ID = value;
        }

        public virtual ICollection<documento> documentos_terceroID1
        {
            get => LazyLoader.Load(this, ref _documentos_terceroID1);
            set => _documentos_terceroID1 = value;
        }

        public virtual ICollection<documento> documentos_transportaID
        {
            get => LazyLoader.Load(this, ref _documentos_transportaID);
            set => _documentos_transportaID = value;
        }

        public virtual ICollection<documento> documentos_vendedorID
        {
            get => LazyLoader.Load(this, ref _documentos_vendedorID);
            set => _documentos_vendedorID = value;
        }

        public virtual ICollection<empresa> empresas
        {
            get => LazyLoader.Load(this, ref _empresas);
            set => _empresas = value;
        }

        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones
        {
            get => LazyLoader.Load(this, ref _favrecurrconfigprogramaciones);
            set => _favrecurrconfigprogramaciones = value;
        }

        public virtual ICollection<fideprograma> fideprogramas
        {
            get => LazyLoader.Load(this, ref _fideprogramas);
            set => _fideprogramas = value;
        }

        public virtual ICollection<flujocheque> flujocheques
        {
            get => LazyLoader.Load(this, ref _flujocheques);
            set => _flujocheques = value;
        }

        /// <summary>
        /// fondoempleados_fondoID and fondoempleados_terceroID hold the same element type in
        /// separate sets, told apart only by suffix.
        /// </summary>
        public virtual ICollection<fondoempleado> fondoempleados_fondoID
        {
            get => LazyLoader.Load(this, ref _fondoempleados_fondoID);
            set => _fondoempleados_fondoID = value;
        }

        public virtual ICollection<fondoempleado> fondoempleados_terceroID
        {
            get => LazyLoader.Load(this, ref _fondoempleados_terceroID);
            set => _fondoempleados_terceroID = value;
        }

        public virtual ICollection<formdiandet> formdiandets
        {
            get => LazyLoader.Load(this, ref _formdiandets);
            set => _formdiandets = value;
        }

        public virtual ICollection<fpago> fpagos
        {
            get => LazyLoader.Load(this, ref _fpagos);
            set => _fpagos = value;
        }


        public virtual ICollection<gruporestricvend> gruporestricvend
        {
            get => LazyLoader.Load(this, ref _gruporestricvend);
            set => _gruporestricvend = value;
        }

        public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitpedidoservicios);
            set => _gsitpedidoservicios = value;
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get => LazyLoader.Load(this, ref _gsitreparapedidoservicios);
            set => _gsitreparapedidoservicios = value;
        }

        public virtual ICollection<gspedidoservicio> gspedidoservicios
        {
            get => LazyLoader.Load(this, ref _gspedidoservicios);
            set => _gspedidoservicios = value;
        }

        public virtual ICollection<incidencia> incidencias
        {
            get => LazyLoader.Load(this, ref _incidencias);
            set => _incidencias = value;
        }

        public virtual ICollection<inforiesgodet> inforiesgodets
        {
            get => LazyLoader.Load(this, ref _inforiesgodets);
            set => _inforiesgodets = value;
        }

        public virtual ICollection<itart_aux> itart_aux
        {
            get => LazyLoader.Load(this, ref _itart_aux);
            set => _itart_aux = value;
        }

        public virtual ICollection<itart> itarts
        {
            get => LazyLoader.Load(this, ref _itarts);
            set => _itarts = value;
        }

        public virtual ICollection<itcajamenor> itcajamenores
        {
            get => LazyLoader.Load(this, ref _itcajamenores);
            set => _itcajamenores = value;
        }

        public virtual ICollection<itcontab_aux> itcontab_aux
        {
            get => LazyLoader.Load(this, ref _itcontab_aux);
            set => _itcontab_aux = value;
        }

        public virtual ICollection<itcontab> itcontabs
        {
            get => LazyLoader.Load(this, ref _itcontabs);
            set => _itcontabs = value;
        }

        public virtual ICollection<itfpago_aux> itfpago_aux_bancotransacbancariaID
        {
            get => LazyLoader.Load(this, ref _itfpago_aux_bancotransacbancariaID);
            set => _itfpago_aux_bancotransacbancariaID = value;
        }

        public virtual ICollection<itfpago_aux> itfpago_aux_terceroID
        {
            get => LazyLoader.Load(this, ref _itfpago_aux_terceroID);
            set => _itfpago_aux_terceroID = value;
        }

        /// <summary>
        /// itfpagos has no suffix while its sibling itfpagos_bancotransacbancariaID has one; both
        /// hold itfpago objects in separate sets.
        /// </summary>
        public virtual ICollection<itfpago> itfpagos
        {
            get => LazyLoader.Load(this, ref _itfpagos);
            set => _itfpagos = value;
        }

        public virtual ICollection<itfpago> itfpagos_bancotransacbancariaID
        {
            get => LazyLoader.Load(this, ref _itfpagos_bancotransacbancariaID);
            set => _itfpagos_bancotransacbancariaID = value;
        }

        public virtual ICollection<itnomi> itnomis
        {
            get => LazyLoader.Load(this, ref _itnomis);
            set => _itnomis = value;
        }

        public virtual ICollection<ittran> ittranes
        {
            get => LazyLoader.Load(this, ref _ittranes);
            set => _ittranes = value;
        }

        public virtual ICollection<liccuentausuario> liccuentausuarios
        {
            get => LazyLoader.Load(this, ref _liccuentausuarios);
            set => _liccuentausuarios = value;
        }

        public virtual ICollection<licencia> licencias
        {
            get => LazyLoader.Load(this, ref _licencias);
            set => _licencias = value;
        }

        public virtual ICollection<limitepromo> limitepromos
        {
            get => LazyLoader.Load(this, ref _limitepromos);
            set => _limitepromos = value;
        }

        public virtual ICollection<metaitem> metaitems
        {
            get => LazyLoader.Load(this, ref _metaitems);
            set => _metaitems = value;
        }

        public virtual ICollection<nomina> nominas
        {
            get => LazyLoader.Load(this, ref _nominas);
            set => _nominas = value;
        }

        /// <summary>
        /// The property's name equals its element type's name, as with pediprov, saldos and tercob;
        /// inside this class the bare identifier is resolved by context, which C# allows.
        /// </summary>
        public virtual ICollection<novepuntos> novepuntos
        {
            get => LazyLoader.Load(this, ref _novepuntos);
            set => _novepuntos = value;
        }

        public virtual ICollection<objrecresultado> objrecresultados
        {
            get => LazyLoader.Load(this, ref _objrecresultados);
            set => _objrecresultados = value;
        }

        public virtual ICollection<objvenresultado> objvenresultados
        {
            get => LazyLoader.Load(this, ref _objvenresultados);
            set => _objvenresultados = value;
        }

        public virtual ICollection<oportunidad> oportunidades
        {
            get => LazyLoader.Load(this, ref _oportunidades);
            set => _oportunidades = value;
        }

        public virtual ICollection<pda> pdas
        {
            get => LazyLoader.Load(this, ref _pdas);
            set => _pdas = value;
        }

        public virtual ICollection<pediprov> pediprov
        {
            get => LazyLoader.Load(this, ref _pediprov);
            set => _pediprov = value;
        }

        public virtual ICollection<planientrega> planientregas_auxalmacenID
        {
            get => LazyLoader.Load(this, ref _planientregas_auxalmacenID);
            set => _planientregas_auxalmacenID = value;
        }

        public virtual ICollection<planientrega> planientregas_transportaID
        {
            get => LazyLoader.Load(this, ref _planientregas_transportaID);
            set => _planientregas_transportaID = value;
        }

        public virtual ICollection<prestamo> prestamos_codeudorID1
        {
            get => LazyLoader.Load(this, ref _prestamos_codeudorID1);
            set => _prestamos_codeudorID1 = value;
        }

        public virtual ICollection<prestamo> prestamos_codeudorID2
        {
            get => LazyLoader.Load(this, ref _prestamos_codeudorID2);
            set => _prestamos_codeudorID2 = value;
        }

        public virtual ICollection<prestamo> prestamos_terceroID
        {
            get => LazyLoader.Load(this, ref _prestamos_terceroID);
            set => _prestamos_terceroID = value;
        }

        public virtual ICollection<provart> provarts
        {
            get => LazyLoader.Load(this, ref _provarts);
            set => _provarts = value;
        }

        /// <summary>
        /// Four regla sets keyed by different suffixes; a rule can appear in more than one of them.
        /// </summary>
        public virtual ICollection<regla> reglas_clienteID
        {
            get => LazyLoader.Load(this, ref _reglas_clienteID);
            set => _reglas_clienteID = value;
        }

        public virtual ICollection<regla> reglas_proveedorID
        {
            get => LazyLoader.Load(this, ref _reglas_proveedorID);
            set => _reglas_proveedorID = value;
        }

        public virtual ICollection<regla> reglas_tertransferID
        {
            get => LazyLoader.Load(this, ref _reglas_tertransferID);
            set => _reglas_tertransferID = value;
        }

        public virtual ICollection<regla> reglas_vendedorID
        {
            get => LazyLoader.Load(this, ref _reglas_vendedorID);
            set => _reglas_vendedorID = value;
        }

        public virtual ICollection<reglaart> reglaarts
        {
            get => LazyLoader.Load(this, ref _reglaarts);
            set => _reglaarts = value;
        }

        public virtual ICollection<resulcomi> resulcomis
        {
            get => LazyLoader.Load(this, ref _resulcomis);
            set => _resulcomis = value;
        }

        public virtual ICollection<retededucmensual> retededucmensuales
        {
            get => LazyLoader.Load(this, ref _retededucmensuales);
            set => _retededucmensuales = value;
        }

        public virtual ICollection<retepoliticaaplica> retepoliticaaplicas
        {
            get => LazyLoader.Load(this, ref _retepoliticaaplicas);
            set => _retepoliticaaplicas = value;
        }

        public virtual ICollection<reteresultado> reteresultados
        {
            get => LazyLoader.Load(this, ref _reteresultados);
            set => _reteresultados = value;
        }

        public virtual ICollection<rutaentrega> rutaentregas
        {
            get => LazyLoader.Load(this, ref _rutaentregas);
            set => _rutaentregas = value;
        }

        public virtual ICollection<rutaven> rutavenes
        {
            get => LazyLoader.Load(this, ref _rutavenes);
            set => _rutavenes = value;
        }

        public virtual ICollection<rutavendet> rutavendets
        {
            get => LazyLoader.Load(this, ref _rutavendets);
            set => _rutavendets = value;
        }

        public virtual ICollection<saldos> saldos
        {
            get => LazyLoader.Load(this, ref _saldos);
            set => _saldos = value;
        }

        /// <summary>
        /// seguimientorutas_terceroID and seguimientorutas_vendedorID are separate sets of one
        /// element type.
        /// </summary>
        public virtual ICollection<seguimientoruta> seguimientorutas_terceroID
        {
            get => LazyLoader.Load(this, ref _seguimientorutas_terceroID);
            set => _seguimientorutas_terceroID = value;
        }

        public virtual ICollection<seguimientoruta> seguimientorutas_vendedorID
        {
            get => LazyLoader.Load(this, ref _seguimientorutas_vendedorID);
            set => _seguimientorutas_vendedorID = value;
        }

        public virtual ICollection<supervision> supervisiones_supervidorID
        {
            get => LazyLoader.Load(this, ref _supervisiones_supervidorID);
            set => _supervisiones_supervidorID = value;
        }

        public virtual ICollection<supervision> supervisiones_trabajadorID
        {
            get => LazyLoader.Load(this, ref _supervisiones_trabajadorID);
            set => _supervisiones_trabajadorID = value;
        }

        public virtual ICollection<tarjetapuntocliente> tarjetapuntoclientes
        {
            get => LazyLoader.Load(this, ref _tarjetapuntoclientes);
            set => _tarjetapuntoclientes = value;
        }

        /// <summary>
        /// Holds tercero objects of the same type as this one; together with terceropadre it lets a
        /// parent-child hierarchy be walked in both directions, each direction loaded on its own.
        /// </summary>
        public virtual ICollection<tercero> tercerohijos
        {
            get => LazyLoader.Load(this, ref _tercerohijos);
            set => _tercerohijos = value;
        }

        /// <summary>
        /// terceros_bancofID, terceros_repvendID and terceros_supervisorID are further tercero
        /// sets, so traversals over them can revisit this instance.
        /// </summary>
        public virtual ICollection<tercero> terceros_bancofID
        {
            get => LazyLoader.Load(this, ref _terceros_bancofID);
            set => _terceros_bancofID = value;
        }

        public virtual ICollection<tercero> terceros_repvendID
        {
            get => LazyLoader.Load(this, ref _terceros_repvendID);
            set => _terceros_repvendID = value;
        }

        public virtual ICollection<tercero> terceros_supervisorID
        {
            get => LazyLoader.Load(this, ref _terceros_supervisorID);
            set => _terceros_supervisorID = value;
        }

        public virtual ICollection<tercob> tercob
        {
            get => LazyLoader.Load(this, ref _tercob);
            set => _tercob = value;
        }

        public virtual ICollection<tergrupo> tergrupos
        {
            get => LazyLoader.Load(this, ref _tergrupos);
            set => _tergrupos = value;
        }

        /// <summary>
        /// tervend_cliente and tervend_vendedor hold the same element type; their names carry no ID
        /// suffix, unlike most paired sets here.
        /// </summary>
        public virtual ICollection<tervend> tervend_cliente
        {
            get => LazyLoader.Load(this, ref _tervend_cliente);
            set => _tervend_cliente = value;
        }

        public virtual ICollection<tervend> tervend_vendedor
        {
            get => LazyLoader.Load(this, ref _tervend_vendedor);
            set => _tervend_vendedor = value;
        }

        /// <summary>
        /// Three tipodoc sets, each read through its own field.
        /// </summary>
        public virtual ICollection<tipodoc> tipodocs_clienteventaID
        {
            get => LazyLoader.Load(this, ref _tipodocs_clienteventaID);
            set => _tipodocs_clienteventaID = value;
        }

        public virtual ICollection<tipodoc> tipodocs_terceroID
        {
            get => LazyLoader.Load(this, ref _tipodocs_terceroID);
            set => _tipodocs_terceroID = value;
        }

        public virtual ICollection<tipodoc> tipodocs_vendedorID
        {
            get => LazyLoader.Load(this, ref _tipodocs_vendedorID);
            set => _tipodocs_vendedorID = value;
        }

        public virtual ICollection<unidadorganizativa> unidadorganizativas
        {
            get => LazyLoader.Load(this, ref _unidadorganizativas);
            set => _unidadorganizativas = value;
        }

        /// <summary>
        /// Element type UserAccount, distinct from the usuario type of the next set.
        /// </summary>
        public virtual ICollection<UserAccount> Useraccounts
        {
            get => LazyLoader.Load(this, ref _Useraccounts);
            set => _Useraccounts = value;
        }
        public virtual ICollection<usuario> usuarios
        {
            get => LazyLoader.Load(this, ref _usuarios);
            set => _usuarios = value;
        }
        /// <summary>
        /// The last collection getter; like the others, it reads through Load with no key check.
        /// </summary>
        public virtual ICollection<vehiculo> vehiculos
        {
            get => LazyLoader.Load(this, ref _vehiculos);
            set => _vehiculos = value;
        }


        /// <summary>
        /// Conditional reference getter: it passes the cached object's codigo (null when nothing is
        /// cached, via ?.) and the actieconID key to ShoudLoadNavigationProperty. A false answer
        /// returns the cached object, possibly null, without touching the loader; a true answer
        /// falls through to Load. The setter stores the object only and leaves actieconID
        /// unchanged.
        /// </summary>
        public virtual actiecon actiecon_actieconID
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_actiecon_actieconID?.codigo, this.actieconID)) return _actiecon_actieconID;

                // Reached only when the helper answers true; Load receives a ref so it can replace
                // _actiecon_actieconID directly.
                return LazyLoader.Load(this, ref _actiecon_actieconID);
            }
            set => _actiecon_actieconID = value;
        }

        /// <summary>
        /// Same check as above, using the cached barrio's codigo against barrioID.
        /// </summary>
        public virtual barrio barrio
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_barrio?.codigo, this.barrioID)) return _barrio;

                return LazyLoader.Load(this, ref _barrio);
            }
            set => _barrio = value;
        }

        /// <summary>
        /// Setting ciudad to an object whose codigo differs from ciudadID keeps both values as
        /// assigned; the next read asks the helper with that mismatched pair.
        /// </summary>
        public virtual ciudad ciudad
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_ciudad?.codigo, this.ciudadID)) return _ciudad;

                return LazyLoader.Load(this, ref _ciudad);
            }
            set => _ciudad = value;
        }

        /// <summary>
        /// Compared by codigo against condipagoID.
        /// </summary>
        public virtual condipago condipago_condipagoID
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_condipago_condipagoID?.codigo, this.condipagoID)) return _condipago_condipagoID;

                return LazyLoader.Load(this, ref _condipago_condipagoID);
            }
            set => _condipago_condipagoID = value;
        }

        /// <summary>
        /// Same condipago type as condipago_condipagoID, but keyed by proveecondipagoID, so the two
        /// references can hold different condipago objects.
        /// </summary>
        public virtual condipago proveecondipago
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_proveecondipago?.codigo, this.proveecondipagoID)) return _proveecondipago;

                return LazyLoader.Load(this, ref _proveecondipago);
            }
            set => _proveecondipago = value;
        }

        /// <summary>
        /// Company reference compared by id rather than codigo: _empresa?.id is nullable because of
        /// the ?. operator, while empresaID is a plain int, so the helper receives values of
        /// different static types here.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, this.empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set => _empresa = value;
        }

        /// <summary>
        /// reteftecompra and retefteventa share the tarete type but check different keys, so
        /// changing reteftecompraID has no effect on retefteventa.
        /// </summary>
        public virtual tarete reteftecompra
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_reteftecompra?.codigo, this.reteftecompraID)) return _reteftecompra;

                return LazyLoader.Load(this, ref _reteftecompra);
            }
            set => _reteftecompra = value;
        }

        public virtual tarete retefteventa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_retefteventa?.codigo, this.retefteventaID)) return _retefteventa;

                return LazyLoader.Load(this, ref _retefteventa);
            }
            set => _retefteventa = value;
        }

        /// <summary>
        /// Compared by codigo against taricaID.
        /// </summary>
        public virtual tarica tarica
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tarica?.codigo, this.taricaID)) return _tarica;

                return LazyLoader.Load(this, ref _tarica);
            }
            set => _tarica = value;
        }

        /// <summary>
        /// Self-typed reference: the cached tercero's id and bancofID, both strings, go to the
        /// helper before any load.
        /// </summary>
        public virtual tercero bancof
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_bancof?.id, this.bancofID)) return _bancof;

                return LazyLoader.Load(this, ref _bancof);
            }
            set => _bancof = value;
        }

        /// <summary>
        /// This is the getter ToString calls, so any load it triggers happens during string
        /// formatting.
        /// </summary>
        public virtual tercero repvend
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_repvend?.id, this.repvendID)) return _repvend;

                return LazyLoader.Load(this, ref _repvend);
            }
            set => _repvend = value;
        }

        /// <summary>
        /// The property is named after the key while the key property is supervisorID; the getter
        /// compares the cached tercero's id with supervisorID.
        /// </summary>
        public virtual tercero tercero_supervisorID
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tercero_supervisorID?.id, this.supervisorID)) return _tercero_supervisorID;

                return LazyLoader.Load(this, ref _tercero_supervisorID);
            }
            set => _tercero_supervisorID = value;
        }

        /// <summary>
        /// Keyed by idpadre against the cached parent's id.
        /// </summary>
        public virtual tercero terceropadre
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_terceropadre?.id, this.idpadre)) return _terceropadre;

                return LazyLoader.Load(this, ref _terceropadre);
            }
            set => _terceropadre = value;
        }

        /// <summary>
        /// Compared by id against the nullable long tercerobaseID; when nothing is cached and the
        /// key is null, the helper is asked with two nulls.
        /// </summary>
        public virtual tercerobase tercerobase
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_tercerobase?.id, this.tercerobaseID)) return _tercerobase;

                return LazyLoader.Load(this, ref _tercerobase);
            }
            set => _tercerobase = value;
        }


        #region Propiedades Manuales
        private bool _TerActivo;
        /// <summary>
        /// Positive view of inactivo: a read returns its negation, and a write returns early when
        /// the value equals the current one, so nothing notifies. Otherwise inactivo is set to the
        /// opposite, raising the notification named inactivo, not TerActivo. this?.TerActivo ??
        /// null only lifts the current value to bool?, since this is never null here. Example: with
        /// inactivo true, TerActivo reads false; setting true flips inactivo to false; setting true
        /// again returns at once.
        /// </summary>
        public bool TerActivo { get => !inactivo; set { if ((value == (this?.TerActivo ?? null))) return; _TerActivo = value; this.inactivo = !value; } }
        #endregion
    }
}
