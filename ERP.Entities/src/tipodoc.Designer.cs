namespace ERP.Entities
{
#pragma warning disable 1591

    public class tipodoc : Fennetix.Common.Core.BindableBase 
    {
        #region Fields

        private string _codigo;
        private string _nombre;
        private decimal _consec;
        private bool _inactivo;
        private bool _consecman;
        private string _clasedoc;
        private string _modo;
        private byte[] _versionfila;
        private bool _noimpdoc;
        private string _encabe1;
        private string _encabe2;
        private string _encabe3;
        private string _encabe4;
        private string _creadopor;
        private System.Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private System.Nullable<System.DateTime> _fupdate;
        private int _numreporte;
        private bool _bodegaitem;
        private string _fpagoID;
        private string _bodegaID;
        private string _ccostoID;
        private bool _forfpago;
        private bool _forbodega;
        private bool _forvende;
        private bool _noiva;
        private bool _inveperio;
        private string _vendedorID;
        private string _listprecioID;
        private bool _maneserv;
        private bool _preconiva;
        private bool _retiva;
        private bool _contabtr;
        private bool _listpreciofij;
        private System.Nullable<int> _diasplazo;
        private System.Nullable<int> _maxitems;
        private string _ctaID1;
        private string _ctaID2;
        private string _ctaID3;
        private string _ctaID4;
        private bool _forcta1;
        private bool _forcta2;
        private bool _forcta3;
        private bool _noversaldoctas;
        private string _terceroID;
        private string _resoldian;
        private System.Nullable<System.DateTime> _fechresol;
        private string _resoldesde;
        private string _resolhasta;
        private string _prefijoresol;
        private string _tareteID;
        private bool _lretefte;
        private bool _lreteiva;
        private bool _lreteica;
        private bool _nomodcosto;
        private string _piepagina;
        private string _tareteIvaID;
        private bool _ivaconsumo;
        private bool _chequedevND;
        private string _conceptoID;
        private bool _recosteopermitido;
        private string _tipodocgrupoID;
        private System.Nullable<bool> _utilizaref1;
        private System.Nullable<bool> _utilizaref2;
        private System.Nullable<bool> _utilizaref3;
        private string _nomref1;
        private string _nomref2;
        private string _nomref3;
        private bool _remifactu;
        private string _infpersonalizado;
        private bool _fechadocserv;
        private bool _impreremi;
        private System.Nullable<int> _plazovence;
        private System.Nullable<int> _indicainicio1;
        private System.Nullable<int> _indicafinal1;
        private System.Nullable<int> _indicainicio2;
        private System.Nullable<int> _indicafinal2;
        private System.Nullable<int> _indicainicio3;
        private System.Nullable<int> _indicafinal3;
        private string _infpersonalizado2;
        private string _infpersonalizado3;
        private string _infpersonalchequep;
        private string _infpersonalchequeg;
        private string _usucrea;
        private string _usumodi;
        private string _usuimpre;
        private string _fpagoexcluID;
        private bool _aplicatasacambio;
        private string _bodega2ID;
        private bool _conceptajuporctasalida;
        private System.Nullable<bool> _valorescero;
        private bool _permicantcero;
        private int _areadatosID;
        private string _updprecioexclulistprecio;
        private bool _updprecioputil2;
        private string _tipotraslcuenta;
        private bool _forbodega2;
        private string _subtipodoc;
        private string _conceptonomiID;
        private System.Nullable<bool> _costeoauto;
        private int _empresaID;
        private System.Nullable<bool> _eselectronica;
        private bool _imprepos;
        private string _estadoc;
        private bool _aplicaivaasumido;
        private System.Nullable<System.DateTime> _resolfechahasta;
        private string _resolclaveelectro;
        private bool _contingenciafe;
        private bool _retefuenteasumida;
        private bool _srcopiafpagodesdepe;
        private string _clienteventaID;
        private bool _validarccostoobligatorio;
        
        private System.Collections.Generic.ICollection<cajapos> _cajapos_tipodoc1ID;

        private System.Collections.Generic.ICollection<cajapos> _cajapos_tipodoc2ID;

        private System.Collections.Generic.ICollection<conceptonov> _conceptonov;

        private System.Collections.Generic.ICollection<condicionpromo> _condicionpromos;

        private System.Collections.Generic.ICollection<ctasflu> _ctasflus;

        private System.Collections.Generic.ICollection<documento_aux> _documento_aux;

        private System.Collections.Generic.ICollection<documento> _documentos;

        private System.Collections.Generic.ICollection<regla> _reglas;

        private System.Collections.Generic.ICollection<rptdef> _rptdef;

        private areadatos _areadatos;

        private bodega _bodega;

        private bodega _bodega2;

        private ccosto _ccosto;

        private concepto _concepto;

        private conceptonomina _conceptonomina;

        private cuenta _cuenta_ctaID1;

        private cuenta _cuenta_ctaID2;

        private cuenta _cuenta_ctaID3;

        private cuenta _cuenta_ctaID4;

        private empresa _empresa;

        private fpago _fpago;

        private fpago _fpagoexclu;

        private listprecio _listprecio;

        private tarete _tarete;

        private tarete _tareteiva;

        private tercero _clienteventa;

        private tercero _tercero;

        private tercero _vendedor;

        private tipodocgrupo _tipodocgrupo;
        
        #endregion
        public tipodoc(System.Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }

        #region Properties
        
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }
        
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }
        
        public decimal consec
        {
            get { return _consec; }
            set { _consec = value; OnPropertyChanged("consec"); }
        }
        
        public bool inactivo
        {
            get { return _inactivo; }
            set { _inactivo = value; OnPropertyChanged("inactivo"); }
        }
        
        public bool consecman
        {
            get { return _consecman; }
            set { _consecman = value; OnPropertyChanged("consecman"); }
        }
        
        public string clasedoc
        {
            get { return _clasedoc; }
            set { _clasedoc = value; OnPropertyChanged("clasedoc"); }
        }
        
        public string modo
        {
            get { return _modo; }
            set { _modo = value; OnPropertyChanged("modo"); }
        }
        
        public byte[] versionfila
        {
            get { return _versionfila; }
            set { _versionfila = value; OnPropertyChanged("versionfila"); }
        }
        
        public bool noimpdoc
        {
            get { return _noimpdoc; }
            set { _noimpdoc = value; OnPropertyChanged("noimpdoc"); }
        }
        
        public string encabe1
        {
            get { return _encabe1; }
            set { _encabe1 = value; OnPropertyChanged("encabe1"); }
        }
        
        public string encabe2
        {
            get { return _encabe2; }
            set { _encabe2 = value; OnPropertyChanged("encabe2"); }
        }
        
        public string encabe3
        {
            get { return _encabe3; }
            set { _encabe3 = value; OnPropertyChanged("encabe3"); }
        }
        
        public string encabe4
        {
            get { return _encabe4; }
            set { _encabe4 = value; OnPropertyChanged("encabe4"); }
        }
        
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }
        
        public System.Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo"); }
        }
        
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor"); }
        }
        
        public System.Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }
        
        public int numreporte
        {
            get { return _numreporte; }
            set { _numreporte = value; OnPropertyChanged("numreporte"); }
        }
        
        public bool bodegaitem
        {
            get { return _bodegaitem; }
            set { _bodegaitem = value; OnPropertyChanged("bodegaitem"); }
        }
        
        public string fpagoID
        {
            get { return _fpagoID; }
            set { _fpagoID = value; OnPropertyChanged("fpagoID"); }
        }
        
        public string bodegaID
        {
            get { return _bodegaID; }
            set { _bodegaID = value; OnPropertyChanged("bodegaID"); }
        }
        
        public string ccostoID
        {
            get { return _ccostoID; }
            set { _ccostoID = value; OnPropertyChanged("ccostoID"); }
        }
        
        public bool forfpago
        {
            get { return _forfpago; }
            set { _forfpago = value; OnPropertyChanged("forfpago"); }
        }
        
        public bool forbodega
        {
            get { return _forbodega; }
            set { _forbodega = value; OnPropertyChanged("forbodega"); }
        }
        
        public bool forvende
        {
            get { return _forvende; }
            set { _forvende = value; OnPropertyChanged("forvende"); }
        }
        
        public bool noiva
        {
            get { return _noiva; }
            set { _noiva = value; OnPropertyChanged("noiva"); }
        }
        
        public bool inveperio
        {
            get { return _inveperio; }
            set { _inveperio = value; OnPropertyChanged("inveperio"); }
        }
        
        public string vendedorID
        {
            get { return _vendedorID; }
            set { _vendedorID = value; OnPropertyChanged("vendedorID"); }
        }
        
        public string listprecioID
        {
            get { return _listprecioID; }
            set { _listprecioID = value; OnPropertyChanged("listprecioID"); }
        }
        
        public bool maneserv
        {
            get { return _maneserv; }
            set { _maneserv = value; OnPropertyChanged("maneserv"); }
        }
        
        public bool preconiva
        {
            get { return _preconiva; }
            set { _preconiva = value; OnPropertyChanged("preconiva"); }
        }
        
        public bool retiva
        {
            get { return _retiva; }
            set { _retiva = value; OnPropertyChanged("retiva"); }
        }
        
        public bool contabtr
        {
            get { return _contabtr; }
            set { _contabtr = value; OnPropertyChanged("contabtr"); }
        }
        
        public bool listpreciofij
        {
            get { return _listpreciofij; }
            set { _listpreciofij = value; OnPropertyChanged("listpreciofij"); }
        }
        
        public System.Nullable<int> diasplazo
        {
            get { return _diasplazo; }
            set { _diasplazo = value; OnPropertyChanged("diasplazo"); }
        }
        
        public System.Nullable<int> maxitems
        {
            get { return _maxitems; }
            set { _maxitems = value; OnPropertyChanged("maxitems"); }
        }
        
        public string ctaID1
        {
            get { return _ctaID1; }
            set { _ctaID1 = value; OnPropertyChanged("ctaID1"); }
        }
        
        public string ctaID2
        {
            get { return _ctaID2; }
            set { _ctaID2 = value; OnPropertyChanged("ctaID2"); }
        }
        
        public string ctaID3
        {
            get { return _ctaID3; }
            set { _ctaID3 = value; OnPropertyChanged("ctaID3"); }
        }
        
        public string ctaID4
        {
            get { return _ctaID4; }
            set { _ctaID4 = value; OnPropertyChanged("ctaID4"); }
        }
        
        public bool forcta1
        {
            get { return _forcta1; }
            set { _forcta1 = value; OnPropertyChanged("forcta1"); }
        }
        
        public bool forcta2
        {
            get { return _forcta2; }
            set { _forcta2 = value; OnPropertyChanged("forcta2"); }
        }
        
        public bool forcta3
        {
            get { return _forcta3; }
            set { _forcta3 = value; OnPropertyChanged("forcta3"); }
        }
        
        public bool noversaldoctas
        {
            get { return _noversaldoctas; }
            set { _noversaldoctas = value; OnPropertyChanged("noversaldoctas"); }
        }
        
        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged("terceroID"); }
        }
        
        public string resoldian
        {
            get { return _resoldian; }
            set { _resoldian = value; OnPropertyChanged("resoldian"); }
        }
        
        public System.Nullable<System.DateTime> fechresol
        {
            get { return _fechresol; }
            set { _fechresol = value; OnPropertyChanged("fechresol"); }
        }
        
        public string resoldesde
        {
            get { return _resoldesde; }
            set { _resoldesde = value; OnPropertyChanged("resoldesde"); }
        }
        
        public string resolhasta
        {
            get { return _resolhasta; }
            set { _resolhasta = value; OnPropertyChanged("resolhasta"); }
        }
        
        public string prefijoresol
        {
            get { return _prefijoresol; }
            set { _prefijoresol = value; OnPropertyChanged("prefijoresol"); }
        }
        
        public string tareteID
        {
            get { return _tareteID; }
            set { _tareteID = value; OnPropertyChanged("tareteID"); }
        }
        
        public bool lretefte
        {
            get { return _lretefte; }
            set { _lretefte = value; OnPropertyChanged("lretefte"); }
        }
        
        public bool lreteiva
        {
            get { return _lreteiva; }
            set { _lreteiva = value; OnPropertyChanged("lreteiva"); }
        }
        
        public bool lreteica
        {
            get { return _lreteica; }
            set { _lreteica = value; OnPropertyChanged("lreteica"); }
        }
        
        public bool nomodcosto
        {
            get { return _nomodcosto; }
            set { _nomodcosto = value; OnPropertyChanged("nomodcosto"); }
        }
        
        public string piepagina
        {
            get { return _piepagina; }
            set { _piepagina = value; OnPropertyChanged("piepagina"); }
        }
        
        public string tareteIvaID
        {
            get { return _tareteIvaID; }
            set { _tareteIvaID = value; OnPropertyChanged("tareteIvaID"); }
        }
        
        public bool ivaconsumo
        {
            get { return _ivaconsumo; }
            set { _ivaconsumo = value; OnPropertyChanged("ivaconsumo"); }
        }
        
        public bool chequedevND
        {
            get { return _chequedevND; }
            set { _chequedevND = value; OnPropertyChanged("chequedevND"); }
        }
        
        public string conceptoID
        {
            get { return _conceptoID; }
            set { _conceptoID = value; OnPropertyChanged("conceptoID"); }
        }
        
        public bool recosteopermitido
        {
            get { return _recosteopermitido; }
            set { _recosteopermitido = value; OnPropertyChanged("recosteopermitido"); }
        }
        
        public string tipodocgrupoID
        {
            get { return _tipodocgrupoID; }
            set { _tipodocgrupoID = value; OnPropertyChanged("tipodocgrupoID"); }
        }
        
        public System.Nullable<bool> utilizaref1
        {
            get { return _utilizaref1; }
            set { _utilizaref1 = value; OnPropertyChanged("utilizaref1"); }
        }
        
        public System.Nullable<bool> utilizaref2
        {
            get { return _utilizaref2; }
            set { _utilizaref2 = value; OnPropertyChanged("utilizaref2"); }
        }
        
        public System.Nullable<bool> utilizaref3
        {
            get { return _utilizaref3; }
            set { _utilizaref3 = value; OnPropertyChanged("utilizaref3"); }
        }
        
        public string nomref1
        {
            get { return _nomref1; }
            set { _nomref1 = value; OnPropertyChanged("nomref1"); }
        }
        
        public string nomref2
        {
            get { return _nomref2; }
            set { _nomref2 = value; OnPropertyChanged("nomref2"); }
        }
        
        public string nomref3
        {
            get { return _nomref3; }
            set { _nomref3 = value; OnPropertyChanged("nomref3"); }
        }
        
        public bool remifactu
        {
            get { return _remifactu; }
            set { _remifactu = value; OnPropertyChanged("remifactu"); }
        }
        
        public string infpersonalizado
        {
            get { return _infpersonalizado; }
            set { _infpersonalizado = value; OnPropertyChanged("infpersonalizado"); }
        }
        
        public bool fechadocserv
        {
            get { return _fechadocserv; }
            set { _fechadocserv = value; OnPropertyChanged("fechadocserv"); }
        }
        
        public bool impreremi
        {
            get { return _impreremi; }
            set { _impreremi = value; OnPropertyChanged("impreremi"); }
        }
        
        public System.Nullable<int> plazovence
        {
            get { return _plazovence; }
            set { _plazovence = value; OnPropertyChanged("plazovence"); }
        }
        
        public System.Nullable<int> indicainicio1
        {
            get { return _indicainicio1; }
            set { _indicainicio1 = value; OnPropertyChanged("indicainicio1"); }
        }
        
        public System.Nullable<int> indicafinal1
        {
            get { return _indicafinal1; }
            set { _indicafinal1 = value; OnPropertyChanged("indicafinal1"); }
        }
        
        public System.Nullable<int> indicainicio2
        {
            get { return _indicainicio2; }
            set { _indicainicio2 = value; OnPropertyChanged("indicainicio2"); }
        }
        
        public System.Nullable<int> indicafinal2
        {
            get { return _indicafinal2; }
            set { _indicafinal2 = value; OnPropertyChanged("indicafinal2"); }
        }
        
        public System.Nullable<int> indicainicio3
        {
            get { return _indicainicio3; }
            set { _indicainicio3 = value; OnPropertyChanged("indicainicio3"); }
        }
        
        public System.Nullable<int> indicafinal3
        {
            get { return _indicafinal3; }
            set { _indicafinal3 = value; OnPropertyChanged("indicafinal3"); }
        }
        
        public string infpersonalizado2
        {
            get { return _infpersonalizado2; }
            set { _infpersonalizado2 = value; OnPropertyChanged("infpersonalizado2"); }
        }
        
        public string infpersonalizado3
        {
            get { return _infpersonalizado3; }
            set { _infpersonalizado3 = value; OnPropertyChanged("infpersonalizado3"); }
        }
        
        public string infpersonalchequep
        {
            get { return _infpersonalchequep; }
            set { _infpersonalchequep = value; OnPropertyChanged("infpersonalchequep"); }
        }
        
        public string infpersonalchequeg
        {
            get { return _infpersonalchequeg; }
            set { _infpersonalchequeg = value; OnPropertyChanged("infpersonalchequeg"); }
        }
        
        public string usucrea
        {
            get { return _usucrea; }
            set { _usucrea = value; OnPropertyChanged("usucrea"); }
        }
        
        public string usumodi
        {
            get { return _usumodi; }
            set { _usumodi = value; OnPropertyChanged("usumodi"); }
        }
        
        public string usuimpre
        {
            get { return _usuimpre; }
            set { _usuimpre = value; OnPropertyChanged("usuimpre"); }
        }
        
        public string fpagoexcluID
        {
            get { return _fpagoexcluID; }
            set { _fpagoexcluID = value; OnPropertyChanged("fpagoexcluID"); }
        }
        
        public bool aplicatasacambio
        {
            get { return _aplicatasacambio; }
            set { _aplicatasacambio = value; OnPropertyChanged("aplicatasacambio"); }
        }
        
        public string bodega2ID
        {
            get { return _bodega2ID; }
            set { _bodega2ID = value; OnPropertyChanged("bodega2ID"); }
        }
        
        public bool conceptajuporctasalida
        {
            get { return _conceptajuporctasalida; }
            set { _conceptajuporctasalida = value; OnPropertyChanged("conceptajuporctasalida"); }
        }
        
        public System.Nullable<bool> valorescero
        {
            get { return _valorescero; }
            set { _valorescero = value; OnPropertyChanged("valorescero"); }
        }
        
        public bool permicantcero
        {
            get { return _permicantcero; }
            set { _permicantcero = value; OnPropertyChanged("permicantcero"); }
        }
        
        public int areadatosID
        {
            get { return _areadatosID; }
            set { _areadatosID = value; OnPropertyChanged("areadatosID"); }
        }
        
        public string updprecioexclulistprecio
        {
            get { return _updprecioexclulistprecio; }
            set { _updprecioexclulistprecio = value; OnPropertyChanged("updprecioexclulistprecio"); }
        }
        
        public bool updprecioputil2
        {
            get { return _updprecioputil2; }
            set { _updprecioputil2 = value; OnPropertyChanged("updprecioputil2"); }
        }
        
        public string tipotraslcuenta
        {
            get { return _tipotraslcuenta; }
            set { _tipotraslcuenta = value; OnPropertyChanged("tipotraslcuenta"); }
        }
        
        public bool forbodega2
        {
            get { return _forbodega2; }
            set { _forbodega2 = value; OnPropertyChanged("forbodega2"); }
        }
        
        public string subtipodoc
        {
            get { return _subtipodoc; }
            set { _subtipodoc = value; OnPropertyChanged("subtipodoc"); }
        }
        
        public string conceptonomiID
        {
            get { return _conceptonomiID; }
            set { _conceptonomiID = value; OnPropertyChanged("conceptonomiID"); }
        }
        
        public System.Nullable<bool> costeoauto
        {
            get { return _costeoauto; }
            set { _costeoauto = value; OnPropertyChanged("costeoauto"); }
        }
        
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        
        public System.Nullable<bool> eselectronica
        {
            get { return _eselectronica; }
            set { _eselectronica = value; OnPropertyChanged("eselectronica"); }
        }
        
        public bool imprepos
        {
            get { return _imprepos; }
            set { _imprepos = value; OnPropertyChanged("imprepos"); }
        }
        
        public string estadoc
        {
            get { return _estadoc; }
            set { _estadoc = value; OnPropertyChanged("estadoc"); }
        }
        
        public bool aplicaivaasumido
        {
            get { return _aplicaivaasumido; }
            set { _aplicaivaasumido = value; OnPropertyChanged("aplicaivaasumido"); }
        }
        
        public System.Nullable<System.DateTime> resolfechahasta
        {
            get { return _resolfechahasta; }
            set { _resolfechahasta = value; OnPropertyChanged("resolfechahasta"); }
        }
        
        public string resolclaveelectro
        {
            get { return _resolclaveelectro; }
            set { _resolclaveelectro = value; OnPropertyChanged("resolclaveelectro"); }
        }
        
        public bool contingenciafe
        {
            get { return _contingenciafe; }
            set { _contingenciafe = value; OnPropertyChanged("contingenciafe"); }
        }
        
        public bool retefuenteasumida
        {
            get { return _retefuenteasumida; }
            set { _retefuenteasumida = value; OnPropertyChanged("retefuenteasumida"); }
        }
        
        public bool srcopiafpagodesdepe
        {
            get { return _srcopiafpagodesdepe; }
            set { _srcopiafpagodesdepe = value; OnPropertyChanged("srcopiafpagodesdepe"); }
        }
        
        public string clienteventaID
        {
            get { return _clienteventaID; }
            set { _clienteventaID = value; OnPropertyChanged("clienteventaID"); }
        }
        
        public bool validarccostoobligatorio
        {
            get { return _validarccostoobligatorio; }
            set { _validarccostoobligatorio = value; OnPropertyChanged("validarccostoobligatorio"); }
        }

        public virtual System.Collections.Generic.ICollection<cajapos> cajapos_tipodoc1ID
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cajapos_tipodoc1ID);
            set => _cajapos_tipodoc1ID = value;
        }
        public virtual System.Collections.Generic.ICollection<cajapos> cajapos_tipodoc2ID
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cajapos_tipodoc2ID);
            set => _cajapos_tipodoc2ID = value;
        }
        public virtual System.Collections.Generic.ICollection<conceptonov> conceptonov
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _conceptonov);
            set => _conceptonov = value;
        }
        public virtual System.Collections.Generic.ICollection<condicionpromo> condicionpromos
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _condicionpromos);
            set => _condicionpromos = value;
        }
        public virtual System.Collections.Generic.ICollection<ctasflu> ctasflus
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _ctasflus);
            set => _ctasflus = value;
        }
        public virtual System.Collections.Generic.ICollection<documento_aux> documento_aux
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _documento_aux);
            set => _documento_aux = value;
        }
        public virtual System.Collections.Generic.ICollection<documento> documentos
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _documentos);
            set => _documentos = value;
        }
        public virtual System.Collections.Generic.ICollection<regla> reglas
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _reglas);
            set => _reglas = value;
        }
        public virtual System.Collections.Generic.ICollection<rptdef> rptdef
        {
            get => ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _rptdef);
            set => _rptdef = value;
        }
        public virtual areadatos areadatos
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID))
                    return _areadatos;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _areadatos);
            }
            set => _areadatos = value;
        }
        public virtual bodega bodega
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID))
                    return _bodega;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _bodega);
            }
            set => _bodega = value;
        }
        public virtual bodega bodega2
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_bodega2?.codigo, bodega2ID))
                    return _bodega2;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _bodega2);
            }
            set => _bodega2 = value;
        }
        public virtual ccosto ccosto
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID))
                    return _ccosto;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _ccosto);
            }
            set => _ccosto = value;
        }
        public virtual concepto concepto
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_concepto?.codigo, conceptoID))
                    return _concepto;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _concepto);
            }
            set => _concepto = value;
        }
        public virtual conceptonomina conceptonomina
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_conceptonomina?.codigo, conceptonomiID))
                    return _conceptonomina;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _conceptonomina);
            }
            set => _conceptonomina = value;
        }
        public virtual cuenta cuenta_ctaID1
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_cuenta_ctaID1?.codigo, ctaID1))
                    return _cuenta_ctaID1;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cuenta_ctaID1);
            }
            set => _cuenta_ctaID1 = value;
        }
        public virtual cuenta cuenta_ctaID2
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_cuenta_ctaID2?.codigo, ctaID2))
                    return _cuenta_ctaID2;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cuenta_ctaID2);
            }
            set => _cuenta_ctaID2 = value;
        }
        public virtual cuenta cuenta_ctaID3
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_cuenta_ctaID3?.codigo, ctaID3))
                    return _cuenta_ctaID3;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cuenta_ctaID3);
            }
            set => _cuenta_ctaID3 = value;
        }
        public virtual cuenta cuenta_ctaID4
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_cuenta_ctaID4?.codigo, ctaID4))
                    return _cuenta_ctaID4;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _cuenta_ctaID4);
            }
            set => _cuenta_ctaID4 = value;
        }
        public virtual empresa empresa
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa);
            }
            set => _empresa = value;
        }
        public virtual fpago fpago
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID))
                    return _fpago;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _fpago);
            }
            set => _fpago = value;
        }
        public virtual fpago fpagoexclu
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_fpagoexclu?.codigo, fpagoexcluID))
                    return _fpagoexclu;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _fpagoexclu);
            }
            set => _fpagoexclu = value;
        }
        public virtual listprecio listprecio
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_listprecio?.codigo, listprecioID))
                    return _listprecio;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _listprecio);
            }
            set => _listprecio = value;
        }
        public virtual tarete tarete
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_tarete?.codigo, tareteID))
                    return _tarete;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _tarete);
            }
            set => _tarete = value;
        }
        public virtual tarete tareteiva
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_tareteiva?.codigo, tareteIvaID))
                    return _tareteiva;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _tareteiva);
            }
            set => _tareteiva = value;
        }
        public virtual tercero clienteventa
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_clienteventa?.id, clienteventaID))
                    return _clienteventa;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _clienteventa);
            }
            set => _clienteventa = value;
        }
        public virtual tercero tercero
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_tercero?.id, terceroID))
                    return _tercero;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _tercero);
            }
            set => _tercero = value;
        }
        public virtual tercero vendedor
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_vendedor?.id, vendedorID))
                    return _vendedor;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _vendedor);
            }
            set => _vendedor = value;
        }
        public virtual tipodocgrupo tipodocgrupo
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_tipodocgrupo?.codigo, tipodocgrupoID))
                    return _tipodocgrupo;
                return ERP.Entities.Extensions.PocoLoadingExtensions.Load(LazyLoader, this, ref _tipodocgrupo);
            }
            set => _tipodocgrupo = value;
        }
        #endregion
        public tipodoc()
        {
            this.cajapos_tipodoc1ID = new System.Collections.Generic.HashSet<cajapos>();
            this.cajapos_tipodoc2ID = new System.Collections.Generic.HashSet<cajapos>();
            this.conceptonov = new System.Collections.Generic.HashSet<conceptonov>();
            this.condicionpromos = new System.Collections.Generic.HashSet<condicionpromo>();
            this.ctasflus = new System.Collections.Generic.HashSet<ctasflu>();
            this.documentos = new System.Collections.Generic.HashSet<documento>();
            this.documento_aux = new System.Collections.Generic.HashSet<documento_aux>();
            this.reglas = new System.Collections.Generic.HashSet<regla>();
            this.rptdef = new System.Collections.Generic.HashSet<rptdef>();
            InitializePartial();
        }
        
        #region Instance Metthods

        private void InitializePartial()
        {
            this.tipotraslcuenta = ERP.Constants.TiposTraslcuenta.General.Codigo;
        }

        public override string ToString()
        {
            return codigo + "    " + nombre;
        }
        #endregion
    }

#pragma warning restore 1591
}
