/*
 * Holds one condition row of a promotion as a bindable entity and turns it into a readable Spanish
 * summary. Every scalar setter goes through the overridden OnPropertyChanged, which marks both
 * cached results as stale. After that, ToString and HayCondiciones rebuild on their next call;
 * otherwise they return the stored value. Related entities are reached through getters that ask
 * ShoudLoadNavigationProperty whether the cached object matches the foreign key, and when it says
 * so they call LazyLoader.Load on the backing field. ToString reads several of these navigation
 * properties, so building the text can trigger loads through the supplied loader.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ERP.Entities
{
    public class condicionpromo : BindableBase
    {
        private int _id;
        private int _promocionID;
        private bool _empleados;
        private bool _tarjetahabientes;
        private bool _cumpleanoscli;
        private string _clienteID;
        private string _vendedorID;
        private string _grupoterID;
        private string _fpagoID;
        private string _tipodocID;
        private decimal _vrveneficio;
        private string _tipodocgrupoID;
        private bool _excluir;
        private string _ciudadID;
        /// <summary>
        /// Selects the summary wording in ToString: true gives "mayor o igual a" thresholds, false
        /// gives "por cada" repetitions with optional limits.
        /// </summary>
        private bool _montomayoi;
        private bool _soloartspromo;
        private decimal _montocant;
        private decimal _montovalor;
        private string _articuloID;
        private bool _exigirtodos;
        /// <summary>
        /// _limitecada and _limitecadainf appear in ToString as "hasta" and "desde" counts. They
        /// appear only when montomayoi is false and at least one of them is positive.
        /// </summary>
        private int _limitecada;
        private int _orden;
        private int _limitecadainf;
        private bool _paraembalaje;
        private int _antiguedadcli;
        private string _dptoID;
        private bool _bonificarespeciecomodto;
        private string _listprecioID;
        private int _empresaID;
        private bool _dtocomobono;
        private bool _dtocomovalor;
        /// <summary>
        /// Key for articulobase, a long compared against articulobase.id in the navigation getter
        /// rather than against articuloID.
        /// </summary>
        private long _articulobasevarianteID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private bool _bonificararticulousado;
        private bool _descuentoabsoluto;
        private articulo _articulo;
        private articulobase _articulobase;
        private ciudad _ciudad;
        private dpto _dpto;
        private empresa _empresa;
        private fpago _fpago;
        private grupoter _grupoter;
        private listprecio _listprecio;
        private promocion _promocion;
        private tercero _cliente;
        private tercero _vendedor;
        private tipodoc _tipodoc;
        private tipodocgrupo _tipodocgrupo;

        /// <summary>
        /// The ": this()" call runs the parameterless constructor first, then stores the delegate
        /// that the navigation getters pass to LazyLoader.Load.
        /// </summary>
        public condicionpromo(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays unset when the parameterless constructor is used; a navigation getter that decides
        /// to load passes whatever is stored here to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Propiedades simples con OnPropertyChanged

        /// <summary>
        /// Each setter passes its own name explicitly, so the override below receives it and
        /// invalidates both cached results on every scalar change.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public int promocionID
        {
            get { return _promocionID; }
            set { _promocionID = value; OnPropertyChanged("promocionID");}
        }
        public bool empleados
        {
            get { return _empleados; }
            set { _empleados = value; OnPropertyChanged("empleados");}
        }
        public bool tarjetahabientes
        {
            get { return _tarjetahabientes; }
            set { _tarjetahabientes = value; OnPropertyChanged("tarjetahabientes");}
        }
        public bool cumpleanoscli
        {
            get { return _cumpleanoscli; }
            set { _cumpleanoscli = value; OnPropertyChanged("cumpleanoscli");}
        }
        public string clienteID
        {
            get { return _clienteID; }
            set { _clienteID = value; OnPropertyChanged("clienteID");}
        }
        public string vendedorID
        {
            get { return _vendedorID; }
            set { _vendedorID = value; OnPropertyChanged("vendedorID");}
        }
        public string grupoterID
        {
            get { return _grupoterID; }
            set { _grupoterID = value; OnPropertyChanged("grupoterID");}
        }
        public string fpagoID
        {
            get { return _fpagoID; }
            set { _fpagoID = value; OnPropertyChanged("fpagoID");}
        }
        public string tipodocID
        {
            get { return _tipodocID; }
            set { _tipodocID = value; OnPropertyChanged("tipodocID");}
        }
        public decimal vrveneficio
        {
            get { return _vrveneficio; }
            set { _vrveneficio = value; OnPropertyChanged("vrveneficio");}
        }
        public string tipodocgrupoID
        {
            get { return _tipodocgrupoID; }
            set { _tipodocgrupoID = value; OnPropertyChanged("tipodocgrupoID");}
        }
        public bool excluir
        {
            get { return _excluir; }
            set { _excluir = value; OnPropertyChanged("excluir");}
        }
        public string ciudadID
        {
            get { return _ciudadID; }
            set { _ciudadID = value; OnPropertyChanged("ciudadID");}
        }
        public bool montomayoi
        {
            get { return _montomayoi; }
            set { _montomayoi = value; OnPropertyChanged("montomayoi");}
        }
        public bool soloartspromo
        {
            get { return _soloartspromo; }
            set { _soloartspromo = value; OnPropertyChanged("soloartspromo");}
        }
        public decimal montocant
        {
            get { return _montocant; }
            set { _montocant = value; OnPropertyChanged("montocant");}
        }
        public decimal montovalor
        {
            get { return _montovalor; }
            set { _montovalor = value; OnPropertyChanged("montovalor");}
        }
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID");}
        }
        public bool exigirtodos
        {
            get { return _exigirtodos; }
            set { _exigirtodos = value; OnPropertyChanged("exigirtodos");}
        }
        public int limitecada
        {
            get { return _limitecada; }
            set { _limitecada = value; OnPropertyChanged("limitecada");}
        }
        public int orden
        {
            get { return _orden; }
            set { _orden = value; OnPropertyChanged("orden");}
        }
        public int limitecadainf
        {
            get { return _limitecadainf; }
            set { _limitecadainf = value; OnPropertyChanged("limitecadainf");}
        }
        public bool paraembalaje
        {
            get { return _paraembalaje; }
            set { _paraembalaje = value; OnPropertyChanged("paraembalaje");}
        }
        public int antiguedadcli
        {
            get { return _antiguedadcli; }
            set { _antiguedadcli = value; OnPropertyChanged("antiguedadcli");}
        }
        public string dptoID
        {
            get { return _dptoID; }
            set { _dptoID = value; OnPropertyChanged("dptoID");}
        }
        public bool bonificarespeciecomodto
        {
            get { return _bonificarespeciecomodto; }
            set { _bonificarespeciecomodto = value; OnPropertyChanged("bonificarespeciecomodto");}
        }
        public string listprecioID
        {
            get { return _listprecioID; }
            set { _listprecioID = value; OnPropertyChanged("listprecioID");}
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID");}
        }
        public bool dtocomobono
        {
            get { return _dtocomobono; }
            set { _dtocomobono = value; OnPropertyChanged("dtocomobono");}
        }
        public bool dtocomovalor
        {
            get { return _dtocomovalor; }
            set { _dtocomovalor = value; OnPropertyChanged("dtocomovalor");}
        }
        public long articulobasevarianteID
        {
            get { return _articulobasevarianteID; }
            set { _articulobasevarianteID = value; OnPropertyChanged("articulobasevarianteID");}
        }
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor");}
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo");}
        }
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor");}
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate");}
        }
        public bool bonificararticulousado
        {
            get { return _bonificararticulousado; }
            set { _bonificararticulousado = value; OnPropertyChanged("bonificararticulousado");}
        }
        public bool descuentoabsoluto
        {
            get { return _descuentoabsoluto; }
            set { _descuentoabsoluto = value; OnPropertyChanged("descuentoabsoluto");}
        }
        /// <summary>
        /// The getter compares the cached entity's key, which is null when nothing is cached, with
        /// the foreign-key property. When ShoudLoadNavigationProperty returns true, the entity is
        /// fetched through LazyLoader.Load into the backing field by ref; otherwise the cached
        /// object is returned. The setter only stores the object: it raises no notification and
        /// does not mark the ToString text as stale.
        /// </summary>
        public virtual articulo articulo
        {
            get { return ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
        public virtual articulobase articulobase
        {
            get { return ShoudLoadNavigationProperty(_articulobase?.id, articulobasevarianteID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase; }
            set { _articulobase = value; }
        }
        public virtual ciudad ciudad
        {
            get { return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID) ? LazyLoader.Load(this, ref _ciudad) : _ciudad; }
            set { _ciudad = value; }
        }
        public virtual dpto dpto
        {
            get { return ShoudLoadNavigationProperty(_dpto?.codigo, dptoID) ? LazyLoader.Load(this, ref _dpto) : _dpto; }
            set { _dpto = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual fpago fpago
        {
            get { return ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID) ? LazyLoader.Load(this, ref _fpago) : _fpago; }
            set { _fpago = value; }
        }
        public virtual grupoter grupoter
        {
            get { return ShoudLoadNavigationProperty(_grupoter?.codigo, grupoterID) ? LazyLoader.Load(this, ref _grupoter) : _grupoter; }
            set { _grupoter = value; }
        }
        public virtual listprecio listprecio
        {
            get { return ShoudLoadNavigationProperty(_listprecio?.codigo, listprecioID) ? LazyLoader.Load(this, ref _listprecio) : _listprecio; }
            set { _listprecio = value; }
        }
        public virtual promocion promocion
        {
            get { return ShoudLoadNavigationProperty(_promocion?.id, promocionID) ? LazyLoader.Load(this, ref _promocion) : _promocion; }
            set { _promocion = value; }
        }
        /// <summary>
        /// cliente and vendedor share the tercero type, but each keeps its own backing field keyed
        /// by clienteID or vendedorID, so one can be cached while the other loads.
        /// </summary>
        public virtual tercero cliente
        {
            get { return ShoudLoadNavigationProperty(_cliente?.id, clienteID) ? LazyLoader.Load(this, ref _cliente) : _cliente; }
            set { _cliente = value; }
        }
        public virtual tercero vendedor
        {
            get { return ShoudLoadNavigationProperty(_vendedor?.id, vendedorID) ? LazyLoader.Load(this, ref _vendedor) : _vendedor; }
            set { _vendedor = value; }
        }
        public virtual tipodoc tipodoc
        {
            get { return ShoudLoadNavigationProperty(_tipodoc?.codigo, tipodocID) ? LazyLoader.Load(this, ref _tipodoc) : _tipodoc; }
            set { _tipodoc = value; }
        }
        public virtual tipodocgrupo tipodocgrupo
        {
            get { return ShoudLoadNavigationProperty(_tipodocgrupo?.codigo, tipodocgrupoID) ? LazyLoader.Load(this, ref _tipodocgrupo) : _tipodocgrupo; }
            set { _tipodocgrupo = value; }
        }
        #endregion

        //No mapeados
        public bool debeRecontruirstr;
        /// <summary>
        /// Cached summary built by ToString. It is public, like the stale flag above, so outside
        /// code that writes either field decides whether the next ToString rebuilds.
        /// </summary>
        public string strRepresentativa;
        private bool _HayCondiciones;
        private const string strExcluirTodo = "Excluir todo";
        private const string strSinCondiciones = "Sin condiciones";
        /// <summary>
        /// Scratch list of summary pieces, created on first use through cads and cleared at the
        /// start of every rebuild.
        /// </summary>
        private List<string> _cads;

        /// <summary>
        /// Starts true so that the first HayCondiciones call computes the answer instead of
        /// returning the default false.
        /// </summary>
        private bool debeReconstruirHayCondiciones = true;

        public condicionpromo()
        {
            
        }

        private List<string> cads
        {
            get { if (_cads == null)
                    _cads = new List<string>();
                return _cads; }
        }

        /// <summary>
        /// Every scalar setter ends here. Besides forwarding to the base, it flags both cached
        /// results so that the next ToString and HayCondiciones recompute. Writing a backing field
        /// directly or using a navigation setter bypasses this.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            debeRecontruirstr = true;
            debeReconstruirHayCondiciones = true;
        }

        /// <summary>
        /// Treats null and empty alike, so an ID of "" counts as no filter in both ToString and
        /// HayCondiciones.
        /// </summary>
        private bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Returns the cached text when it is non-empty and not flagged stale. Otherwise it
        /// rebuilds in three steps: the customer and document filters, then the amount or quantity
        /// rule and the bonus product unless excluir is set, then the join into one string.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(strRepresentativa) && !debeRecontruirstr)
                return strRepresentativa;

            debeRecontruirstr = false;
            cads.Clear();
            if (empleados)
                cads.Add("Empleados");
            if (tarjetahabientes)
                cads.Add("Tarjetahabientes");
            if (cumpleanoscli)
                cads.Add("Clientes de cumpleaños");
            if (!EsNull(clienteID))
                cads.Add("Cliente: '" + clienteID + "'");
            // Group, document group, payment form, city and department print the related entity's
            // name or detail, so each read goes through its lazy getter and may load that entity.
            // Client, seller and document type print the raw ID.
            if (!EsNull(grupoterID))
                cads.Add("Grupo de terceros: '" + grupoter.nombre + "'");
            if (!EsNull(vendedorID))
                cads.Add("Vendedor: '" + vendedorID + "'");
            if (!EsNull(tipodocID))
                cads.Add("Tipo de documento: '" + tipodocID + "'");
            if (!EsNull(tipodocgrupoID))
                cads.Add("Grupo de tipodocs: '" + tipodocgrupo.nombre + "'");
            if (!EsNull(fpagoID))
                cads.Add("Forma de pago: '" + fpago.detalle + "'");
            if (!EsNull(ciudadID))
                cads.Add("Ciudad: '" + ciudad.nombre + "'");
            if (!EsNull(dptoID))
                cads.Add("Departamento: '" + dpto.nombre + "'");
            // Only a positive number of months appears; zero or a negative value leaves this piece
            // out.
            if (antiguedadcli > 0)
                cads.Add("Antiguedad (meses): " + antiguedadcli.ToString());
            // When excluir is true, the whole article and amount part is skipped; only the filters
            // above remain, and the final text is prefixed with "Excluir  ".
            if (!excluir)
            {
                string strsoloarts = soloartspromo ? " de artículos de la promoción" : " de artículos de la factura";
                // exigirtodos takes effect only together with soloartspromo, and in that case the
                // amount and quantity fields are not shown at all.
                if (ExigirTodosLosArstProms())
                {
                    strsoloarts += " - Exigir todos y cantidades para c/art";
                    cads.Add(strsoloarts);
                }
                else if (HayMontoOCant())
                {
                    string str = null;
                    string strlimites = string.Empty;
                    // With booleans, & and | give the same result as && and ||. Limits are shown
                    // only in "por cada" mode. Example: limitecadainf 2 and limitecada 5 give "
                    // (desde: 2 hasta: 5 veces)". With limitecadainf 0 and limitecada 3, an empty
                    // first part is joined and the result is " ( hasta: 3 veces)".
                    if (!montomayoi & (limitecadainf > 0 | limitecada > 0))
                    {
                        var lim1 = limitecadainf > 0 ? "desde: " + limitecadainf.ToString() : "";
                        var lim2 = limitecada > 0 ? "hasta: " + limitecada.ToString() : "";
                        strlimites = $" ({string.Join(" ", lim1, lim2)} veces)";
                    }
                    // montovalor takes precedence over montocant when both are positive. Example
                    // with montomayoi false, montovalor 50000, no limits and soloartspromo false:
                    // "Por cada: $", then 50000 in N format, then " en monto  de artículos de la
                    // factura".
                    if (montovalor > 0)
                    {
                        str = montomayoi ? "Monto mayor o igual a: ${0} {1}" : "Por cada: ${0}{2} en monto {1}";
                        str = string.Format(str, montovalor.ToString("N"), strsoloarts, strlimites);
                    }
                    else if (montocant > 0)
                    {
                        // The arguments are count, unit label, article scope and limits. The
                        // "mayor o igual" pattern has no {3}, which matches strlimites being empty
                        // in that mode.
                        str = montomayoi ? "Cantidad mayor o igual a: {0} {1} {2}" : "Por cada: {0} {1}{3} {2}";
                        str = string.Format(str, montocant.ToString("N"), paraembalaje ? " embalajes" : "unidades", strsoloarts, strlimites);
                    }
                    cads.Add(str);
                }
                else
                {
                    cads.Add("Cualquier item " + strsoloarts);
                }
                // Reads both articulo and articulobase through their lazy getters. The variant
                // name comes from articulobase, keyed by articulobasevarianteID.
                if (!EsNull(articuloID))
                {
                    cads.Add(($"Producto bonificado: '{articulo.ToString()}', Variante: '{articulobase.nombrebusqueda}'"));
                }
            }
            if (cads.Any())
            {
                string strfinal = string.Join(",  ", cads);
                strfinal = (excluir ? "Excluir  " : "") + strfinal;
                strRepresentativa = strfinal;
            }
            else if (excluir)
            {
                strRepresentativa = strExcluirTodo;
            }
            else
            {
                strRepresentativa = strSinCondiciones;
            }
            return strRepresentativa;
        }

        /// <summary>
        /// Cached like ToString and recomputed only after a scalar change. It is true when any
        /// customer, document, location, seniority, amount or quantity filter is set. excluir,
        /// soloartspromo, exigirtodos and articuloID do not count on their own.
        /// </summary>
        public bool HayCondiciones()
        {
            if (debeReconstruirHayCondiciones)
            {
                debeReconstruirHayCondiciones = false;
                _HayCondiciones = false;
                if (empleados)
                    _HayCondiciones = true;
                if (tarjetahabientes)
                    _HayCondiciones = true;
                if (cumpleanoscli)
                    _HayCondiciones = true;
                if (!EsNull(clienteID))
                    _HayCondiciones = true;
                if (!EsNull(grupoterID))
                    _HayCondiciones = true;
                if (!EsNull(vendedorID))
                    _HayCondiciones = true;
                if (!EsNull(tipodocID))
                    _HayCondiciones = true;
                if (!EsNull(tipodocgrupoID))
                    _HayCondiciones = true;
                if (!EsNull(fpagoID))
                    _HayCondiciones = true;
                if (!EsNull(ciudadID))
                    _HayCondiciones = true;
                if (!EsNull(dptoID))
                    _HayCondiciones = true;
                if (antiguedadcli > 0)
                    _HayCondiciones = true;
                if (HayMontoOCant())
                    _HayCondiciones = true;
            }
            return _HayCondiciones;
        }

        /// <summary>
        /// True when either threshold is positive; zero or negative values in both mean there is no
        /// amount or quantity rule.
        /// </summary>
        public bool HayMontoOCant()
        {
            return montovalor > 0 | montocant > 0;
        }

        /// <summary>
        /// Both flags must be true; exigirtodos alone returns false here.
        /// </summary>
        public bool ExigirTodosLosArstProms()
        {
            return exigirtodos & soloartspromo;
        }
    }
}
