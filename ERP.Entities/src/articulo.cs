/*
 * Holds one article record as a bindable object. Scalar columns are plain properties whose setters
 * store the value and then call OnPropertyChanged with the property's name. Related records are
 * virtual navigation properties backed by private fields, and every getter passes its field by ref
 * to the Load extension on the injected LazyLoader delegate. Most single-valued getters first ask
 * ShoudLoadNavigationProperty, handing it the cached object's key and the matching foreign-key
 * property, and return the cached field untouched when it answers false. Collection navigations
 * start as empty HashSets from the parameterless constructor. The two packaging helpers at the end
 * read presentaciones, so they go through that getter and its loading path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities;

/// <summary>
/// Gets OnPropertyChanged from BindableBase. Every scalar setter here calls it unconditionally,
/// with no comparison against the old value, so assigning an equal value still produces a call.
/// </summary>
public class articulo : BindableBase
{
	/// <summary>
	/// Chains to the parameterless constructor first, so every collection field already holds an
	/// empty HashSet before LazyLoader is assigned. Those setters write fields directly and never
	/// read LazyLoader, so this order causes no access to an unset delegate.
	/// </summary>
	public articulo(Action<object, string> lazyLoader)
		: this()
	{
		LazyLoader = lazyLoader;
	}

	/// <summary>
	/// Passed to Load by every navigation getter. Nothing in this class assigns it except the
	/// constructor taking lazyLoader, so an object built with the parameterless constructor keeps
	/// it null while its getters still call Load on it.
	/// </summary>
	private Action<object, string> LazyLoader { get; set; }

	private string _codigo;

	/// <summary>
	/// Also serves as the key other articles point at: the producto getter compares a cached
	/// article's codigo with productoID. ToString prints it first.
	/// </summary>
	public string codigo
	{
		get
		{
			return _codigo;
		}
		set
		{
			_codigo = value;
			// The name is a string literal rather than nameof, so renaming a property without
			// editing its literal leaves OnPropertyChanged receiving the old name. The same holds
			// for every setter below.
			OnPropertyChanged("codigo");
		}
	}

	private string _tipo;

	public string tipo
	{
		get
		{
			return _tipo;
		}
		set
		{
			_tipo = value;
			OnPropertyChanged("tipo");
		}
	}

	private string _productoID;

	/// <summary>
	/// Foreign key read by the producto getter. Setting it does not clear _producto, so the next
	/// read of producto hands ShoudLoadNavigationProperty the old cached article's codigo together
	/// with this new value. The same applies to every foreign-key property below.
	/// </summary>
	public string productoID
	{
		get
		{
			return _productoID;
		}
		set
		{
			_productoID = value;
			OnPropertyChanged("productoID");
		}
	}

	private string _codigo2;

	public string codigo2
	{
		get
		{
			return _codigo2;
		}
		set
		{
			_codigo2 = value;
			OnPropertyChanged("codigo2");
		}
	}

	private string _refprovee;

	public string refprovee
	{
		get
		{
			return _refprovee;
		}
		set
		{
			_refprovee = value;
			OnPropertyChanged("refprovee");
		}
	}

	private bool _inactivo;

	public bool inactivo
	{
		get
		{
			return _inactivo;
		}
		set
		{
			_inactivo = value;
			OnPropertyChanged("inactivo");
		}
	}

	private string _detalle;

	public string detalle
	{
		get
		{
			return _detalle;
		}
		set
		{
			_detalle = value;
			OnPropertyChanged("detalle");
		}
	}

	private string _nombrepres;

	public string nombrepres
	{
		get
		{
			return _nombrepres;
		}
		set
		{
			_nombrepres = value;
			OnPropertyChanged("nombrepres");
		}
	}

	private string _observa;

	public string observa
	{
		get
		{
			return _observa;
		}
		set
		{
			_observa = value;
			OnPropertyChanged("observa");
		}
	}

	private string _lineaID;

	public string lineaID
	{
		get
		{
			return _lineaID;
		}
		set
		{
			_lineaID = value;
			OnPropertyChanged("lineaID");
		}
	}

	private string _marcaID;

	public string marcaID
	{
		get
		{
			return _marcaID;
		}
		set
		{
			_marcaID = value;
			OnPropertyChanged("marcaID");
		}
	}

	private string _ccostoID;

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

	private string _grupoctasID;

	public string grupoctasID
	{
		get
		{
			return _grupoctasID;
		}
		set
		{
			_grupoctasID = value;
			OnPropertyChanged("grupoctasID");
		}
	}

	private string _tarivaID;

	public string tarivaID
	{
		get
		{
			return _tarivaID;
		}
		set
		{
			_tarivaID = value;
			OnPropertyChanged("tarivaID");
		}
	}

	private string _grupoID;

	public string grupoID
	{
		get
		{
			return _grupoID;
		}
		set
		{
			_grupoID = value;
			OnPropertyChanged("grupoID");
		}
	}

	private decimal _impoconsumo;

	public decimal impoconsumo
	{
		get
		{
			return _impoconsumo;
		}
		set
		{
			_impoconsumo = value;
			OnPropertyChanged("impoconsumo");
		}
	}

	private string _anexo;

	public string anexo
	{
		get
		{
			return _anexo;
		}
		set
		{
			_anexo = value;
			OnPropertyChanged("anexo");
		}
	}

	private decimal _peso;

	public decimal peso
	{
		get
		{
			return _peso;
		}
		set
		{
			_peso = value;
			OnPropertyChanged("peso");
		}
	}

	private decimal _ultcosto;

	public decimal ultcosto
	{
		get
		{
			return _ultcosto;
		}
		set
		{
			_ultcosto = value;
			OnPropertyChanged("ultcosto");
		}
	}

	/// <summary>
	/// No check keeps minimo at or below maximo. Either setter accepts any decimal, including
	/// negatives.
	/// </summary>
	private decimal _minimo;

	public decimal minimo
	{
		get
		{
			return _minimo;
		}
		set
		{
			_minimo = value;
			OnPropertyChanged("minimo");
		}
	}

	private decimal _maximo;

	public decimal maximo
	{
		get
		{
			return _maximo;
		}
		set
		{
			_maximo = value;
			OnPropertyChanged("maximo");
		}
	}

	private string _categoria;

	public string categoria
	{
		get
		{
			return _categoria;
		}
		set
		{
			_categoria = value;
			OnPropertyChanged("categoria");
		}
	}

	private string _color;

	public string color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
			OnPropertyChanged("color");
		}
	}

	private string _modifipor;

	public string modifipor
	{
		get
		{
			return _modifipor;
		}
		set
		{
			_modifipor = value;
			OnPropertyChanged("modifipor");
		}
	}

	private DateTime? _fupdate;

	public DateTime? fupdate
	{
		get
		{
			return _fupdate;
		}
		set
		{
			_fupdate = value;
			OnPropertyChanged("fupdate");
		}
	}

	private DateTime? _fcreo;

	public DateTime? fcreo
	{
		get
		{
			return _fcreo;
		}
		set
		{
			_fcreo = value;
			OnPropertyChanged("fcreo");
		}
	}

	private string _creadopor;

	public string creadopor
	{
		get
		{
			return _creadopor;
		}
		set
		{
			_creadopor = value;
			OnPropertyChanged("creadopor");
		}
	}

	/// <summary>
	/// The setter stores the given array reference without copying it. Later changes to that
	/// array's contents therefore show through this property without any OnPropertyChanged call.
	/// </summary>
	private byte[] _versionfila;

	public byte[] versionfila
	{
		get
		{
			return _versionfila;
		}
		set
		{
			_versionfila = value;
			OnPropertyChanged("versionfila");
		}
	}

	/// <summary>
	/// Foreign key behind the cuenta navigation, compared there with the cached cuenta's codigo.
	/// Its name does not follow the navigation's name, so the two must be kept in step by hand.
	/// </summary>
	private string _ctainvenID;

	public string ctainvenID
	{
		get
		{
			return _ctainvenID;
		}
		set
		{
			_ctainvenID = value;
			OnPropertyChanged("ctainvenID");
		}
	}

	private DateTime? _fechacostomanual;

	public DateTime? fechacostomanual
	{
		get
		{
			return _fechacostomanual;
		}
		set
		{
			_fechacostomanual = value;
			OnPropertyChanged("fechacostomanual");
		}
	}

	private bool _cantpeso;

	public bool cantpeso
	{
		get
		{
			return _cantpeso;
		}
		set
		{
			_cantpeso = value;
			OnPropertyChanged("cantpeso");
		}
	}

	private decimal _factorpeso;

	public decimal factorpeso
	{
		get
		{
			return _factorpeso;
		}
		set
		{
			_factorpeso = value;
			OnPropertyChanged("factorpeso");
		}
	}

	private string _ubica;

	public string ubica
	{
		get
		{
			return _ubica;
		}
		set
		{
			_ubica = value;
			OnPropertyChanged("ubica");
		}
	}

	private string _codigo3;

	public string codigo3
	{
		get
		{
			return _codigo3;
		}
		set
		{
			_codigo3 = value;
			OnPropertyChanged("codigo3");
		}
	}

	/// <summary>
	/// Non-nullable int, so an unset value is 0, not null. The empresa getter passes it to
	/// ShoudLoadNavigationProperty alongside the cached empresa's id.
	/// </summary>
	private int _empresaID;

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

	private bool _nocosteauto;

	public bool nocosteauto
	{
		get
		{
			return _nocosteauto;
		}
		set
		{
			_nocosteauto = value;
			OnPropertyChanged("nocosteauto");
		}
	}

	private string _anexo2;

	public string anexo2
	{
		get
		{
			return _anexo2;
		}
		set
		{
			_anexo2 = value;
			OnPropertyChanged("anexo2");
		}
	}

	private string _partarancel;

	public string partarancel
	{
		get
		{
			return _partarancel;
		}
		set
		{
			_partarancel = value;
			OnPropertyChanged("partarancel");
		}
	}

	private string _tiposerv;

	public string tiposerv
	{
		get
		{
			return _tiposerv;
		}
		set
		{
			_tiposerv = value;
			OnPropertyChanged("tiposerv");
		}
	}

	/// <summary>
	/// Nullable long. The articulobase getter passes it as is, null included, to
	/// ShoudLoadNavigationProperty.
	/// </summary>
	private long? _articulobaseID;

	public long? articulobaseID
	{
		get
		{
			return _articulobaseID;
		}
		set
		{
			_articulobaseID = value;
			OnPropertyChanged("articulobaseID");
		}
	}

	private decimal _profundidad;

	public decimal profundidad
	{
		get
		{
			return _profundidad;
		}
		set
		{
			_profundidad = value;
			OnPropertyChanged("profundidad");
		}
	}

	private decimal _ancho;

	public decimal ancho
	{
		get
		{
			return _ancho;
		}
		set
		{
			_ancho = value;
			OnPropertyChanged("ancho");
		}
	}

	private decimal _alto;

	public decimal alto
	{
		get
		{
			return _alto;
		}
		set
		{
			_alto = value;
			OnPropertyChanged("alto");
		}
	}

	/// <summary>
	/// Stored independently: nothing here derives it from profundidad, ancho and alto. Changing
	/// those three leaves volumen as it was.
	/// </summary>
	private decimal _volumen;

	public decimal volumen
	{
		get
		{
			return _volumen;
		}
		set
		{
			_volumen = value;
			OnPropertyChanged("volumen");
		}
	}

	/// <summary>
	/// Stored independently of cajaspormanto and mantosporestiba. No code here keeps it equal to
	/// their product.
	/// </summary>
	private int _cajasporestiba;

	public int cajasporestiba
	{
		get
		{
			return _cajasporestiba;
		}
		set
		{
			_cajasporestiba = value;
			OnPropertyChanged("cajasporestiba");
		}
	}

	private int _cajaspormanto;

	public int cajaspormanto
	{
		get
		{
			return _cajaspormanto;
		}
		set
		{
			_cajaspormanto = value;
			OnPropertyChanged("cajaspormanto");
		}
	}

	private int _mantosporestiba;

	public int mantosporestiba
	{
		get
		{
			return _mantosporestiba;
		}
		set
		{
			_mantosporestiba = value;
			OnPropertyChanged("mantosporestiba");
		}
	}

	private string _clasificacionabc;

	public string clasificacionabc
	{
		get
		{
			return _clasificacionabc;
		}
		set
		{
			_clasificacionabc = value;
			OnPropertyChanged("clasificacionabc");
		}
	}

	private string _tipoentradaalmacen;

	public string tipoentradaalmacen
	{
		get
		{
			return _tipoentradaalmacen;
		}
		set
		{
			_tipoentradaalmacen = value;
			OnPropertyChanged("tipoentradaalmacen");
		}
	}

	/// <summary>
	/// caduca, tipocaducidadID and difdiascaducidad are set separately, and no setter here keeps
	/// them consistent with one another.
	/// </summary>
	private bool _caduca;

	public bool caduca
	{
		get
		{
			return _caduca;
		}
		set
		{
			_caduca = value;
			OnPropertyChanged("caduca");
		}
	}

	private string _areapickaltura;

	public string areapickaltura
	{
		get
		{
			return _areapickaltura;
		}
		set
		{
			_areapickaltura = value;
			OnPropertyChanged("areapickaltura");
		}
	}

	private string _seccionpickaltura;

	public string seccionpickaltura
	{
		get
		{
			return _seccionpickaltura;
		}
		set
		{
			_seccionpickaltura = value;
			OnPropertyChanged("seccionpickaltura");
		}
	}

	private short _difdiascaducidad;

	public short difdiascaducidad
	{
		get
		{
			return _difdiascaducidad;
		}
		set
		{
			_difdiascaducidad = value;
			OnPropertyChanged("difdiascaducidad");
		}
	}

	/// <summary>
	/// Nullable key of the arttipocaducidad navigation. The navigation's name differs from this
	/// property's.
	/// </summary>
	private int? _tipocaducidadID;

	public int? tipocaducidadID
	{
		get
		{
			return _tipocaducidadID;
		}
		set
		{
			_tipocaducidadID = value;
			OnPropertyChanged("tipocaducidadID");
		}
	}

	private string _unidaddemedida;

	public string unidaddemedida
	{
		get
		{
			return _unidaddemedida;
		}
		set
		{
			_unidaddemedida = value;
			OnPropertyChanged("unidaddemedida");
		}
	}

	private int _entidadderivada;

	public int entidadderivada
	{
		get
		{
			return _entidadderivada;
		}
		set
		{
			_entidadderivada = value;
			OnPropertyChanged("entidadderivada");
		}
	}

	private string _codigoext;

	public string codigoext
	{
		get
		{
			return _codigoext;
		}
		set
		{
			_codigoext = value;
			OnPropertyChanged("codigoext");
		}
	}

	private string _nombrecorto;

	public string nombrecorto
	{
		get
		{
			return _nombrecorto;
		}
		set
		{
			_nombrecorto = value;
			OnPropertyChanged("nombrecorto");
		}
	}

	private string _obsgarantia;

	public string obsgarantia
	{
		get
		{
			return _obsgarantia;
		}
		set
		{
			_obsgarantia = value;
			OnPropertyChanged("obsgarantia");
		}
	}

	private bool _despachodirecto;

	public bool despachodirecto
	{
		get
		{
			return _despachodirecto;
		}
		set
		{
			_despachodirecto = value;
			OnPropertyChanged("despachodirecto");
		}
	}

	private bool _permitedevol;

	public bool permitedevol
	{
		get
		{
			return _permitedevol;
		}
		set
		{
			_permitedevol = value;
			OnPropertyChanged("permitedevol");
		}
	}

	private DateTime? _fechainivig;

	public DateTime? fechainivig
	{
		get
		{
			return _fechainivig;
		}
		set
		{
			_fechainivig = value;
			OnPropertyChanged("fechainivig");
		}
	}

	/// <summary>
	/// No check keeps fechafinvig after fechainivig; either may be null or set alone.
	/// </summary>
	private DateTime? _fechafinvig;

	public DateTime? fechafinvig
	{
		get
		{
			return _fechafinvig;
		}
		set
		{
			_fechafinvig = value;
			OnPropertyChanged("fechafinvig");
		}
	}

	private short? _genero;

	public short? genero
	{
		get
		{
			return _genero;
		}
		set
		{
			_genero = value;
			OnPropertyChanged("genero");
		}
	}

	private bool? _esplural;

	public bool? esplural
	{
		get
		{
			return _esplural;
		}
		set
		{
			_esplural = value;
			OnPropertyChanged("esplural");
		}
	}

	private bool _esbonovalor;

	public bool esbonovalor
	{
		get
		{
			return _esbonovalor;
		}
		set
		{
			_esbonovalor = value;
			OnPropertyChanged("esbonovalor");
		}
	}

	private bool _altocosto;

	public bool altocosto
	{
		get
		{
			return _altocosto;
		}
		set
		{
			_altocosto = value;
			OnPropertyChanged("altocosto");
		}
	}

	private bool _facturarconpreciokit;

	public bool facturarconpreciokit
	{
		get
		{
			return _facturarconpreciokit;
		}
		set
		{
			_facturarconpreciokit = value;
			OnPropertyChanged("facturarconpreciokit");
		}
	}

	/// <summary>
	/// Foreign key for the tarete navigation, compared there with the cached tarete's codigo.
	/// </summary>
	private string _tareterentaID;

	public string tareterentaID
	{
		get
		{
			return _tareterentaID;
		}
		set
		{
			_tareterentaID = value;
			OnPropertyChanged("tareterentaID");
		}
	}

	/// <summary>
	/// Nullable key of the grupoimpto navigation, compared there with the related object's Id
	/// property.
	/// </summary>
	private int? _grupoimptoID;

	public int? grupoimptoID
	{
		get
		{
			return _grupoimptoID;
		}
		set
		{
			_grupoimptoID = value;
			OnPropertyChanged("grupoimptoID");
		}
	}

	private decimal _vrunitibua;

	public decimal vrunitibua
	{
		get
		{
			return _vrunitibua;
		}
		set
		{
			_vrunitibua = value;
			OnPropertyChanged("vrunitibua");
		}
	}

	private int? _clasepremio;

	public int? clasepremio
	{
		get
		{
			return _clasepremio;
		}
		set
		{
			_clasepremio = value;
			OnPropertyChanged("clasepremio");
		}
	}

	private string _atributocolor;

	public string atributocolor
	{
		get
		{
			return _atributocolor;
		}
		set
		{
			_atributocolor = value;
			OnPropertyChanged("atributocolor");
		}
	}

	private string _atributogenero;

	public string atributogenero
	{
		get
		{
			return _atributogenero;
		}
		set
		{
			_atributogenero = value;
			OnPropertyChanged("atributogenero");
		}
	}

	private string _atrinutomanga;

	public string atrinutomanga
	{
		get
		{
			return _atrinutomanga;
		}
		set
		{
			_atrinutomanga = value;
			OnPropertyChanged("atrinutomanga");
		}
	}

	private string _atributomarca;

	public string atributomarca
	{
		get
		{
			return _atributomarca;
		}
		set
		{
			_atributomarca = value;
			OnPropertyChanged("atributomarca");
		}
	}

	private string _atributoopcion;

	public string atributoopcion
	{
		get
		{
			return _atributoopcion;
		}
		set
		{
			_atributoopcion = value;
			OnPropertyChanged("atributoopcion");
		}
	}

	private string _atributootros;

	public string atributootros
	{
		get
		{
			return _atributootros;
		}
		set
		{
			_atributootros = value;
			OnPropertyChanged("atributootros");
		}
	}

	private string _atributotalla;

	public string atributotalla
	{
		get
		{
			return _atributotalla;
		}
		set
		{
			_atributotalla = value;
			OnPropertyChanged("atributotalla");
		}
	}

	private string _atributotipo;

	public string atributotipo
	{
		get
		{
			return _atributotipo;
		}
		set
		{
			_atributotipo = value;
			OnPropertyChanged("atributotipo");
		}
	}

	/// <summary>
	/// Backing fields for the navigations below. Getters pass them by ref to Load, so the loader
	/// can replace a field's contents in place. Setters write them with no OnPropertyChanged call,
	/// unlike the scalar properties above.
	/// </summary>
	private costeo_artstmp _costeo_artstmp;

	private ICollection<artcostoarticulo> _artcostoarticulos;

	private ICollection<artgrupoctasvigencia> _artgrupoctasvigencias;

	private ICollection<arthistocompra> _arthistocompras;

	private ICollection<articulo> _productos;

	private ICollection<articuloarttag> _articuloarttags;

	private ICollection<articulorelacion> _articulorelaciones_articulo1ID;

	private ICollection<articulorelacion> _articulorelaciones_articulo2ID;

	private ICollection<artkit> _artkits_articuloID;

	private ICollection<artkit> _artkits_kitID;

	private ICollection<artsfavoritovend> _artsfavoritovend;

	private ICollection<artsmodelopre> _artsmodelopres;

	private ICollection<artspromo> _artspromos;

	private ICollection<codbar> _codbares;

	private ICollection<condicionpromo> _condicionpromos;

	private ICollection<consservicio> _consservicios;

	private ICollection<costoart> _costoarts;

	private ICollection<favrecurrplantilladetalle> _favrecurrplantilladetalles_articuloID;

	private ICollection<favrecurrplantilladetalle> _favrecurrplantilladetalles_recursoID;

	private ICollection<gsitpedidoservicio> _gsitpedidoservicios;

	private ICollection<gsobjetoservicio> _gsobjetoservicios;

	private ICollection<imagenarticulo> _imagenarticulos;

	private ICollection<invenfisdet> _invenfisdets;

	private ICollection<inventdimcombinacion> _inventdimcombinaciones;

	private ICollection<itart_aux> _itart_aux;

	private ICollection<itart> _itarts;

	private ICollection<itart> _itarts_productoID;

	private ICollection<itcontab_aux> _itcontab_aux;

	private ICollection<itcontab> _itcontabs;

	private ICollection<itemscambio> _itemscambios;

	private ICollection<itinvent> _itinvents;

	private ICollection<licrecurso> _licrecursos;

	private ICollection<limitepromo> _limitepromos;

	private ICollection<metaitem> _metaitems;

	private ICollection<pediprovdet> _pediprovdets;

	private ICollection<precio> _precios;

	private ICollection<presentacion> _presentaciones;

	private ICollection<productloyaltyprogram> _productloyaltyprograms;

	private ICollection<provart> _provarts;

	private ICollection<reglaart> _reglaarts;

	private ICollection<reglapuntos> _reglapuntos;

	private ICollection<seguimientoimagen> _seguimientoimagenes;

	private ICollection<separado> _separados;

	private articulo _producto;

	private articulobase _articulobase;

	private arttipocaducidad _arttipocaducidad;

	private ccosto _ccosto;

	private cuenta _cuenta;

	private empresa _empresa;

	private grupo _grupo;

	private grupoctas _grupoctas;

	private grupoimpto _grupoimpto;

	private linea _linea;

	private marca _marca;

	private tarete _tarete;

	private tariva _tariva;
	/// <summary>
	/// Unlike the other single-valued navigations, this getter has no ShoudLoadNavigationProperty
	/// guard and calls Load on every read. The parameterless constructor leaves its field null.
	/// </summary>
	public virtual costeo_artstmp costeo_artstmp
	{
		get
		{
			return LazyLoader.Load(this, ref _costeo_artstmp);
		}
		set
		{
			_costeo_artstmp = value;
		}
	}

	/// <summary>
	/// Collection getters always go through Load with the current field. That field holds the
	/// constructor's empty HashSet until a setter replaces it, and a setter may also assign null,
	/// which Load would then receive.
	/// </summary>
	public virtual ICollection<artcostoarticulo> artcostoarticulos
	{
		get
		{
			return LazyLoader.Load(this, ref _artcostoarticulos);
		}
		set
		{
			_artcostoarticulos = value;
		}
	}

	public virtual ICollection<artgrupoctasvigencia> artgrupoctasvigencias
	{
		get
		{
			return LazyLoader.Load(this, ref _artgrupoctasvigencias);
		}
		set
		{
			_artgrupoctasvigencias = value;
		}
	}

	public virtual ICollection<arthistocompra> arthistocompras
	{
		get
		{
			return LazyLoader.Load(this, ref _arthistocompras);
		}
		set
		{
			_arthistocompras = value;
		}
	}

	/// <summary>
	/// Holds objects of this same class. The constructor gives each instance its own new HashSet,
	/// so no two articles share this or any other collection.
	/// </summary>
	public virtual ICollection<articulo> productos
	{
		get
		{
			return LazyLoader.Load(this, ref _productos);
		}
		set
		{
			_productos = value;
		}
	}

	public virtual ICollection<articuloarttag> articuloarttags
	{
		get
		{
			return LazyLoader.Load(this, ref _articuloarttags);
		}
		set
		{
			_articuloarttags = value;
		}
	}

	/// <summary>
	/// Paired with articulorelaciones_articulo2ID: same element type but separate backing fields
	/// and sets, so adding to one never changes the other. The artkits, favrecurrplantilladetalles
	/// and itarts pairs are split the same way.
	/// </summary>
	public virtual ICollection<articulorelacion> articulorelaciones_articulo1ID
	{
		get
		{
			return LazyLoader.Load(this, ref _articulorelaciones_articulo1ID);
		}
		set
		{
			_articulorelaciones_articulo1ID = value;
		}
	}

	public virtual ICollection<articulorelacion> articulorelaciones_articulo2ID
	{
		get
		{
			return LazyLoader.Load(this, ref _articulorelaciones_articulo2ID);
		}
		set
		{
			_articulorelaciones_articulo2ID = value;
		}
	}

	public virtual ICollection<artkit> artkits_articuloID
	{
		get
		{
			return LazyLoader.Load(this, ref _artkits_articuloID);
		}
		set
		{
			_artkits_articuloID = value;
		}
	}

	public virtual ICollection<artkit> artkits_kitID
	{
		get
		{
			return LazyLoader.Load(this, ref _artkits_kitID);
		}
		set
		{
			_artkits_kitID = value;
		}
	}

	public virtual ICollection<artsfavoritovend> artsfavoritovend
	{
		get
		{
			return LazyLoader.Load(this, ref _artsfavoritovend);
		}
		set
		{
			_artsfavoritovend = value;
		}
	}

	public virtual ICollection<artsmodelopre> artsmodelopres
	{
		get
		{
			return LazyLoader.Load(this, ref _artsmodelopres);
		}
		set
		{
			_artsmodelopres = value;
		}
	}

	public virtual ICollection<artspromo> artspromos
	{
		get
		{
			return LazyLoader.Load(this, ref _artspromos);
		}
		set
		{
			_artspromos = value;
		}
	}

	public virtual ICollection<codbar> codbares
	{
		get
		{
			return LazyLoader.Load(this, ref _codbares);
		}
		set
		{
			_codbares = value;
		}
	}

	public virtual ICollection<condicionpromo> condicionpromos
	{
		get
		{
			return LazyLoader.Load(this, ref _condicionpromos);
		}
		set
		{
			_condicionpromos = value;
		}
	}

	public virtual ICollection<consservicio> consservicios
	{
		get
		{
			return LazyLoader.Load(this, ref _consservicios);
		}
		set
		{
			_consservicios = value;
		}
	}

	public virtual ICollection<costoart> costoarts
	{
		get
		{
			return LazyLoader.Load(this, ref _costoarts);
		}
		set
		{
			_costoarts = value;
		}
	}

	public virtual ICollection<favrecurrplantilladetalle> favrecurrplantilladetalles_articuloID
	{
		get
		{
			return LazyLoader.Load(this, ref _favrecurrplantilladetalles_articuloID);
		}
		set
		{
			_favrecurrplantilladetalles_articuloID = value;
		}
	}

	public virtual ICollection<favrecurrplantilladetalle> favrecurrplantilladetalles_recursoID
	{
		get
		{
			return LazyLoader.Load(this, ref _favrecurrplantilladetalles_recursoID);
		}
		set
		{
			_favrecurrplantilladetalles_recursoID = value;
		}
	}

	public virtual ICollection<gsitpedidoservicio> gsitpedidoservicios
	{
		get
		{
			return LazyLoader.Load(this, ref _gsitpedidoservicios);
		}
		set
		{
			_gsitpedidoservicios = value;
		}
	}

	public virtual ICollection<gsobjetoservicio> gsobjetoservicios
	{
		get
		{
			return LazyLoader.Load(this, ref _gsobjetoservicios);
		}
		set
		{
			_gsobjetoservicios = value;
		}
	}

	public virtual ICollection<imagenarticulo> imagenarticulos
	{
		get
		{
			return LazyLoader.Load(this, ref _imagenarticulos);
		}
		set
		{
			_imagenarticulos = value;
		}
	}

	public virtual ICollection<invenfisdet> invenfisdets
	{
		get
		{
			return LazyLoader.Load(this, ref _invenfisdets);
		}
		set
		{
			_invenfisdets = value;
		}
	}

	public virtual ICollection<inventdimcombinacion> inventdimcombinaciones
	{
		get
		{
			return LazyLoader.Load(this, ref _inventdimcombinaciones);
		}
		set
		{
			_inventdimcombinaciones = value;
		}
	}

	public virtual ICollection<itart_aux> itart_aux
	{
		get
		{
			return LazyLoader.Load(this, ref _itart_aux);
		}
		set
		{
			_itart_aux = value;
		}
	}

	public virtual ICollection<itart> itarts
	{
		get
		{
			return LazyLoader.Load(this, ref _itarts);
		}
		set
		{
			_itarts = value;
		}
	}

	public virtual ICollection<itart> itarts_productoID
	{
		get
		{
			return LazyLoader.Load(this, ref _itarts_productoID);
		}
		set
		{
			_itarts_productoID = value;
		}
	}

	public virtual ICollection<itcontab_aux> itcontab_aux
	{
		get
		{
			return LazyLoader.Load(this, ref _itcontab_aux);
		}
		set
		{
			_itcontab_aux = value;
		}
	}

	public virtual ICollection<itcontab> itcontabs
	{
		get
		{
			return LazyLoader.Load(this, ref _itcontabs);
		}
		set
		{
			_itcontabs = value;
		}
	}

	public virtual ICollection<itemscambio> itemscambios
	{
		get
		{
			return LazyLoader.Load(this, ref _itemscambios);
		}
		set
		{
			_itemscambios = value;
		}
	}

	public virtual ICollection<itinvent> itinvents
	{
		get
		{
			return LazyLoader.Load(this, ref _itinvents);
		}
		set
		{
			_itinvents = value;
		}
	}

	public virtual ICollection<licrecurso> licrecursos
	{
		get
		{
			return LazyLoader.Load(this, ref _licrecursos);
		}
		set
		{
			_licrecursos = value;
		}
	}

	public virtual ICollection<limitepromo> limitepromos
	{
		get
		{
			return LazyLoader.Load(this, ref _limitepromos);
		}
		set
		{
			_limitepromos = value;
		}
	}

	public virtual ICollection<metaitem> metaitems
	{
		get
		{
			return LazyLoader.Load(this, ref _metaitems);
		}
		set
		{
			_metaitems = value;
		}
	}

	public virtual ICollection<pediprovdet> pediprovdets
	{
		get
		{
			return LazyLoader.Load(this, ref _pediprovdets);
		}
		set
		{
			_pediprovdets = value;
		}
	}

	public virtual ICollection<precio> precios
	{
		get
		{
			return LazyLoader.Load(this, ref _precios);
		}
		set
		{
			_precios = value;
		}
	}

	/// <summary>
	/// Read by GetCantEmbalaje and GetFactorEmbalaje, which search it for the entry flagged
	/// esembalaje. Reading it from either helper runs this getter's Load call.
	/// </summary>
	public virtual ICollection<presentacion> presentaciones
	{
		get
		{
			return LazyLoader.Load(this, ref _presentaciones);
		}
		set
		{
			_presentaciones = value;
		}
	}

	public virtual ICollection<productloyaltyprogram> productloyaltyprograms
	{
		get
		{
			return LazyLoader.Load(this, ref _productloyaltyprograms);
		}
		set
		{
			_productloyaltyprograms = value;
		}
	}

	public virtual ICollection<provart> provarts
	{
		get
		{
			return LazyLoader.Load(this, ref _provarts);
		}
		set
		{
			_provarts = value;
		}
	}

	public virtual ICollection<reglaart> reglaarts
	{
		get
		{
			return LazyLoader.Load(this, ref _reglaarts);
		}
		set
		{
			_reglaarts = value;
		}
	}

	public virtual ICollection<reglapuntos> reglapuntos
	{
		get
		{
			return LazyLoader.Load(this, ref _reglapuntos);
		}
		set
		{
			_reglapuntos = value;
		}
	}

	public virtual ICollection<seguimientoimagen> seguimientoimagenes
	{
		get
		{
			return LazyLoader.Load(this, ref _seguimientoimagenes);
		}
		set
		{
			_seguimientoimagenes = value;
		}
	}

	public virtual ICollection<separado> separados
	{
		get
		{
			return LazyLoader.Load(this, ref _separados);
		}
		set
		{
			_separados = value;
		}
	}

	/// <summary>
	/// Returns the cached _producto without loading when ShoudLoadNavigationProperty answers false.
	/// That call receives the cached article's codigo, null through ?. when nothing is cached, and
	/// productoID. Otherwise Load receives the field by ref, and its result is returned.
	/// </summary>
	public virtual articulo producto
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_producto?.codigo, productoID))
			{
				return _producto;
			}
			return LazyLoader.Load(this, ref _producto);
		}
		set
		{
			_producto = value;
		}
	}

	/// <summary>
	/// Same guard as producto, but it compares the cached object's id with the nullable long
	/// articulobaseID.
	/// </summary>
	public virtual articulobase articulobase
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_articulobase?.id, articulobaseID))
			{
				return _articulobase;
			}
			return LazyLoader.Load(this, ref _articulobase);
		}
		set
		{
			_articulobase = value;
		}
	}

	/// <summary>
	/// Compares the cached id with the nullable int tipocaducidadID. This navigation's name differs
	/// from its key property's.
	/// </summary>
	public virtual arttipocaducidad arttipocaducidad
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_arttipocaducidad?.id, tipocaducidadID))
			{
				return _arttipocaducidad;
			}
			return LazyLoader.Load(this, ref _arttipocaducidad);
		}
		set
		{
			_arttipocaducidad = value;
		}
	}

	/// <summary>
	/// Compares the cached ccosto's codigo with ccostoID.
	/// </summary>
	public virtual ccosto ccosto
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID))
			{
				return _ccosto;
			}
			return LazyLoader.Load(this, ref _ccosto);
		}
		set
		{
			_ccosto = value;
		}
	}

	/// <summary>
	/// Keyed by ctainvenID rather than a property named after cuenta. Renaming either side means
	/// editing this guard too.
	/// </summary>
	public virtual cuenta cuenta
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_cuenta?.codigo, ctainvenID))
			{
				return _cuenta;
			}
			return LazyLoader.Load(this, ref _cuenta);
		}
		set
		{
			_cuenta = value;
		}
	}

	/// <summary>
	/// The foreign key is a non-nullable int, while the cached id arrives through ?. and is null
	/// when nothing is cached, so the guard receives different kinds of value on its two sides.
	/// </summary>
	public virtual empresa empresa
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
			{
				return _empresa;
			}
			return LazyLoader.Load(this, ref _empresa);
		}
		set
		{
			_empresa = value;
		}
	}

	/// <summary>
	/// Compares the cached grupo's codigo with grupoID. The grupoctas navigation below uses id
	/// instead.
	/// </summary>
	public virtual grupo grupo
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_grupo?.codigo, grupoID))
			{
				return _grupo;
			}
			return LazyLoader.Load(this, ref _grupo);
		}
		set
		{
			_grupo = value;
		}
	}

	/// <summary>
	/// Compares the cached object's id, not codigo as grupo does, with grupoctasID.
	/// </summary>
	public virtual grupoctas grupoctas
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_grupoctas?.id, grupoctasID))
			{
				return _grupoctas;
			}
			return LazyLoader.Load(this, ref _grupoctas);
		}
		set
		{
			_grupoctas = value;
		}
	}

	/// <summary>
	/// The related type's key is read as Id with a capital letter, unlike the id or codigo read by
	/// the other navigations.
	/// </summary>
	public virtual grupoimpto grupoimpto
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_grupoimpto?.Id, grupoimptoID))
			{
				return _grupoimpto;
			}
			return LazyLoader.Load(this, ref _grupoimpto);
		}
		set
		{
			_grupoimpto = value;
		}
	}

	/// <summary>
	/// Compares the cached linea's codigo with lineaID.
	/// </summary>
	public virtual linea linea
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_linea?.codigo, lineaID))
			{
				return _linea;
			}
			return LazyLoader.Load(this, ref _linea);
		}
		set
		{
			_linea = value;
		}
	}

	/// <summary>
	/// Compares the cached marca's codigo with marcaID.
	/// </summary>
	public virtual marca marca
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_marca?.codigo, marcaID))
			{
				return _marca;
			}
			return LazyLoader.Load(this, ref _marca);
		}
		set
		{
			_marca = value;
		}
	}

	/// <summary>
	/// Compares the cached tarete's codigo with tareterentaID.
	/// </summary>
	public virtual tarete tarete
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_tarete?.codigo, tareterentaID))
			{
				return _tarete;
			}
			return LazyLoader.Load(this, ref _tarete);
		}
		set
		{
			_tarete = value;
		}
	}

	/// <summary>
	/// Compares the cached tariva's codigo with tarivaID.
	/// </summary>
	public virtual tariva tariva
	{
		get
		{
			if (!ShoudLoadNavigationProperty(_tariva?.codigo, tarivaID))
			{
				return _tariva;
			}
			return LazyLoader.Load(this, ref _tariva);
		}
		set
		{
			_tariva = value;
		}
	}

	/// <summary>
	/// Gives every collection navigation its own empty HashSet through the property setters, which
	/// write the backing fields directly. Single-valued navigations, costeo_artstmp among them,
	/// stay null.
	/// </summary>
	public articulo()
	{
		// These assignments go through virtual properties. A subclass overriding one of these
		// setters would therefore have its code run from this constructor, before the subclass's
		// own constructor body.
		artcostoarticulos = new HashSet<artcostoarticulo>();
		artgrupoctasvigencias = new HashSet<artgrupoctasvigencia>();
		arthistocompras = new HashSet<arthistocompra>();
		productos = new HashSet<articulo>();
		articuloarttags = new HashSet<articuloarttag>();
		articulorelaciones_articulo1ID = new HashSet<articulorelacion>();
		articulorelaciones_articulo2ID = new HashSet<articulorelacion>();
		artkits_articuloID = new HashSet<artkit>();
		artkits_kitID = new HashSet<artkit>();
		artsfavoritovend = new HashSet<artsfavoritovend>();
		artsmodelopres = new HashSet<artsmodelopre>();
		artspromos = new HashSet<artspromo>();
		codbares = new HashSet<codbar>();
		condicionpromos = new HashSet<condicionpromo>();
		consservicios = new HashSet<consservicio>();
		costoarts = new HashSet<costoart>();
		favrecurrplantilladetalles_articuloID = new HashSet<favrecurrplantilladetalle>();
		favrecurrplantilladetalles_recursoID = new HashSet<favrecurrplantilladetalle>();
		gsitpedidoservicios = new HashSet<gsitpedidoservicio>();
		gsobjetoservicios = new HashSet<gsobjetoservicio>();
		imagenarticulos = new HashSet<imagenarticulo>();
		invenfisdets = new HashSet<invenfisdet>();
		inventdimcombinaciones = new HashSet<inventdimcombinacion>();
		itarts = new HashSet<itart>();
		itarts_productoID = new HashSet<itart>();
		itart_aux = new HashSet<itart_aux>();
		itcontabs = new HashSet<itcontab>();
		itcontab_aux = new HashSet<itcontab_aux>();
		itemscambios = new HashSet<itemscambio>();
		itinvents = new HashSet<itinvent>();
		licrecursos = new HashSet<licrecurso>();
		limitepromos = new HashSet<limitepromo>();
		metaitems = new HashSet<metaitem>();
		pediprovdets = new HashSet<pediprovdet>();
		precios = new HashSet<precio>();
		presentaciones = new HashSet<presentacion>();
		productloyaltyprograms = new HashSet<productloyaltyprogram>();
		provarts = new HashSet<provart>();
		reglaarts = new HashSet<reglaart>();
		reglapuntos = new HashSet<reglapuntos>();
		seguimientoimagenes = new HashSet<seguimientoimagen>();
		separados = new HashSet<separado>();
	}

	/// <summary>
	/// Joins codigo and detalle with two spaces, a dash and two spaces. A null part concatenates as
	/// empty, so codigo A1 with no detalle shows as "A1  -  ".
	/// </summary>
	public override string ToString()
	{
		return codigo + "  -  " + detalle;
	}

	/// <summary>
	/// Converts a quantity into packaging units by dividing it by the factor of the first
	/// presentation flagged esembalaje; for example, cant 30 with factor 12 gives 2.5. It returns 0
	/// when no presentation is flagged or the factor is 0, the same result as cant 0, so callers
	/// cannot tell these cases apart.
	/// </summary>
	public decimal GetCantEmbalaje(decimal cant)
	{
		// When several presentations are flagged, the one chosen depends on the collection's
		// enumeration order, and the constructor's HashSet promises none.
		presentacion presentacion = (from p in presentaciones
			where p.esembalaje
			select p).FirstOrDefault();
		// The zero check keeps decimal division from throwing DivideByZeroException. A negative
		// factor passes the check and gives a negative result, e.g. 24 with factor -12 gives -2.
		if (presentacion != null && presentacion.factor != 0m)
		{
			return cant / presentacion.factor;
		}
		return 0m;
	}

	/// <summary>
	/// Returns the factor of the first presentation flagged esembalaje, or 0 when none is flagged
	/// or its factor is 0; a factor of 12 returns 12. Given the same enumeration order, it picks
	/// the same entry GetCantEmbalaje divides by.
	/// </summary>
	public decimal GetFactorEmbalaje()
	{
		// The anonymous projection carries esembalaje as well, but only factor is read. The null
		// check on the result covers the case where no presentation is flagged.
		var anon = (from pr in presentaciones.Where((presentacion pr) => pr.esembalaje)
			select new
			{
				pr.esembalaje,
				pr.factor
			}).FirstOrDefault();
		if (anon != null && anon.factor != 0m)
		{
			return anon.factor;
		}
		return 0m;
	}
}
