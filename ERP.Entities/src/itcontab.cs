/*
 * Stores a row tied to a document through documentID, carrying an account, quantity, debit, credit
 * and base amounts, and references to a third party, cost centre, item, warehouse and company.
 * Each scalar value lives in a private field behind a property whose setter writes the field and
 * then raises a BindableBase change notification under the property's own name. Related rows are
 * cached in separate fields. Their virtual getters ask ShoudLoadNavigationProperty whether to
 * load, giving it the cached row's key and the matching foreign key, and only then pass the field
 * by reference to the loader delegate. Only the constructor that receives the delegate sets it.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    /// <summary>
    /// Makes the debugger show each instance by its id value instead of the type name.
    /// </summary>
    [DebuggerDisplay("id: {id}")]
    public class itcontab : BindableBase
    {
        private Int32 _id;
        private Int32 _documentID;
        private Int32 _orden;
        private String _cuentaID;
        private Decimal _cantidad;
        private Decimal _debito;
        private Decimal _credito;
        private String _terceroID;
        private String _ccostoID;
        /// <summary>
        /// Nullable so a row can exist without a related document; it is also the foreign key
        /// passed to the documentorela load check, which then receives null.
        /// </summary>
        private Nullable<Int32> _docrelaID;
        private String _cuotadocr;
        private String _articuloID;
        private String _bodegaID;
        private Decimal _base;
        private String _detalle;
        private String _ref1;
        private String _ref2;
        private String _ref3;
        private Boolean _auto;
        private Boolean _concilia;
        /// <summary>
        /// Held by reference: the setter notifies only when a new array is assigned, and changing
        /// bytes inside the current array raises no notification.
        /// </summary>
        private Byte[] _versionfila;
        private String _presentacion;
        private Int32 _factorpres;
        private Nullable<Int32> _itemsID;
        private Nullable<Decimal> _base2;
        private Nullable<Boolean> _nodeduc;
        private Int32 _areadatosID;
        private Nullable<Int16> _costerror;
        private Int32 _empresaID;
        private Nullable<Int32> _itfpagoID;
        private Nullable<Decimal> _valorex;
        private String _tipoimpexogena;
    
        /// <summary>
        /// The parameterless constructor fills this with an empty HashSet, so it is not null before
        /// the loader first runs unless a caller assigns null.
        /// </summary>
        private ICollection<itimptorete> _itimptoretes;
        private areadatos _areadatos;
        private articulo _articulo;
        private bodega _bodega;
        private ccosto _ccosto;
        private cuenta _cuenta;
        private documento _documento;
        private documento _documentorela;
        private empresa _empresa;
        private tercero _tercero;
        /// <summary>
        /// Chains to the parameterless constructor first, so the empty itimptoretes set exists
        /// before the loader is stored; the collection setter only writes the field, so
        /// construction attempts no load.
        /// </summary>
        public itcontab(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegate given to Load by the navigation getters; it stays null for objects made with
        /// the parameterless constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// Pattern for every scalar property down to tipoimpexogena: assign the field, then notify
        /// with the property name, so handlers read the new value; with no equality check, writing
        /// the same value again still notifies.
        /// </summary>
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public Int32 documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        public Int32 orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        public String cuentaID
        {
            get { return _cuentaID; }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
        public Decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
        /// <summary>
        /// Debit and credit are separate non-nullable decimals defaulting to 0; nothing in this
        /// class keeps one at zero or balances them.
        /// </summary>
        public Decimal debito
        {
            get { return _debito; }
            set
            {
                _debito = value;
                OnPropertyChanged("debito");
            }
        }
        public Decimal credito
        {
            get { return _credito; }
            set
            {
                _credito = value;
                OnPropertyChanged("credito");
            }
        }
        public String terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        public String ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
        public Nullable<Int32> docrelaID
        {
            get { return _docrelaID; }
            set
            {
                _docrelaID = value;
                OnPropertyChanged("docrelaID");
            }
        }
        public String cuotadocr
        {
            get { return _cuotadocr; }
            set
            {
                _cuotadocr = value;
                OnPropertyChanged("cuotadocr");
            }
        }
        public String articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        public String bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }
        /// <summary>
        /// The @ only escapes the C# keyword, so the property is named base and the notification
        /// string matches it without the @.
        /// </summary>
        public Decimal @base
        {
            get { return _base; }
            set
            {
                _base = value;
                OnPropertyChanged("base");
            }
        }
        public String detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
        public String ref1
        {
            get { return _ref1; }
            set
            {
                _ref1 = value;
                OnPropertyChanged("ref1");
            }
        }
        public String ref2
        {
            get { return _ref2; }
            set
            {
                _ref2 = value;
                OnPropertyChanged("ref2");
            }
        }
        public String ref3
        {
            get { return _ref3; }
            set
            {
                _ref3 = value;
                OnPropertyChanged("ref3");
            }
        }
        public Boolean auto
        {
            get { return _auto; }
            set
            {
                _auto = value;
                OnPropertyChanged("auto");
            }
        }
        public Boolean concilia
        {
            get { return _concilia; }
            set
            {
                _concilia = value;
                OnPropertyChanged("concilia");
            }
        }
        public Byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        public String presentacion
        {
            get { return _presentacion; }
            set
            {
                _presentacion = value;
                OnPropertyChanged("presentacion");
            }
        }
        public Int32 factorpres
        {
            get { return _factorpres; }
            set
            {
                _factorpres = value;
                OnPropertyChanged("factorpres");
            }
        }
        /// <summary>
        /// Nullable integer with no matching navigation property here; it is stored and notified
        /// like any other scalar.
        /// </summary>
        public Nullable<Int32> itemsID
        {
            get { return _itemsID; }
            set
            {
                _itemsID = value;
                OnPropertyChanged("itemsID");
            }
        }
        public Nullable<Decimal> base2
        {
            get { return _base2; }
            set
            {
                _base2 = value;
                OnPropertyChanged("base2");
            }
        }
        public Nullable<Boolean> nodeduc
        {
            get { return _nodeduc; }
            set
            {
                _nodeduc = value;
                OnPropertyChanged("nodeduc");
            }
        }
        public Int32 areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        public Nullable<Int16> costerror
        {
            get { return _costerror; }
            set
            {
                _costerror = value;
                OnPropertyChanged("costerror");
            }
        }
        public Int32 empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public Nullable<Int32> itfpagoID
        {
            get { return _itfpagoID; }
            set
            {
                _itfpagoID = value;
                OnPropertyChanged("itfpagoID");
            }
        }
        public Nullable<Decimal> valorex
        {
            get { return _valorex; }
            set
            {
                _valorex = value;
                OnPropertyChanged("valorex");
            }
        }
        public String tipoimpexogena
        {
            get { return _tipoimpexogena; }
            set
            {
                _tipoimpexogena = value;
                OnPropertyChanged("tipoimpexogena");
            }
        }
    
        /// <summary>
        /// Unlike the single-row navigations, this getter skips ShoudLoadNavigationProperty and
        /// passes the field to the loader on every read, so whether anything loads is left to the
        /// Load extension alone.
        /// </summary>
        public virtual ICollection<itimptorete> itimptoretes
        {
            get { return LazyLoader.Load(this, ref _itimptoretes); }
            set { _itimptoretes = value; }
        }
    
        /// <summary>
        /// _areadatos?.id yields null when nothing is cached, and that null goes to
        /// ShoudLoadNavigationProperty with areadatosID; when it returns true the loader fills the
        /// field through the ref argument and that result is returned, otherwise the cached field,
        /// possibly null, comes back unchanged. The setter stores the row without notifying and
        /// leaves areadatosID untouched.
        /// </summary>
        public virtual areadatos areadatos
        {
            get { return base.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        /// <summary>
        /// Compared by the string codigo rather than an integer id, matching the string articuloID;
        /// bodega, ccosto and cuenta below use the same string comparison.
        /// </summary>
        public virtual articulo articulo
        {
            get { return base.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
        public virtual bodega bodega
        {
            get { return base.ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID) ? LazyLoader.Load(this, ref _bodega) : _bodega; }
            set { _bodega = value; }
        }
        public virtual ccosto ccosto
        {
            get { return base.ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID) ? LazyLoader.Load(this, ref _ccosto) : _ccosto; }
            set { _ccosto = value; }
        }
        public virtual cuenta cuenta
        {
            get { return base.ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID) ? LazyLoader.Load(this, ref _cuenta) : _cuenta; }
            set { _cuenta = value; }
        }
        public virtual documento documento
        {
            get { return base.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        /// <summary>
        /// Second documento navigation, tied to docrelaID rather than documentID, so one row can
        /// point at two documents.
        /// </summary>
        public virtual documento documentorela
        {
            get { return base.ShoudLoadNavigationProperty(_documentorela?.id, docrelaID) ? LazyLoader.Load(this, ref _documentorela) : _documentorela; }
            set { _documentorela = value; }
        }
        public virtual empresa empresa
        {
            get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tercero tercero
        {
            get { return base.ShoudLoadNavigationProperty(_tercero?.id, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set { _tercero = value; }
        }

        /// <summary>
        /// Only seeds itimptoretes; every other field keeps its default (0, false or null) and
        /// LazyLoader stays null.
        /// </summary>
        public itcontab()
        {
            itimptoretes = new HashSet<itimptorete>();
        }

        /// <summary>
        /// Outside the notification pattern: no backing field above and no change notification, so
        /// bindings are not told when it changes.
        /// </summary>
        public Int32 originalID { get; set; }
    }
}
