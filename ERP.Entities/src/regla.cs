/*
 * Holds one rule row: scalar columns, string and int foreign-key ids, nullable date and hour
 * limits, and seven weekday flags. Each setter stores its value and then calls the class's
 * OnPropertyChanged override, which raises the BindableBase notification and marks the cached
 * ToString summary stale. Each single-entity navigation getter passes the cached entity's key and
 * the matching foreign-key property to ShoudLoadNavigationProperty. On true it returns the cache;
 * on false it calls LazyLoader.Load with the injected delegate and stores the result. ToString
 * rebuilds its text only after a notifying change and otherwise returns the stored string.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// The OnPropertyChanged override further down is what ties every notifying setter to the
    /// ToString cache.
    /// </summary>
    public class regla : BindableBase
    {
        /// <summary>
        /// Backing fields for the mapped scalar properties. Write them only through their
        /// properties: assigning a field directly skips both the change notification and the
        /// staleness flag that ToString depends on.
        /// </summary>
        private int _id;
        private int _gruporeglaID;
        private string _nombre;
        private Nullable<decimal> _porcentaje;
        private string _formula;
        private Nullable<int> _prioridad;
        private bool _activa;
        private bool _acumulable;
        private bool _cumpleanoscli;
        private string _proveedorID;
        private string _clienteID;
        private string _vendedorID;
        private string _grupoterID;
        private string _tipodocID;
        private string _tipodocgrupoID;
        private string _fpagoID;
        /// <summary>
        /// Nullable date and time limits; a null value leaves the matching entry out of the
        /// ToString summary.
        /// </summary>
        private Nullable<System.DateTime> _fechadesde;
        private Nullable<System.DateTime> _fechahasta;
        private Nullable<System.TimeSpan> _horadesde;
        private Nullable<System.TimeSpan> _horahasta;
        private string _fdescripcion;
        private string _grupovendID;
        /// <summary>
        /// Seven weekday flags. ToString checks them in this same order, which fixes the order of
        /// names in the summary.
        /// </summary>
        private bool _lun;
        private bool _mar;
        private bool _mie;
        private bool _jue;
        private bool _vie;
        private bool _sab;
        private bool _dom;
        private string _zonaID;
        private int _recuentometa;
        private string _alias;
        private int _empresaID;
        private Nullable<int> _niveldetalle;
        private string _tertransferID;
        /// <summary>
        /// Backing store for reglaarts; the parameterless constructor fills it with an empty
        /// HashSet, so it starts non-null.
        /// </summary>
        private ICollection<reglaart> _reglaarts;
        /// <summary>
        /// Cached navigation entities, each filled by its getter when needed or set directly
        /// through its setter. Setting one neither changes the matching foreign-key id nor raises a
        /// notification.
        /// </summary>
        private empresa _empresa;
        private fpago _fpago;
        private gruporegla _gruporegla;
        private grupoter _grupoter;
        private grupoter _grupovendedor;
        private tercero _cliente;
        private tercero _proveedor;
        private tercero _tertransfer;
        private tercero _vendedor;
        private tipodoc _tipodoc;
        private tipodocgrupo _tipodocgrupo;
        private zona _zona;
    
        /// <summary>
        /// Chains to the parameterless constructor first, so reglaarts is already an empty set
        /// before the delegate is stored for the navigation getters.
        /// </summary>
        public regla(Action<object, string> lazyLoader) : this() {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Remains null for instances built with the parameterless constructor, because nothing
        /// else in the class assigns it.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get => _id;
            set {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int gruporeglaID
        {
            get => _gruporeglaID;
            set {
                _gruporeglaID = value;
                OnPropertyChanged("gruporeglaID");
            }
        }
    
        public string nombre
        {
            get => _nombre;
            set {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
    
        public Nullable<decimal> porcentaje
        {
            get => _porcentaje;
            set {
                _porcentaje = value;
                OnPropertyChanged("porcentaje");
            }
        }
    
        public string formula
        {
            get => _formula;
            set {
                _formula = value;
                OnPropertyChanged("formula");
            }
        }
    
        public Nullable<int> prioridad
        {
            get => _prioridad;
            set {
                _prioridad = value;
                OnPropertyChanged("prioridad");
            }
        }
    
        public bool activa
        {
            get => _activa;
            set {
                _activa = value;
                OnPropertyChanged("activa");
            }
        }
    
        public bool acumulable
        {
            get => _acumulable;
            set {
                _acumulable = value;
                OnPropertyChanged("acumulable");
            }
        }
    
        public bool cumpleanoscli
        {
            get => _cumpleanoscli;
            set {
                _cumpleanoscli = value;
                OnPropertyChanged("cumpleanoscli");
            }
        }
    
        public string proveedorID
        {
            get => _proveedorID;
            set {
                _proveedorID = value;
                OnPropertyChanged("proveedorID");
            }
        }
    
        public string clienteID
        {
            get => _clienteID;
            set {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }
    
        public string vendedorID
        {
            get => _vendedorID;
            set {
                _vendedorID = value;
                OnPropertyChanged("vendedorID");
            }
        }
    
        public string grupoterID
        {
            get => _grupoterID;
            set {
                _grupoterID = value;
                OnPropertyChanged("grupoterID");
            }
        }
    
        public string tipodocID
        {
            get => _tipodocID;
            set {
                _tipodocID = value;
                OnPropertyChanged("tipodocID");
            }
        }
    
        public string tipodocgrupoID
        {
            get => _tipodocgrupoID;
            set {
                _tipodocgrupoID = value;
                OnPropertyChanged("tipodocgrupoID");
            }
        }
    
        public string fpagoID
        {
            get => _fpagoID;
            set {
                _fpagoID = value;
                OnPropertyChanged("fpagoID");
            }
        }
    
        /// <summary>
        /// These date and hour properties, plus the weekday flags, are all that ToString reads.
        /// Even so, every notifying setter in the class marks the summary stale.
        /// </summary>
        public Nullable<System.DateTime> fechadesde
        {
            get => _fechadesde;
            set {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
    
        public Nullable<System.DateTime> fechahasta
        {
            get => _fechahasta;
            set {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }
    
        public Nullable<System.TimeSpan> horadesde
        {
            get => _horadesde;
            set {
                _horadesde = value;
                OnPropertyChanged("horadesde");
            }
        }
    
        public Nullable<System.TimeSpan> horahasta
        {
            get => _horahasta;
            set {
                _horahasta = value;
                OnPropertyChanged("horahasta");
            }
        }
    
        public string fdescripcion
        {
            get => _fdescripcion;
            set {
                _fdescripcion = value;
                OnPropertyChanged("fdescripcion");
            }
        }
    
        public string grupovendID
        {
            get => _grupovendID;
            set {
                _grupovendID = value;
                OnPropertyChanged("grupovendID");
            }
        }
    
         public bool lun
        {
            get => _lun;
            set {
                _lun = value;
                OnPropertyChanged("lun");
            }
        }
    
        public bool mar
        {
            get => _mar;
            set {
                _mar = value;
                OnPropertyChanged("mar");
            }
        }
    
        public bool mie
        {
            get => _mie;
            set {
                _mie = value;
                OnPropertyChanged("mie");
            }
        }
    
        public bool jue
        {
            get => _jue;
            set {
                _jue = value;
                OnPropertyChanged("jue");
            }
        }
    
        public bool vie
        {
            get => _vie;
            set {
                _vie = value;
                OnPropertyChanged("vie");
            }
        }
    
        public bool sab
        {
            get => _sab;
            set {
                _sab = value;
                OnPropertyChanged("sab");
            }
        }
    
        public bool dom
        {
            get => _dom;
            set {
                _dom = value;
                OnPropertyChanged("dom");
            }
        }
    
        public string zonaID
        {
            get => _zonaID;
            set {
                _zonaID = value;
                OnPropertyChanged("zonaID");
            }
        }
    
        public int recuentometa
        {
            get => _recuentometa;
            set {
                _recuentometa = value;
                OnPropertyChanged("recuentometa");
            }
        }
    
        public string alias
        {
            get => _alias;
            set {
                _alias = value;
                OnPropertyChanged("alias");
            }
        }
    
        public int empresaID
        {
            get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public Nullable<int> niveldetalle
        {
            get => _niveldetalle;
            set {
                _niveldetalle = value;
                OnPropertyChanged("niveldetalle");
            }
        }
    
        public string tertransferID
        {
            get => _tertransferID;
            set {
                _tertransferID = value;
                OnPropertyChanged("tertransferID");
            }
        }
    
        /// <summary>
        /// Unlike the single navigations, this getter has no key check: every read goes through
        /// LazyLoader.Load with the backing field passed by reference. The setter stores the value
        /// without any notification.
        /// </summary>
        public virtual ICollection<reglaart> reglaarts
        {
            get => LazyLoader.Load<ICollection<reglaart>>(this, ref _reglaarts);
            set => _reglaarts = value;
        }

        /// <summary>
        /// Shape shared by every single navigation below: the cached entity's key and the
        /// foreign-key property go to ShoudLoadNavigationProperty. True returns the cache; false
        /// calls LazyLoader.Load and stores its result. The cached side is Nullable&lt;int&gt;
        /// because _empresa?.id yields null when nothing is cached.
        /// </summary>
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, int>(_empresa?.id, empresaID) ? _empresa : _empresa = LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        /// <summary>
        /// String-keyed navigations compare the cached entity's codigo, or its id for tercero,
        /// against the string foreign-key property.
        /// </summary>
        public virtual fpago fpago
        {
            get => ShoudLoadNavigationProperty<string, string>(_fpago?.codigo, fpagoID) ? _fpago : _fpago = LazyLoader.Load(this, ref _fpago);
            set => _fpago = value;
        }

        public virtual gruporegla gruporegla
        {
            get => ShoudLoadNavigationProperty<Nullable<int>, int>(_gruporegla?.id, gruporeglaID) ? _gruporegla : _gruporegla = LazyLoader.Load(this, ref _gruporegla);
            set => _gruporegla = value;
        }

        public virtual grupoter grupoter
        {
            get => ShoudLoadNavigationProperty<string, string>(_grupoter?.codigo, grupoterID) ? _grupoter : _grupoter = LazyLoader.Load(this, ref _grupoter);
            set => _grupoter = value;
        }

        /// <summary>
        /// Has the same grupoter type as the grupoter navigation but is keyed by grupovendID and
        /// has its own cache field, so the two can resolve to different rows.
        /// </summary>
        public virtual grupoter grupovendedor
        {
            get => ShoudLoadNavigationProperty<string, string>(_grupovendedor?.codigo, grupovendID) ? _grupovendedor : _grupovendedor = LazyLoader.Load(this, ref _grupovendedor);
            set => _grupovendedor = value;
        }

        /// <summary>
        /// Four tercero navigations share one type but keep separate caches, keyed by clienteID,
        /// proveedorID, tertransferID and vendedorID respectively.
        /// </summary>
        public virtual tercero cliente
        {
            get => ShoudLoadNavigationProperty<string, string>(_cliente?.id, clienteID) ? _cliente : _cliente = LazyLoader.Load(this, ref _cliente);
            set => _cliente = value;
        }

        public virtual tercero proveedor
        {
            get => ShoudLoadNavigationProperty<string, string>(_proveedor?.id, proveedorID) ? _proveedor : _proveedor = LazyLoader.Load(this, ref _proveedor);
            set => _proveedor = value;
        }

        public virtual tercero tertransfer
        {
            get => ShoudLoadNavigationProperty<string, string>(_tertransfer?.id, tertransferID) ? _tertransfer : _tertransfer = LazyLoader.Load(this, ref _tertransfer);
            set => _tertransfer = value;
        }

        public virtual tercero vendedor
        {
            get => ShoudLoadNavigationProperty<string, string>(_vendedor?.id, vendedorID) ? _vendedor : _vendedor = LazyLoader.Load(this, ref _vendedor);
            set => _vendedor = value;
        }

        public virtual tipodoc tipodoc
        {
            get => ShoudLoadNavigationProperty<string, string>(_tipodoc?.codigo, tipodocID) ? _tipodoc : _tipodoc = LazyLoader.Load(this, ref _tipodoc);
            set => _tipodoc = value;
        }

        public virtual tipodocgrupo tipodocgrupo
        {
            get => ShoudLoadNavigationProperty<string, string>(_tipodocgrupo?.codigo, tipodocgrupoID) ? _tipodocgrupo : _tipodocgrupo = LazyLoader.Load(this, ref _tipodocgrupo);
            set => _tipodocgrupo = value;
        }

        public virtual zona zona
        {
            get => ShoudLoadNavigationProperty<string, string>(_zona?.codigo, zonaID) ? _zona : _zona = LazyLoader.Load(this, ref _zona);
            set => _zona = value;
        }

        /// <summary>
        /// Assigns reglaarts through its setter rather than its getter, so construction makes no
        /// loader call.
        /// </summary>
        public regla()
        {
            this.reglaarts = new HashSet<reglaart>();
        }

        #region Members NotMapped

        /// <summary>
        /// Set by every notifying setter and cleared when ToString rebuilds. It starts false, so
        /// the first call rebuilds only because cadrepresent is still null.
        /// </summary>
        private bool debeReconstruirCad;

        private List<string> _cads;

        /// <summary>
        /// Scratch lists created on first use and reused across rebuilds; ToString clears both
        /// before refilling them.
        /// </summary>
        private List<string> cads => _cads ?? (_cads = new List<string>());

        private List<string> _dias;

        private List<string> dias => _dias ?? (_dias = new List<string>());

        /// <summary>
        /// Base notification runs first, then the summary is flagged for rebuild. The navigation
        /// setters and the reglaarts setter bypass this, and ToString reads none of them.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            debeReconstruirCad = true;
        }

        private bool EsNull(string str) {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Interpolates the formula text and the numeric id into one line; a null formula leaves an
        /// empty segment before the comma.
        /// </summary>
        public string ObtenerInfo()
        {            
            return $"{formula},  nombre de formula: {id}";
        }

        /// <summary>
        /// Last built summary, returned as is while debeReconstruirCad stays false.
        /// </summary>
        private string cadrepresent;

        /// <summary>
        /// Example: with lun, mar and vie true, fechadesde set and nothing else set, the result is
        /// "Dias: {lun, mar, vie}, Desde: " followed by the date in the current culture's short
        /// format.
        /// </summary>
        public override string ToString()
        {

            // The non-short-circuit & evaluates both sides and gives the same result as && here. A
            // build always adds a non-empty first entry, so after one build only the staleness
            // flag can force another.
            if (!string.IsNullOrEmpty(cadrepresent) & !debeReconstruirCad)
                return cadrepresent;

            // Cleared before rebuilding; the rebuild only reads properties and sets none, so the
            // flag is still false when it finishes.
            debeReconstruirCad = false;

            cads.Clear();
            dias.Clear();
            if (lun)
                dias.Add("lun");
            if (mar)
                dias.Add("mar");
            if (mie)
                dias.Add("mie");
            if (jue)
                dias.Add("jue");
            if (vie)
                dias.Add("vie");
            if (sab)
                dias.Add("sab");
            if (dom)
                dias.Add("dom");
            if (!dias.Any())
                cads.Add("Ningún día");
            else if (dias.Count == 7)
                cads.Add("Todos los días");
            else
                cads.Add("Dias: {" + string.Join(", ", dias) + "}");

            // ToShortDateString follows the current culture, so the same row prints differently
            // under different cultures.
            if (fechadesde.HasValue)
                cads.Add("Desde: " + fechadesde.Value.ToShortDateString());
            if (fechahasta.HasValue)
                cads.Add("Hasta: " + fechahasta.Value.ToShortDateString());
            // Custom TimeSpan formats need the colon escaped to print it. hh shows only the hours
            // component, so 1 day, 2 hours and 30 minutes prints as 02:30.
            if (horadesde.HasValue)
                cads.Add("Hora inicio: " + horadesde.Value.ToString(@"hh\:mm"));
            if (horahasta.HasValue)
                cads.Add("Hora fin: " + horahasta.Value.ToString(@"hh\:mm"));

            // Joins entries with comma-space and keeps the result for later calls until a
            // notifying setter runs.
            cadrepresent = string.Join(", ", cads);
            return cadrepresent;
        }
        #endregion
    }
}
