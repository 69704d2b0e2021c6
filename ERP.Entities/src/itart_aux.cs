/*
 * Holds one row of item data as a bindable object. Each scalar property writes its private backing
 * field and then calls OnPropertyChanged from BindableBase with its own name, so listeners hear of
 * every assignment. Related entities are exposed as virtual navigation properties. Their getters
 * pass the cached entity's key and the matching foreign-key property to
 * ShoudLoadNavigationProperty, and when that returns true they fetch through the injected
 * LazyLoader delegate. The delegate comes only from the constructor that takes it. Scalar keys and
 * cached navigation entities are stored separately, and nothing in the class copies one into the
 * other.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class itart_aux : BindableBase
    {
        #region Primitive Properties
    
        /// <summary>
        /// No comparison is made before notifying, so OnPropertyChanged fires on every assignment,
        /// even when the new value equals the old one; every primitive property in the class
        /// follows this pattern.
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
        private int _id;
    
        /// <summary>
        /// documentID is the key the documento_aux getter compares with the cached
        /// documento_aux.id, so changing it after a load gives ShoudLoadNavigationProperty
        /// differing inputs on the next read.
        /// </summary>
        public int documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        private int _documentID;
    
        /// <summary>
        /// As a plain int with no range check, orden starts at 0 on a new instance and accepts any
        /// value, including negatives or duplicates of other rows.
        /// </summary>
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        private int _orden;
    
        /// <summary>
        /// articuloID is a string key matched against articulo.codigo, not an id, in the articulo
        /// getter; it is null until assigned.
        /// </summary>
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        private string _articuloID;
    
        public string detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
        private string _detalle;
    
        public string presentacion
        {
            get { return _presentacion; }
            set
            {
                _presentacion = value;
                OnPropertyChanged("presentacion");
            }
        }
        private string _presentacion;
    
        /// <summary>
        /// No arithmetic links cantidadpres, factorpres and cantidad here: each is stored
        /// independently, so any value derived from the others must be computed and assigned by the
        /// caller.
        /// </summary>
        public decimal cantidadpres
        {
            get { return _cantidadpres; }
            set
            {
                _cantidadpres = value;
                OnPropertyChanged("cantidadpres");
            }
        }
        private decimal _cantidadpres;
    
        public int factorpres
        {
            get { return _factorpres; }
            set
            {
                _factorpres = value;
                OnPropertyChanged("factorpres");
            }
        }
        private int _factorpres;
    
        /// <summary>
        /// Being Nullable, cantidad can tell "not set" (null) apart from zero, while the
        /// non-nullable decimals around it start at 0 and cannot.
        /// </summary>
        public Nullable<decimal> cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
        private Nullable<decimal> _cantidad;
    
        public decimal peso
        {
            get { return _peso; }
            set
            {
                _peso = value;
                OnPropertyChanged("peso");
            }
        }
        private decimal _peso;
    
        /// <summary>
        /// The decimal amounts from here through pdto3 are pure storage. Assigning one never
        /// recalculates another, so a total, a tax value or a percentage stays consistent with the
        /// rest only if the caller updates each of them. For example, setting vrunit to 10 leaves
        /// vrtotal at whatever it held before.
        /// </summary>
        public decimal vrcosto
        {
            get { return _vrcosto; }
            set
            {
                _vrcosto = value;
                OnPropertyChanged("vrcosto");
            }
        }
        private decimal _vrcosto;
    
        public decimal vrprecio
        {
            get { return _vrprecio; }
            set
            {
                _vrprecio = value;
                OnPropertyChanged("vrprecio");
            }
        }
        private decimal _vrprecio;
    
        public decimal vrunit
        {
            get { return _vrunit; }
            set
            {
                _vrunit = value;
                OnPropertyChanged("vrunit");
            }
        }
        private decimal _vrunit;
    
        public decimal vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }
        private decimal _vrtotal;
    
        public decimal vrcostototal
        {
            get { return _vrcostototal; }
            set
            {
                _vrcostototal = value;
                OnPropertyChanged("vrcostototal");
            }
        }
        private decimal _vrcostototal;
    
        public decimal vriva
        {
            get { return _vriva; }
            set
            {
                _vriva = value;
                OnPropertyChanged("vriva");
            }
        }
        private decimal _vriva;
    
        public decimal piva
        {
            get { return _piva; }
            set
            {
                _piva = value;
                OnPropertyChanged("piva");
            }
        }
        private decimal _piva;
    
        public decimal vrico
        {
            get { return _vrico; }
            set
            {
                _vrico = value;
                OnPropertyChanged("vrico");
            }
        }
        private decimal _vrico;
    
        public decimal vricouni
        {
            get { return _vricouni; }
            set
            {
                _vricouni = value;
                OnPropertyChanged("vricouni");
            }
        }
        private decimal _vricouni;
    
        public decimal vrreteiva
        {
            get { return _vrreteiva; }
            set
            {
                _vrreteiva = value;
                OnPropertyChanged("vrreteiva");
            }
        }
        private decimal _vrreteiva;
    
        public decimal vrdto
        {
            get { return _vrdto; }
            set
            {
                _vrdto = value;
                OnPropertyChanged("vrdto");
            }
        }
        private decimal _vrdto;
    
        public decimal pdto
        {
            get { return _pdto; }
            set
            {
                _pdto = value;
                OnPropertyChanged("pdto");
            }
        }
        private decimal _pdto;
    
        public decimal pdto1
        {
            get { return _pdto1; }
            set
            {
                _pdto1 = value;
                OnPropertyChanged("pdto1");
            }
        }
        private decimal _pdto1;
    
        public decimal pdto2
        {
            get { return _pdto2; }
            set
            {
                _pdto2 = value;
                OnPropertyChanged("pdto2");
            }
        }
        private decimal _pdto2;
    
        public decimal pdto3
        {
            get { return _pdto3; }
            set
            {
                _pdto3 = value;
                OnPropertyChanged("pdto3");
            }
        }
        private decimal _pdto3;
    
        /// <summary>
        /// Unlike pdto1 to pdto3, pdtoe is Nullable, so a null here stays distinct from a zero
        /// percentage.
        /// </summary>
        public Nullable<decimal> pdtoe
        {
            get { return _pdtoe; }
            set
            {
                _pdtoe = value;
                OnPropertyChanged("pdtoe");
            }
        }
        private Nullable<decimal> _pdtoe;
    
        /// <summary>
        /// terceroID1 is the key that drives the tercero navigation property; it is compared with
        /// the cached tercero's id.
        /// </summary>
        public string terceroID1
        {
            get { return _terceroID1; }
            set
            {
                _terceroID1 = value;
                OnPropertyChanged("terceroID1");
            }
        }
        private string _terceroID1;
    
        /// <summary>
        /// ccostoID, tarivaID and bodegaID are string keys, each compared with the codigo of its
        /// matching navigation entity.
        /// </summary>
        public string ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
        private string _ccostoID;
    
        public string tarivaID
        {
            get { return _tarivaID; }
            set
            {
                _tarivaID = value;
                OnPropertyChanged("tarivaID");
            }
        }
        private string _tarivaID;
    
        public string bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }
        private string _bodegaID;
    
        /// <summary>
        /// vrvalor1 and vrvalor2 are Nullable, so unset stays null instead of 0.
        /// </summary>
        public Nullable<decimal> vrvalor1
        {
            get { return _vrvalor1; }
            set
            {
                _vrvalor1 = value;
                OnPropertyChanged("vrvalor1");
            }
        }
        private Nullable<decimal> _vrvalor1;
    
        public Nullable<decimal> vrvalor2
        {
            get { return _vrvalor2; }
            set
            {
                _vrvalor2 = value;
                OnPropertyChanged("vrvalor2");
            }
        }
        private Nullable<decimal> _vrvalor2;
    
        /// <summary>
        /// ref1 to ref3 are free strings with no navigation property or validation attached.
        /// </summary>
        public string ref1
        {
            get { return _ref1; }
            set
            {
                _ref1 = value;
                OnPropertyChanged("ref1");
            }
        }
        private string _ref1;
    
        public string ref2
        {
            get { return _ref2; }
            set
            {
                _ref2 = value;
                OnPropertyChanged("ref2");
            }
        }
        private string _ref2;
    
        public string ref3
        {
            get { return _ref3; }
            set
            {
                _ref3 = value;
                OnPropertyChanged("ref3");
            }
        }
        private string _ref3;
    
        /// <summary>
        /// Only the array reference is stored. Changing elements of the array in place raises no
        /// notification, because OnPropertyChanged runs only when the property itself is assigned.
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
        private byte[] _versionfila;
    
        /// <summary>
        /// As a Nullable&lt;bool&gt;, otroscostos has three states (true, false and null), and
        /// callers must decide how null is treated.
        /// </summary>
        public Nullable<bool> otroscostos
        {
            get { return _otroscostos; }
            set
            {
                _otroscostos = value;
                OnPropertyChanged("otroscostos");
            }
        }
        private Nullable<bool> _otroscostos;
    
        /// <summary>
        /// listprecioID is matched against listprecio.codigo in the listprecio getter.
        /// </summary>
        public string listprecioID
        {
            get { return _listprecioID; }
            set
            {
                _listprecioID = value;
                OnPropertyChanged("listprecioID");
            }
        }
        private string _listprecioID;
    
        public Nullable<decimal> cantidadsugerida
        {
            get { return _cantidadsugerida; }
            set
            {
                _cantidadsugerida = value;
                OnPropertyChanged("cantidadsugerida");
            }
        }
        private Nullable<decimal> _cantidadsugerida;
    
        /// <summary>
        /// ctasalidaID is the key behind the cuenta navigation property and is compared with the
        /// cached cuenta's codigo.
        /// </summary>
        public string ctasalidaID
        {
            get { return _ctasalidaID; }
            set
            {
                _ctasalidaID = value;
                OnPropertyChanged("ctasalidaID");
            }
        }
        private string _ctasalidaID;
    
        /// <summary>
        /// cantcruza and cruzado are set independently; nothing here marks cruzado when cantcruza
        /// changes.
        /// </summary>
        public Nullable<decimal> cantcruza
        {
            get { return _cantcruza; }
            set
            {
                _cantcruza = value;
                OnPropertyChanged("cantcruza");
            }
        }
        private Nullable<decimal> _cantcruza;
    
        public Nullable<bool> cruzado
        {
            get { return _cruzado; }
            set
            {
                _cruzado = value;
                OnPropertyChanged("cruzado");
            }
        }
        private Nullable<bool> _cruzado;
    
        public Nullable<bool> especial
        {
            get { return _especial; }
            set
            {
                _especial = value;
                OnPropertyChanged("especial");
            }
        }
        private Nullable<bool> _especial;
    
        /// <summary>
        /// promosaplicadas is stored as one string, and noaplicarpromos beside it is a three-state
        /// flag; neither reads or changes the other.
        /// </summary>
        public string promosaplicadas
        {
            get { return _promosaplicadas; }
            set
            {
                _promosaplicadas = value;
                OnPropertyChanged("promosaplicadas");
            }
        }
        private string _promosaplicadas;
    
        public Nullable<bool> noaplicarpromos
        {
            get { return _noaplicarpromos; }
            set
            {
                _noaplicarpromos = value;
                OnPropertyChanged("noaplicarpromos");
            }
        }
        private Nullable<bool> _noaplicarpromos;
    
        /// <summary>
        /// areadatosID and empresaID are non-nullable ints, so a freshly built instance passes 0 as
        /// the foreign key to their navigation getters.
        /// </summary>
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        private int _areadatosID;
    
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;
    
        /// <summary>
        /// inventdimID is a Nullable&lt;long&gt; with no navigation property in this class; it is
        /// only stored and notified.
        /// </summary>
        public Nullable<long> inventdimID
        {
            get { return _inventdimID; }
            set
            {
                _inventdimID = value;
                OnPropertyChanged("inventdimID");
            }
        }
        private Nullable<long> _inventdimID;
    
        /// <summary>
        /// articulobasevarianteID, not a property named articulobaseID, is the key compared with
        /// articulobase.id in the articulobase getter.
        /// </summary>
        public long articulobasevarianteID
        {
            get { return _articulobasevarianteID; }
            set
            {
                _articulobasevarianteID = value;
                OnPropertyChanged("articulobasevarianteID");
            }
        }
        private long _articulobasevarianteID;
    
        /// <summary>
        /// datosextra is kept exactly as assigned; the class never parses or checks its contents.
        /// </summary>
        public string datosextra
        {
            get { return _datosextra; }
            set
            {
                _datosextra = value;
                OnPropertyChanged("datosextra");
            }
        }
        private string _datosextra;

        #endregion


        #region Navigation Properties
    
        /// <summary>
        /// The null-conditional sends null as the first argument while nothing is cached. With
        /// areadatosID 5 and no cached entity, the call receives (null, 5); after a load it
        /// receives (loadedId, 5). On true, Load gets the backing field by ref, so it can store the
        /// fetched entity there and return it.
        /// </summary>
        public virtual areadatos areadatos
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._areadatos?.id, this.areadatosID))
                    return LazyLoader.Load(this, ref _areadatos, "areadatos");
                return _areadatos;
            }
            // The setter stores the entity only. It neither updates areadatosID nor calls
            // OnPropertyChanged, so the key and the cached entity can differ after it runs; the
            // same holds for every navigation setter here.
            set { _areadatos = value; }
        }
        private areadatos _areadatos;
    
        /// <summary>
        /// The comparison uses the cached articulo's codigo against the string articuloID.
        /// </summary>
        public virtual articulo articulo
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._articulo?.codigo, this.articuloID))
                    return LazyLoader.Load(this, ref _articulo, "articulo");
                return _articulo;
            }
            set { _articulo = value; }
        }
        private articulo _articulo;
    
        /// <summary>
        /// The key compared here is terceroID1, while the name passed to Load is "tercero".
        /// </summary>
        public virtual tercero tercero
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._tercero?.id, this.terceroID1))
                    return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set { _tercero = value; }
        }
        private tercero _tercero;
    
        /// <summary>
        /// The cached cuenta's codigo is compared with ctasalidaID; the property name "cuenta" is
        /// what Load receives.
        /// </summary>
        public virtual cuenta cuenta
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._cuenta?.codigo, this.ctasalidaID))
                    return LazyLoader.Load(this, ref _cuenta, "cuenta");
                return _cuenta;
            }
            set { _cuenta = value; }
        }
        private cuenta _cuenta;
    
        /// <summary>
        /// This getter uses documentID, the same key itartimpto pairs with a documento entity
        /// instead.
        /// </summary>
        public virtual documento_aux documento_aux
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._documento_aux?.id, this.documentID))
                    return LazyLoader.Load(this, ref _documento_aux, "documento_aux");
                return _documento_aux;
            }
            set { _documento_aux = value; }
        }
        private documento_aux _documento_aux;
    
        /// <summary>
        /// The cached entity's codigo is compared with the string ccostoID.
        /// </summary>
        public virtual ccosto ccosto
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._ccosto?.codigo, this.ccostoID))
                    return LazyLoader.Load(this, ref _ccosto, "ccosto");
                return _ccosto;
            }
            set { _ccosto = value; }
        }
        private ccosto _ccosto;
    
        public virtual tariva tariva
        {
            get 
            {
                // The comparison is tariva.codigo against tarivaID.
                if (this.ShoudLoadNavigationProperty(this._tariva?.codigo, this.tarivaID))
                    return LazyLoader.Load(this, ref _tariva, "tariva");
                return _tariva;
            }
            set { _tariva = value; }
        }
        private tariva _tariva;
    
        public virtual bodega bodega
        {
            get 
            {
                // The comparison is bodega.codigo against bodegaID.
                if (this.ShoudLoadNavigationProperty(this._bodega?.codigo, this.bodegaID))
                    return LazyLoader.Load(this, ref _bodega, "bodega");
                return _bodega;
            }
            set { _bodega = value; }
        }
        private bodega _bodega;
    
        public virtual listprecio listprecio
        {
            get 
            {
                // The comparison is listprecio.codigo against listprecioID.
                if (this.ShoudLoadNavigationProperty(this._listprecio?.codigo, this.listprecioID))
                    return LazyLoader.Load(this, ref _listprecio, "listprecio");
                return _listprecio;
            }
            set { _listprecio = value; }
        }
        private listprecio _listprecio;
    
        public virtual empresa empresa
        {
            get 
            {
                // Because empresaID is a non-nullable int, the second argument is never null here,
                // even when nothing has been loaded.
                if (this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set { _empresa = value; }
        }
        private empresa _empresa;
    
        public virtual articulobase articulobase
        {
            get 
            {
                // The comparison is articulobase.id against the long articulobasevarianteID.
                if (this.ShoudLoadNavigationProperty(this._articulobase?.id, this.articulobasevarianteID))
                    return LazyLoader.Load(this, ref _articulobase, "articulobase");
                return _articulobase;
            }
            set { _articulobase = value; }
        }
        private articulobase _articulobase;

        #endregion
        /// <summary>
        /// This is the only place LazyLoader is set, so lazy loading is available only on instances
        /// built through this constructor.
        /// </summary>
        public itart_aux(Action<object, string> lazyLoader)
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// LazyLoader has no access modifier, so it is private: outside code cannot replace the
        /// delegate after construction.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// This constructor leaves LazyLoader null; navigation values then come only from their
        /// setters.
        /// </summary>
        public itart_aux()
        {
    
        }
    }
}
