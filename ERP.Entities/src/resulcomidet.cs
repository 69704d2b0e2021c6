/*
 * Holds one flat row of results: identifiers, dates, text and amounts, each exposed as a property
 * whose setter stores the value and then raises a change notification through BindableBase, so
 * bound views see every assignment. The one relation is to empresa. Its getter returns the cached
 * object, or asks the injected loader delegate for it, keyed by empresaID, when
 * ShoudLoadNavigationProperty says so. Build the row with the delegate constructor when empresa
 * should load on demand; the parameterless constructor leaves the loader null. No property is
 * computed from another: every value is whatever the caller last assigned.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // resulcomidet
    /// <summary>
    /// It is just an auxilliary class to store the results for <seealso cref="resulcomi"/> object
    /// </summary>
    public class resulcomidet : BindableBase
    {
        #region Primitive Properties
    
        /// <summary>
        /// Every setter in this class takes the same two steps: store the new value, then call
        /// OnPropertyChanged with the property's name. Storing first means any handler that reads
        /// the property during the notification sees the new value. The notification fires on every
        /// assignment, even when the value is unchanged, so copying a whole row raises one event
        /// per property.
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                // The name is a hard-coded string that must match the property name exactly;
                // renaming the property means editing this literal too, or listeners are told
                // about a name that no longer exists.
                OnPropertyChanged("id");
            }
        }
        /// <summary>
        /// Backing fields hold the state; writing to one directly skips the notification, so any
        /// update that bound views must see has to go through the property.
        /// </summary>
        private int _id;
    
        /// <summary>
        /// A non-nullable DateTime, so a row that never had it assigned carries DateTime.MinValue
        /// rather than null; callers that need to tell "not set" apart must test for that value.
        /// </summary>
        public System.DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
        private System.DateTime _fecha;
    
        /// <summary>
        /// Text properties such as tipo, clasedoc and tipocomision read null, not an empty string,
        /// until assigned, and no list of allowed values is checked.
        /// </summary>
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        private string _tipo;
    
        /// <summary>
        /// Kept as a string, so values that look numeric compare and sort as text: under ordinal
        /// comparison "10" sorts before "9".
        /// </summary>
        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }
        private string _numero;
    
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
    
        /// <summary>
        /// From here on most numeric values are Nullable&lt;decimal&gt;, so null stays distinct
        /// from zero; C# lifted arithmetic with a null operand yields null, for example 3m + null
        /// gives null, not 3.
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
    
        public Nullable<decimal> vrunit
        {
            get { return _vrunit; }
            set
            {
                _vrunit = value;
                OnPropertyChanged("vrunit");
            }
        }
        private Nullable<decimal> _vrunit;
    
        public Nullable<decimal> vrsubtotal
        {
            get { return _vrsubtotal; }
            set
            {
                _vrsubtotal = value;
                OnPropertyChanged("vrsubtotal");
            }
        }
        private Nullable<decimal> _vrsubtotal;
    
        public Nullable<decimal> vrdto
        {
            get { return _vrdto; }
            set
            {
                _vrdto = value;
                OnPropertyChanged("vrdto");
            }
        }
        private Nullable<decimal> _vrdto;
    
        /// <summary>
        /// No setter in this class validates its input: negative numbers, values of any size and
        /// null are all stored as given.
        /// </summary>
        public Nullable<decimal> putilitem
        {
            get { return _putilitem; }
            set
            {
                _putilitem = value;
                OnPropertyChanged("putilitem");
            }
        }
        private Nullable<decimal> _putilitem;
    
        public Nullable<decimal> prentaitem
        {
            get { return _prentaitem; }
            set
            {
                _prentaitem = value;
                OnPropertyChanged("prentaitem");
            }
        }
        private Nullable<decimal> _prentaitem;
    
        public Nullable<decimal> vrcomision
        {
            get { return _vrcomision; }
            set
            {
                _vrcomision = value;
                OnPropertyChanged("vrcomision");
            }
        }
        private Nullable<decimal> _vrcomision;
    
        public string factura
        {
            get { return _factura; }
            set
            {
                _factura = value;
                OnPropertyChanged("factura");
            }
        }
        private string _factura;
    
        public Nullable<decimal> saldo
        {
            get { return _saldo; }
            set
            {
                _saldo = value;
                OnPropertyChanged("saldo");
            }
        }
        private Nullable<decimal> _saldo;
    
        public Nullable<decimal> vrabono
        {
            get { return _vrabono; }
            set
            {
                _vrabono = value;
                OnPropertyChanged("vrabono");
            }
        }
        private Nullable<decimal> _vrabono;
    
        public string clasedoc
        {
            get { return _clasedoc; }
            set
            {
                _clasedoc = value;
                OnPropertyChanged("clasedoc");
            }
        }
        private string _clasedoc;
    
        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }
        private string _clienteID;
    
        /// <summary>
        /// Nullable&lt;int&gt;, while antiguedadcliente further down is a plain int; an unset dias
        /// reads as null, but an unset antiguedadcliente reads as 0.
        /// </summary>
        public Nullable<int> dias
        {
            get { return _dias; }
            set
            {
                _dias = value;
                OnPropertyChanged("dias");
            }
        }
        private Nullable<int> _dias;
    
        /// <summary>
        /// Both dates here are nullable, unlike fecha and fechacomi, which always hold a value
        /// (DateTime.MinValue if never assigned).
        /// </summary>
        public Nullable<System.DateTime> fechafactura
        {
            get { return _fechafactura; }
            set
            {
                _fechafactura = value;
                OnPropertyChanged("fechafactura");
            }
        }
        private Nullable<System.DateTime> _fechafactura;
    
        public Nullable<System.DateTime> fechavencefactura
        {
            get { return _fechavencefactura; }
            set
            {
                _fechavencefactura = value;
                OnPropertyChanged("fechavencefactura");
            }
        }
        private Nullable<System.DateTime> _fechavencefactura;
    
        /// <summary>
        /// Stored as plain text; nothing in this class parses or evaluates it.
        /// </summary>
        public string formula
        {
            get { return _formula; }
            set
            {
                _formula = value;
                OnPropertyChanged("formula");
            }
        }
        private string _formula;
    
        /// <summary>
        /// A nullable identifier with no navigation property attached; in this class only empresaID
        /// is resolved to an object.
        /// </summary>
        public Nullable<int> reglaID
        {
            get { return _reglaID; }
            set
            {
                _reglaID = value;
                OnPropertyChanged("reglaID");
            }
        }
        private Nullable<int> _reglaID;
    
        /// <summary>
        /// The only long-typed property. Being Nullable&lt;long&gt;, it accepts an int by implicit
        /// widening, but reading it back into an int needs an explicit cast.
        /// </summary>
        public Nullable<long> idreg
        {
            get { return _idreg; }
            set
            {
                _idreg = value;
                OnPropertyChanged("idreg");
            }
        }
        private Nullable<long> _idreg;
    
        /// <summary>
        /// Nothing in the class derives any of these name strings from another property; each holds
        /// only what was last assigned.
        /// </summary>
        public string nomart
        {
            get { return _nomart; }
            set
            {
                _nomart = value;
                OnPropertyChanged("nomart");
            }
        }
        private string _nomart;
    
        public string nombreregla
        {
            get { return _nombreregla; }
            set
            {
                _nombreregla = value;
                OnPropertyChanged("nombreregla");
            }
        }
        private string _nombreregla;
    
        public string nomcliente
        {
            get { return _nomcliente; }
            set
            {
                _nomcliente = value;
                OnPropertyChanged("nomcliente");
            }
        }
        private string _nomcliente;
    
        public string nomtercomi
        {
            get { return _nomtercomi; }
            set
            {
                _nomtercomi = value;
                OnPropertyChanged("nomtercomi");
            }
        }
        private string _nomtercomi;
    
        /// <summary>
        /// As with the other nullable decimals, a null here reaches consumers unchanged, so any sum
        /// or display over these rows must decide how to treat it, for example with
        /// GetValueOrDefault(), which turns null into 0.
        /// </summary>
        public Nullable<decimal> pcomi
        {
            get { return _pcomi; }
            set
            {
                _pcomi = value;
                OnPropertyChanged("pcomi");
            }
        }
        private Nullable<decimal> _pcomi;
    
        public Nullable<decimal> pdto
        {
            get { return _pdto; }
            set
            {
                _pdto = value;
                OnPropertyChanged("pdto");
            }
        }
        private Nullable<decimal> _pdto;
    
        public Nullable<decimal> precaudo
        {
            get { return _precaudo; }
            set
            {
                _precaudo = value;
                OnPropertyChanged("precaudo");
            }
        }
        private Nullable<decimal> _precaudo;
    
        public Nullable<decimal> prentaempresa
        {
            get { return _prentaempresa; }
            set
            {
                _prentaempresa = value;
                OnPropertyChanged("prentaempresa");
            }
        }
        private Nullable<decimal> _prentaempresa;
    
        public Nullable<decimal> putilempresa
        {
            get { return _putilempresa; }
            set
            {
                _putilempresa = value;
                OnPropertyChanged("putilempresa");
            }
        }
        private Nullable<decimal> _putilempresa;
    
        public string tercomiID
        {
            get { return _tercomiID; }
            set
            {
                _tercomiID = value;
                OnPropertyChanged("tercomiID");
            }
        }
        private string _tercomiID;
    
        public string tervendID
        {
            get { return _tervendID; }
            set
            {
                _tervendID = value;
                OnPropertyChanged("tervendID");
            }
        }
        private string _tervendID;
    
        public string tipocomision
        {
            get { return _tipocomision; }
            set
            {
                _tipocomision = value;
                OnPropertyChanged("tipocomision");
            }
        }
        private string _tipocomision;
    
        public Nullable<int> vendedoresgrupo
        {
            get { return _vendedoresgrupo; }
            set
            {
                _vendedoresgrupo = value;
                OnPropertyChanged("vendedoresgrupo");
            }
        }
        private Nullable<int> _vendedoresgrupo;
    
        public Nullable<decimal> vrcostototal
        {
            get { return _vrcostototal; }
            set
            {
                _vrcostototal = value;
                OnPropertyChanged("vrcostototal");
            }
        }
        private Nullable<decimal> _vrcostototal;
    
        public Nullable<decimal> vrcostouni
        {
            get { return _vrcostouni; }
            set
            {
                _vrcostouni = value;
                OnPropertyChanged("vrcostouni");
            }
        }
        private Nullable<decimal> _vrcostouni;
    
        public Nullable<decimal> vrcxcvendedor
        {
            get { return _vrcxcvendedor; }
            set
            {
                _vrcxcvendedor = value;
                OnPropertyChanged("vrcxcvendedor");
            }
        }
        private Nullable<decimal> _vrcxcvendedor;
    
        public Nullable<decimal> vrdtofactura
        {
            get { return _vrdtofactura; }
            set
            {
                _vrdtofactura = value;
                OnPropertyChanged("vrdtofactura");
            }
        }
        private Nullable<decimal> _vrdtofactura;
    
        public Nullable<decimal> vrivafactura
        {
            get { return _vrivafactura; }
            set
            {
                _vrivafactura = value;
                OnPropertyChanged("vrivafactura");
            }
        }
        private Nullable<decimal> _vrivafactura;
    
        public Nullable<decimal> vrmentagralventas
        {
            get { return _vrmentagralventas; }
            set
            {
                _vrmentagralventas = value;
                OnPropertyChanged("vrmentagralventas");
            }
        }
        private Nullable<decimal> _vrmentagralventas;
    
        public Nullable<decimal> vrmetavendventas
        {
            get { return _vrmetavendventas; }
            set
            {
                _vrmetavendventas = value;
                OnPropertyChanged("vrmetavendventas");
            }
        }
        private Nullable<decimal> _vrmetavendventas;
    
        public Nullable<decimal> vrrecaudoempresa
        {
            get { return _vrrecaudoempresa; }
            set
            {
                _vrrecaudoempresa = value;
                OnPropertyChanged("vrrecaudoempresa");
            }
        }
        private Nullable<decimal> _vrrecaudoempresa;
    
        public Nullable<decimal> vrrecaudovend
        {
            get { return _vrrecaudovend; }
            set
            {
                _vrrecaudovend = value;
                OnPropertyChanged("vrrecaudovend");
            }
        }
        private Nullable<decimal> _vrrecaudovend;
    
        public Nullable<decimal> vrsubtfactura
        {
            get { return _vrsubtfactura; }
            set
            {
                _vrsubtfactura = value;
                OnPropertyChanged("vrsubtfactura");
            }
        }
        private Nullable<decimal> _vrsubtfactura;
    
        public Nullable<decimal> vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }
        private Nullable<decimal> _vrtotal;
    
        public Nullable<decimal> vrtotfactura
        {
            get { return _vrtotfactura; }
            set
            {
                _vrtotfactura = value;
                OnPropertyChanged("vrtotfactura");
            }
        }
        private Nullable<decimal> _vrtotfactura;
    
        public Nullable<decimal> vrtotventa
        {
            get { return _vrtotventa; }
            set
            {
                _vrtotventa = value;
                OnPropertyChanged("vrtotventa");
            }
        }
        private Nullable<decimal> _vrtotventa;
    
        public Nullable<decimal> vrtotventaneta
        {
            get { return _vrtotventaneta; }
            set
            {
                _vrtotventaneta = value;
                OnPropertyChanged("vrtotventaneta");
            }
        }
        private Nullable<decimal> _vrtotventaneta;
    
        public Nullable<decimal> vrventasempresa
        {
            get { return _vrventasempresa; }
            set
            {
                _vrventasempresa = value;
                OnPropertyChanged("vrventasempresa");
            }
        }
        private Nullable<decimal> _vrventasempresa;
    
        public Nullable<decimal> vrventasvendedor
        {
            get { return _vrventasvendedor; }
            set
            {
                _vrventasvendedor = value;
                OnPropertyChanged("vrventasvendedor");
            }
        }
        private Nullable<decimal> _vrventasvendedor;
    
        /// <summary>
        /// Non-nullable like fecha, so this property never holds null; DateTime.MinValue marks a
        /// row where it was never set.
        /// </summary>
        public System.DateTime fechacomi
        {
            get { return _fechacomi; }
            set
            {
                _fechacomi = value;
                OnPropertyChanged("fechacomi");
            }
        }
        private System.DateTime _fechacomi;
    
        public string nomvendedor
        {
            get { return _nomvendedor; }
            set
            {
                _nomvendedor = value;
                OnPropertyChanged("nomvendedor");
            }
        }
        private string _nomvendedor;

        /// <summary>
        /// Plain int key for the empresa navigation property below; the getter passes it to
        /// ShoudLoadNavigationProperty together with the cached object. Setting it does not touch
        /// the cached _empresa field, so whether the next read reloads depends on
        /// ShoudLoadNavigationProperty.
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
        private int _empresaID;

        /// <summary>
        /// A string key, unlike the int empresaID; no navigation property is built on it in this
        /// class.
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

        public int antiguedadcliente
        {
            get { return _antiguedadcliente; }
            set
            {
                _antiguedadcliente = value;
                OnPropertyChanged("antiguedadcliente");
            }
        }
        private int _antiguedadcliente;

        /// <summary>
        /// Unlike most amounts in the class, valorfacturacontado, valorfacturacredito and vrrete
        /// are plain decimals: they read 0 until assigned, so a 0 cannot be told apart from a value
        /// that was never set.
        /// </summary>
        public decimal valorfacturacontado
        {
            get { return _valorfacturacontado; }
            set
            {
                _valorfacturacontado = value;
                OnPropertyChanged("valorfacturacontado");
            }
        }
        private decimal _valorfacturacontado;

        public decimal valorfacturacredito
        {
            get { return _valorfacturacredito; }
            set
            {
                _valorfacturacredito = value;
                OnPropertyChanged("valorfacturacredito");
            }
        }
        private decimal _valorfacturacredito;

        /// <summary>
        /// int? is the same type as the Nullable&lt;int&gt; used for dias; only the spelling
        /// differs.
        /// </summary>
        public int? diasmora
        {
            get { return _diasmora; }
            set
            {
                _diasmora = value;
                OnPropertyChanged("diasmora");
            }
        }
        private int? _diasmora;

        public string codigosfpagoaplicadas
        {
            get { return _codigosfpagoaplicadas; }
            set
            {
                _codigosfpagoaplicadas = value;
                OnPropertyChanged("codigosfpagoaplicadas");
            }
        }
        private string _codigosfpagoaplicadas;

        public decimal vrrete
        {
            get { return _vrrete; }
            set
            {
                _vrrete = value;
                OnPropertyChanged("vrrete");
            }
        }
        private decimal _vrrete;
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The getter asks ShoudLoadNavigationProperty, given the cached _empresa and the empresaID
        /// key, whether to load. If it should, the getter calls LazyLoader.Load with the backing
        /// field by reference, so the loader can fill _empresa and return it; otherwise it returns
        /// the cached field as is.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                return ShoudLoadNavigationProperty(_empresa, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            }
            set
            {
                // Assigning only replaces the cached reference: it does not update empresaID and
                // raises no change notification, so callers that swap the object must set
                // empresaID themselves.
                _empresa = value;
            }
        }
        /// <summary>
        /// Cache for the related empresa; it starts null and is filled either by the setter or by
        /// LazyLoader.Load through the ref argument.
        /// </summary>
        private empresa _empresa;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves LazyLoader null, so the empresa getter has no delegate to pass to Load.
        /// </summary>
        public resulcomidet()
        {
        }

        /// <summary>
        /// Stores the delegate that the empresa getter passes to Load; it is fixed here because
        /// LazyLoader has a private setter and nothing else in the class assigns it.
        /// </summary>
        public resulcomidet(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Private and unnotified; only the delegate constructor assigns it.
        /// </summary>
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
