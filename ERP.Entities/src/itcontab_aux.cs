/*
 * Stores a row with the same account, amount and reference columns as itcontab plus the strings
 * tdr and numdocr, linked through documentID. Scalar setters write a private field and then raise
 * a BindableBase change notification under their own name. Navigation getters cache related rows
 * in fields and call the loader delegate only when ShoudLoadNavigationProperty, given the cached
 * key and a foreign key, returns true. Unlike itcontab there is no itimptoretes collection, no
 * itemsID, costerror, itfpagoID, valorex, tipoimpexogena or originalID, and the parameterless
 * constructor does nothing.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    /// <summary>
    /// Makes the debugger show each instance by its id value instead of the type name.
    /// </summary>
    [DebuggerDisplay("id: {id}")]
    public class itcontab_aux : BindableBase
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
        /// Nullable, so a row may carry no related document number; a null here reaches the load
        /// check as a null foreign key.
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
        /// Held by reference: only assigning a new array notifies, and editing bytes inside the
        /// current one raises nothing.
        /// </summary>
        private Byte[] _versionfila;
        private String _presentacion;
        private Int32 _factorpres;
        private Nullable<Decimal> _base2;
        private Nullable<Boolean> _nodeduc;
        private Int32 _areadatosID;
        private String _tdr;
        private String _numdocr;
        private Int32 _empresaID;
    
        private areadatos _areadatos;
        private articulo _articulo;
        private bodega _bodega;
        private ccosto _ccosto;
        private cuenta _cuenta;
        private documento _documento;
        private documento_aux _documento_aux;
        private empresa _empresa;
        private tercero _tercero;
        /// <summary>
        /// Chains to the empty parameterless constructor and then stores the loader; objects built
        /// without this constructor keep LazyLoader null.
        /// </summary>
        public itcontab_aux(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegate passed to the Load extension by each navigation getter when the load check
        /// succeeds.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// Pattern for every scalar property below: assign the field, then notify with the property
        /// name so handlers see the new value; with no equality check, writing an equal value still
        /// notifies.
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
        /// Debit and credit are independent non-nullable decimals defaulting to 0; this class
        /// neither balances them nor keeps one at zero.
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
        /// The @ only escapes the keyword, so the property is named base and the notification
        /// string omits the @.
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
        /// <summary>
        /// tdr and numdocr are plain strings stored and notified like the other scalars; no
        /// navigation property here is keyed on them.
        /// </summary>
        public String tdr
        {
            get { return _tdr; }
            set
            {
                _tdr = value;
                OnPropertyChanged("tdr");
            }
        }
        public String numdocr
        {
            get { return _numdocr; }
            set
            {
                _numdocr = value;
                OnPropertyChanged("numdocr");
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
    
        /// <summary>
        /// _areadatos?.id is null when nothing is cached and goes to ShoudLoadNavigationProperty
        /// with areadatosID; on true the loader fills the field through the ref argument and that
        /// result is returned, otherwise the cached field, possibly null, is returned as is. The
        /// setter stores the row without notifying and leaves areadatosID unchanged.
        /// </summary>
        public virtual areadatos areadatos
        {
            get { return base.ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        /// <summary>
        /// Compared by the string codigo against the string articuloID; bodega, ccosto and cuenta
        /// below use the same string comparison.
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
            get { return base.ShoudLoadNavigationProperty(_documento?.id, docrelaID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        public virtual documento_aux documento_aux
        {
            get { return base.ShoudLoadNavigationProperty(_documento_aux?.id, documentID) ? LazyLoader.Load(this, ref _documento_aux) : _documento_aux; }
            set { _documento_aux = value; }
        }
        /// <summary>
        /// empresaID is a non-nullable int, so the check always gets a number, 0 when the company
        /// was never set.
        /// </summary>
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
        /// Leaves every field at its default and LazyLoader null; there is no collection to seed.
        /// </summary>
        public itcontab_aux()
        {
        }
    }
}
