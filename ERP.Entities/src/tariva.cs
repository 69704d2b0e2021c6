/*
 * Holds a tariva record whose setters store values and raise change notifications through
 * BindableBase. It also carries navigation properties for seven related collections, eight cuenta
 * references, an empresa and an imptoimpuesto. Each single-entity getter passes its cached
 * object's key and the matching foreign-key property to ShoudLoadNavigationProperty. It returns
 * the cached field when that check is false and otherwise calls the stored loader delegate. The
 * collection getters go straight to the loader. The parameterless constructor seeds every
 * collection with an empty HashSet, and the delegate constructor chains to it before storing the
 * loader.
 */
#pragma warning disable CS1591
namespace ERP.Entities
{
    using System;
    using System.Text.Json.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System.Xml.Serialization;
    using ERP.Entities.Extensions;
    public class tariva : BindableBase
    {
        /// <summary>
        /// Because of the this() call, all seven collections are already empty HashSets by the time
        /// LazyLoader is assigned.
        /// </summary>
        public tariva(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Set only by the delegate constructor. Each navigation getter below hands it to Load
        /// together with a ref to its own backing field, so Load is able to write the field it
        /// reads.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        private string _codigo;
        /// <summary>
        /// Every scalar setter in this class follows this shape. It stores the value and then
        /// raises OnPropertyChanged with a literal name. The notification fires on each assignment,
        /// including one that repeats the current value. Renaming a property means editing its
        /// literal too, or listeners get the old name.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private decimal _piva;
        /// <summary>
        /// Defaults to 0 until assigned, and the setter takes any decimal value, including negative
        /// ones.
        /// </summary>
        public decimal piva
        {
            get { return _piva; }
            set
            {
                _piva = value;
                OnPropertyChanged("piva");
            }
        }
        private string _ctaivaventaID;
        /// <summary>
        /// Compared with the codigo of the cached cuentaIvaVenta when that navigation is read.
        /// Changing it does not clear the cached cuenta.
        /// </summary>
        public string ctaivaventaID
        {
            get { return _ctaivaventaID; }
            set
            {
                _ctaivaventaID = value;
                OnPropertyChanged("ctaivaventaID");
            }
        }
        private string _ctaivadevventaID;
        /// <summary>
        /// Paired with the cuentaIvadevVenta navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivadevventaID
        {
            get { return _ctaivadevventaID; }
            set
            {
                _ctaivadevventaID = value;
                OnPropertyChanged("ctaivadevventaID");
            }
        }
        private string _ctaivacompraID;
        /// <summary>
        /// Paired with the cuentaIvaCompra navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivacompraID
        {
            get { return _ctaivacompraID; }
            set
            {
                _ctaivacompraID = value;
                OnPropertyChanged("ctaivacompraID");
            }
        }
        private string _ctaivadevcompraID;
        /// <summary>
        /// Paired with the cuentaIvadevCompra navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivadevcompraID
        {
            get { return _ctaivadevcompraID; }
            set
            {
                _ctaivadevcompraID = value;
                OnPropertyChanged("ctaivadevcompraID");
            }
        }
        private byte[] _versionfila;
        /// <summary>
        /// The setter keeps the array reference it is given. Later writes into that same array
        /// change this property's contents without raising OnPropertyChanged.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        private DateTime? _fcreo;
        /// <summary>
        /// Nullable, so it stays null until something assigns it; the setter does not fill in a
        /// value on its own.
        /// </summary>
        public DateTime? fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        private DateTime? _fupdate;
        /// <summary>
        /// Nullable like fcreo, and it is likewise left null until assigned.
        /// </summary>
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        private decimal _baseminima;
        /// <summary>
        /// A decimal that defaults to 0, with no range enforced by the setter.
        /// </summary>
        public decimal baseminima
        {
            get { return _baseminima; }
            set
            {
                _baseminima = value;
                OnPropertyChanged("baseminima");
            }
        }
        private string _letra;
        public string letra
        {
            get { return _letra; }
            set
            {
                _letra = value;
                OnPropertyChanged("letra");
            }
        }
        private string _ctaivaconsumoID;
        /// <summary>
        /// Paired with the cuentaIvaConsumo navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivaconsumoID
        {
            get { return _ctaivaconsumoID; }
            set
            {
                _ctaivaconsumoID = value;
                OnPropertyChanged("ctaivaconsumoID");
            }
        }
        private bool _esinc;
        public bool esinc
        {
            get { return _esinc; }
            set
            {
                _esinc = value;
                OnPropertyChanged("esinc");
            }
        }
        private int _empresaID;
        /// <summary>
        /// An int, so it reads 0 before assignment. The empresa getter compares it with the cached
        /// empresa's id.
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
        private string _clase;
        public string clase
        {
            get { return _clase; }
            set
            {
                _clase = value;
                OnPropertyChanged("clase");
            }
        }
        private int _priodidad;
        public int priodidad
        {
            get { return _priodidad; }
            set
            {
                _priodidad = value;
                OnPropertyChanged("priodidad");
            }
        }
        private int _orden;
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        private bool _aplica_envio;
        public bool aplica_envio
        {
            get { return _aplica_envio; }
            set
            {
                _aplica_envio = value;
                OnPropertyChanged("aplica_envio");
            }
        }
        private string _paisID;
        public string paisID
        {
            get { return _paisID; }
            set
            {
                _paisID = value;
                OnPropertyChanged("paisID");
            }
        }
        private string _estado_provincia_dpto;
        public string estado_provincia_dpto
        {
            get { return _estado_provincia_dpto; }
            set
            {
                _estado_provincia_dpto = value;
                OnPropertyChanged("estado_provincia_dpto");
            }
        }
        private bool _compuesto;
        public bool compuesto
        {
            get { return _compuesto; }
            set
            {
                _compuesto = value;
                OnPropertyChanged("compuesto");
            }
        }
        private string _codigo_externo;
        public string codigo_externo
        {
            get { return _codigo_externo; }
            set
            {
                _codigo_externo = value;
                OnPropertyChanged("codigo_externo");
            }
        }
        private string _ctaivaasumidoID;
        /// <summary>
        /// Paired with the ctaivaasumido navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivaasumidoID
        {
            get { return _ctaivaasumidoID; }
            set
            {
                _ctaivaasumidoID = value;
                OnPropertyChanged("ctaivaasumidoID");
            }
        }
        private int? _impuestoID;
        /// <summary>
        /// Nullable key for imptoimpuesto. It is null until set, and the getter passes it to the
        /// check as is, null included.
        /// </summary>
        public int? impuestoID
        {
            get { return _impuestoID; }
            set
            {
                _impuestoID = value;
                OnPropertyChanged("impuestoID");
            }
        }
        private string _datosextra;
        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;
                OnPropertyChanged("datosextra");
            }
        }
        private string _ctagastoivaconsumoID;
        /// <summary>
        /// Paired with the ctagastoivaconsumo navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctagastoivaconsumoID
        {
            get { return _ctagastoivaconsumoID; }
            set
            {
                _ctagastoivaconsumoID = value;
                OnPropertyChanged("ctagastoivaconsumoID");
            }
        }
        private string _ctaivaredencionID;
        /// <summary>
        /// Paired with the ctaivaredencion navigation, whose getter compares this value with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctaivaredencionID
        {
            get { return _ctaivaredencionID; }
            set
            {
                _ctaivaredencionID = value;
                OnPropertyChanged("ctaivaredencionID");
            }
        }
        private bool _activo;
        /// <summary>
        /// Defaults to false, so a tariva built in code is inactive until this is set.
        /// </summary>
        public bool activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }
        private ICollection<articulo> _articulos;
        /// <summary>
        /// Unlike the single-entity navigations, every collection getter calls Load on each read
        /// without a key check. The result is whatever Load leaves in or returns from the field.
        /// </summary>
        public virtual ICollection<articulo> articulos
        {
            get { return LazyLoader.Load(this, ref _articulos); }
            // The collection setters replace the field outright and raise no change notification.
            set { _articulos = value; }
        }
        private ICollection<ctasingredev> _ctasingredev;
        /// <summary>
        /// This property shares its name with its element type, which is why the constructor
        /// assigns it through this.
        /// </summary>
        public virtual ICollection<ctasingredev> ctasingredev
        {
            get { return LazyLoader.Load(this, ref _ctasingredev); }
            set { _ctasingredev = value; }
        }
        private ICollection<itart_aux> _itart_aux;
        public virtual ICollection<itart_aux> itart_aux
        {
            get { return LazyLoader.Load(this, ref _itart_aux); }
            set { _itart_aux = value; }
        }
        private ICollection<itart> _itarts;
        public virtual ICollection<itart> itarts
        {
            get { return LazyLoader.Load(this, ref _itarts); }
            set { _itarts = value; }
        }
        private ICollection<pediprovdet> _pediprovdets;
        public virtual ICollection<pediprovdet> pediprovdets
        {
            get { return LazyLoader.Load(this, ref _pediprovdets); }
            set { _pediprovdets = value; }
        }
        private ICollection<provart> _provarts;
        public virtual ICollection<provart> provarts
        {
            get { return LazyLoader.Load(this, ref _provarts); }
            set { _provarts = value; }
        }
        private ICollection<provartdetalle> _provartdetalles;
        public virtual ICollection<provartdetalle> provartdetalles
        {
            get { return LazyLoader.Load(this, ref _provartdetalles); }
            set { _provartdetalles = value; }
        }
        private cuenta _ctagastoivaconsumo;
        /// <summary>
        /// Reads the cached cuenta's codigo through ?., so nothing cached gives null, and pairs it
        /// with ctagastoivaconsumoID for the load check.
        /// </summary>
        public virtual cuenta ctagastoivaconsumo
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_ctagastoivaconsumo?.codigo, ctagastoivaconsumoID))
                    return _ctagastoivaconsumo;
                return LazyLoader.Load(this, ref _ctagastoivaconsumo);
            }
            // Only the cached cuenta changes here; ctagastoivaconsumoID keeps its value.
            set { _ctagastoivaconsumo = value; }
        }
        private cuenta _ctaivaasumido;
        public virtual cuenta ctaivaasumido
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_ctaivaasumido?.codigo, ctaivaasumidoID))
                    return _ctaivaasumido;
                return LazyLoader.Load(this, ref _ctaivaasumido);
            }
            set { _ctaivaasumido = value; }
        }
        private cuenta _ctaivaredencion;
        public virtual cuenta ctaivaredencion
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_ctaivaredencion?.codigo, ctaivaredencionID))
                    return _ctaivaredencion;
                return LazyLoader.Load(this, ref _ctaivaredencion);
            }
            set { _ctaivaredencion = value; }
        }
        private cuenta _cuentaIvaCompra;
        /// <summary>
        /// Suppose ctaivacompraID is changed after a cuenta was cached. The next read hands both
        /// the old cached codigo and the new key to ShoudLoadNavigationProperty, which decides
        /// whether the loader runs.
        /// </summary>
        public virtual cuenta cuentaIvaCompra
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentaIvaCompra?.codigo, ctaivacompraID))
                    return _cuentaIvaCompra;
                return LazyLoader.Load(this, ref _cuentaIvaCompra);
            }
            set { _cuentaIvaCompra = value; }
        }
        private cuenta _cuentaIvaConsumo;
        public virtual cuenta cuentaIvaConsumo
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentaIvaConsumo?.codigo, ctaivaconsumoID))
                    return _cuentaIvaConsumo;
                return LazyLoader.Load(this, ref _cuentaIvaConsumo);
            }
            set { _cuentaIvaConsumo = value; }
        }
        private cuenta _cuentaIvadevCompra;
        public virtual cuenta cuentaIvadevCompra
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentaIvadevCompra?.codigo, ctaivadevcompraID))
                    return _cuentaIvadevCompra;
                return LazyLoader.Load(this, ref _cuentaIvadevCompra);
            }
            set { _cuentaIvadevCompra = value; }
        }
        private cuenta _cuentaIvadevVenta;
        public virtual cuenta cuentaIvadevVenta
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentaIvadevVenta?.codigo, ctaivadevventaID))
                    return _cuentaIvadevVenta;
                return LazyLoader.Load(this, ref _cuentaIvadevVenta);
            }
            set { _cuentaIvadevVenta = value; }
        }
        private cuenta _cuentaIvaVenta;
        public virtual cuenta cuentaIvaVenta
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_cuentaIvaVenta?.codigo, ctaivaventaID))
                    return _cuentaIvaVenta;
                return LazyLoader.Load(this, ref _cuentaIvaVenta);
            }
            set { _cuentaIvaVenta = value; }
        }
        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            set { _empresa = value; }
        }
        private imptoimpuesto _imptoimpuesto;
        public virtual imptoimpuesto imptoimpuesto
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_imptoimpuesto?.id, impuestoID))
                    return _imptoimpuesto;
                return LazyLoader.Load(this, ref _imptoimpuesto);
            }
            set { _imptoimpuesto = value; }
        }
        /// <summary>
        /// Seeds all seven collections with empty HashSets through their setters, so their fields
        /// are non-null before any read. The ten single-entity navigations stay null.
        /// </summary>
        public tariva()
        {
            articulos = new HashSet<articulo>();
            // The this. prefix names the property explicitly, because ctasingredev is also the
            // name of the element type.
            this.ctasingredev = new HashSet<ctasingredev>();
            itarts = new HashSet<itart>();
            // Uses this. for the same reason as ctasingredev, since itart_aux is both the property
            // and its element type.
            this.itart_aux = new HashSet<itart_aux>();
            pediprovdets = new HashSet<pediprovdet>();
            provarts = new HashSet<provart>();
            provartdetalles = new HashSet<provartdetalle>();
        }
    }
}
#pragma warning restore CS1591
