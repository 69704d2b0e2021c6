/*
 * Holds one row of the promocion table as a bindable object and turns it into short read-only
 * texts for grids. Each mapped setter stores its field and raises OnPropertyChanged. This class
 * overrides that method so the next ToString call rebuilds its summary of accumulation, weekdays,
 * date and hour range, and the counts of conditions and article groups. StrCondiciones and
 * StrArtspromo walk the condicionpromos and artspromos collections and cache their text until
 * UpdateCondiciones or UpdateArtspromo is called; setting mapped properties never resets those two
 * caches. The collections, and the empresa and grupopromo references, are read through
 * LazyLoader.Load, the references only when ShoudLoadNavigationProperty allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Promotion entity; its mapped fields drive ToString, and its condition and article
    /// collections drive StrCondiciones and StrArtspromo.
    /// </summary>
    public class promocion : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        private int _grupopromoID;
        private bool _activa;
        private bool _acumulable;
        private string _nombre;
        private string _tipobeneficio;
        private bool _lun;
        private bool _mar;
        private bool _mie;
        private bool _jue;
        private bool _vie;
        private bool _sab;
        private bool _dom;
        /// <summary>
        /// Date range bounds are nullable, and ToString prints each one only when it has a value.
        /// </summary>
        private Nullable<System.DateTime> _fdesde;
        private Nullable<System.DateTime> _fhasta;
        /// <summary>
        /// Hour range bounds are nullable TimeSpans, and ToString prints each one only when it has
        /// a value.
        /// </summary>
        private Nullable<System.TimeSpan> _hdesde;
        private Nullable<System.TimeSpan> _hhasta;
        private string _codautoriza;
        private int _empresaID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;

        /// <summary>
        /// Indica si el resumen de condiciones debe recalcularse en la próxima lectura.
        /// </summary>
        private bool actualizarCondiciones = true;
        /// <summary>
        /// Contiene un string para que el grid de condiciones de la promocion tenga información rápida dela promoción
        /// en forma de solo lectura
        /// </summary>
        private string _Strcondiciones = String.Empty;

        /// <summary>
        /// Indica si el resumen de artículos debe recalcularse en la próxima lectura.
        /// </summary>
        private bool actualizarArtspromo = true;
        /// <summary>
        /// Contiene un string para que el grid de artspromo de la promocion tenga información rápida dela promoción
        /// en forma de solo lectura
        /// </summary>
        private string _StrArtspromo = String.Empty;

        /// <summary>
        /// Chains to the parameterless constructor first, so the three collections already hold
        /// empty sets before the loader delegate is stored.
        /// </summary>
        public promocion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Starts the three collection fields as empty HashSets, so they are not null when first
        /// passed by ref to LazyLoader.Load.
        /// </summary>
        public promocion()
        {
            artspromos = new HashSet<artspromo>();
            condicionpromos = new HashSet<condicionpromo>();
            limitepromos = new HashSet<limitepromo>();
        }

        /// <summary>
        /// Set only by the constructor that takes a delegate; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Propiedades para la mapeo de campos

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: id   tipo: int</summary>
        public int id
        {
            get { return _id; }
            set
            {
                // The setter raises the notification on every assignment, even when the value is
                // unchanged, so any assignment marks ToString's cached text for rebuilding.
                _id = value;
                OnPropertyChanged("id");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: grupopromoID   tipo: int</summary>
        public int grupopromoID
        {
            get { return _grupopromoID; }
            set
            {
                _grupopromoID = value;
                // grupopromoID is also the key the grupopromo getter compares against the cached
                // object's id.
                OnPropertyChanged("grupopromoID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: activa   tipo: bit</summary>
        public bool activa
        {
            get { return _activa; }
            set
            {
                _activa = value;
                OnPropertyChanged("activa");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: acumulable   tipo: bit</summary>
        public bool acumulable
        {
            get { return _acumulable; }
            set
            {
                _acumulable = value;
                OnPropertyChanged("acumulable");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: nombre   tipo: nvarchar</summary>
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: tipobeneficio   tipo: nvarchar</summary>
        public string tipobeneficio
        {
            get { return _tipobeneficio; }
            set
            {
                _tipobeneficio = value;
                OnPropertyChanged("tipobeneficio");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: lun   tipo: bit</summary>
        public bool lun
        {
            get { return _lun; }
            set
            {
                _lun = value;
                OnPropertyChanged("lun");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: mar   tipo: bit</summary>
        public bool mar
        {
            get { return _mar; }
            set
            {
                _mar = value;
                OnPropertyChanged("mar");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: mie   tipo: bit</summary>
        public bool mie
        {
            get { return _mie; }
            set
            {
                _mie = value;
                OnPropertyChanged("mie");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: jue   tipo: bit</summary>
        public bool jue
        {
            get { return _jue; }
            set
            {
                _jue = value;
                OnPropertyChanged("jue");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: vie   tipo: bit</summary>
        public bool vie
        {
            get { return _vie; }
            set
            {
                _vie = value;
                OnPropertyChanged("vie");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: sab   tipo: bit</summary>
        public bool sab
        {
            get { return _sab; }
            set
            {
                _sab = value;
                OnPropertyChanged("sab");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: dom   tipo: bit</summary>
        public bool dom
        {
            get { return _dom; }
            set
            {
                _dom = value;
                OnPropertyChanged("dom");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: fdesde   tipo: datetime</summary>
        public Nullable<System.DateTime> fdesde
        {
            get { return _fdesde; }
            set
            {
                _fdesde = value;
                OnPropertyChanged("fdesde");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: fhasta   tipo: datetime</summary>
        public Nullable<System.DateTime> fhasta
        {
            get { return _fhasta; }
            set
            {
                _fhasta = value;
                OnPropertyChanged("fhasta");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: hdesde   tipo: time</summary>
        public Nullable<System.TimeSpan> hdesde
        {
            get { return _hdesde; }
            set
            {
                _hdesde = value;
                OnPropertyChanged("hdesde");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: hhasta   tipo: time</summary>
        public Nullable<System.TimeSpan> hhasta
        {
            get { return _hhasta; }
            set
            {
                _hhasta = value;
                OnPropertyChanged("hhasta");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: codautoriza   tipo: nvarchar</summary>
        public string codautoriza
        {
            get { return _codautoriza; }
            set
            {
                _codautoriza = value;
                OnPropertyChanged("codautoriza");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: empresaID   tipo: int</summary>
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                // empresaID is also the key the empresa getter compares against the cached
                // object's id.
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: creadopor   tipo: nvarchar</summary>
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: fcreo   tipo: datetime</summary>
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: modifipor   tipo: nvarchar</summary>
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: promocion   columna: fupdate   tipo: datetime</summary>
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        #endregion

        #region Propiedades de Navegacion / Poco relations (Properties)

        private ICollection<artspromo> _artspromos;
        /// <summary>
        /// Propiedad de navegacion para la relacion: promocion"-"artspromos
        /// </summary>
        public virtual ICollection<artspromo> artspromos
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return LazyLoader.Load(this, ref _artspromos); }
            set { _artspromos = value; }
        }

        private ICollection<condicionpromo> _condicionpromos;
        /// <summary>
        /// Propiedad de navegacion para la relacion: promocion"-"condicionpromos
        /// </summary>
        public virtual ICollection<condicionpromo> condicionpromos
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return LazyLoader.Load(this, ref _condicionpromos); }
            set { _condicionpromos = value; }
        }

        private ICollection<limitepromo> _limitepromos;
        /// <summary>
        /// Propiedad de navegacion para la relacion: promocion"-"limitepromos
        /// </summary>
        public virtual ICollection<limitepromo> limitepromos
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return LazyLoader.Load(this, ref _limitepromos); }
            set { _limitepromos = value; }
        }

        private empresa _empresa;
        /// <summary>
        /// Propiedad de navegacion para la relacion: empresa"-"promocions
        /// </summary>
        public virtual empresa empresa
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Receives the cached empresa's id (null when nothing is cached, through ?.) and
                // the empresaID foreign key. When it returns true, the loader fills _empresa;
                // otherwise the cached object, which may be null, is returned unchanged.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                else
                {
                    return _empresa;
                }
            }
            set { _empresa = value; }
        }

        private grupopromo _grupopromo;
        /// <summary>
        /// Propiedad de navegacion para la relacion: grupopromo"-"promocions
        /// </summary>
        public virtual grupopromo grupopromo
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Same rule as empresa, using the cached grupopromo's id and the grupopromoID
                // foreign key.
                if (this.ShoudLoadNavigationProperty(_grupopromo?.id,this.grupopromoID))
                {
                    return LazyLoader.Load(this, ref _grupopromo);
                }
                else
                {
                    return _grupopromo;
                }
            }
            set { _grupopromo = value; }
        }

        #endregion

        #region Propiedades custom

        
        /// <summary>
        /// Usado en la presentación
        /// </summary>
        private List<string> cads
        {
            // Created on first use and reused by every ToString rebuild, which clears it before
            // adding new segments.
            get
            {
                if (_cads == null)
                {
                    _cads = new List<string>();
                }
                return _cads;
            }
        }
        private List<string> dias
        {
            // Same lazy creation as cads; holds the weekday abbreviations for the current rebuild
            // only.
            get
            {
                if (_dias == null)
                {
                    _dias = new List<string>();
                }
                return _dias;
            }
        }

        private List<string> _cads;
        private List<string> _dias;

        public decimal VrVeneficioDefinitivo
        {
            // Read-only from outside; this property has no setter.
            get { return _vrveneficiondefinitivo; }
        }
        public condicionpromo CondicionDefinitiva
        {
            get { return _condicionDefinitiva; }
        }

        private decimal _vrveneficiondefinitivo;
        private condicionpromo _condicionDefinitiva;



        /// <summary>
        /// Starts as false. The first ToString call still builds the text, because cadrepresent is
        /// null until then.
        /// </summary>
        private bool debeReconstruirCad;

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            // The base notification runs first and the flag is set afterwards. Every mapped setter
            // passes its name explicitly, so CallerMemberName fills propname only for calls made
            // without an argument.
            base.OnPropertyChanged(propname);
            debeReconstruirCad = true;
        }

        private string cadrepresent;
        public override string ToString()
        {
            // The non-short-circuit & evaluates both sides. The cache is reused only when text
            // exists and no property change has been flagged since the last build.
            if (!string.IsNullOrEmpty(cadrepresent) & !debeReconstruirCad)
            {
                return cadrepresent;
            }

            // The flag is cleared before building, so only a change raised after this point marks
            // the result stale again.
            debeReconstruirCad = false;
            cads.Clear();
            // The first segment is always one of these two words, so cadrepresent is never empty
            // after a build and the cache check above can reuse it.
            if (acumulable)
            {
                cads.Add("ACUMULABLE");
            }
            else
            {
                cads.Add("NO ACUMULABLE");
            }

            dias.Clear();

            // Days are appended in a fixed Monday-to-Sunday order, whatever order the flags were
            // set in.
            if (lun == true) dias.Add("lun");

            if (mar == true) dias.Add("mar");
            if (mie == true) dias.Add("mie");
            if (jue == true) dias.Add("jue");
            if (vie == true) dias.Add("vie");
            if (sab == true) dias.Add("sab");
            if (dom == true) dias.Add("dom");

            // With lun, mie and vie set, dias has three items and the segment becomes "Dias: {lun,
            // mie, vie}".
            if (!dias.Any())
            {
                cads.Add("Ningún día");
            }
            else if (dias.Count == 7)
            {
                cads.Add("Todos los días");
            }
            else
            {
                string textodias = "Dias: {" + string.Join(", ", dias) + "}";
                cads.Add(textodias);
            }

            if (fdesde.HasValue)
            {
                // ToShortDateString uses the current culture's short date pattern, so the text
                // varies with the machine's culture.
                cads.Add("Desde: " + fdesde.Value.ToShortDateString());
            }
            if (fhasta.HasValue)
            {
                cads.Add("Hasta: " + fhasta.Value.ToShortDateString());
            }
            if (hdesde.HasValue)
            {
                // The colon must be escaped in a custom TimeSpan format. hh prints only the hours
                // component, so a value of one day, two hours and thirty minutes prints "02:30".
                cads.Add("Hora inicio: " + hdesde.Value.ToString(@"hh\:mm"));
            }
            if (hhasta.HasValue)
            {
                cads.Add("Hora fin: " + hhasta.Value.ToString(@"hh\:mm"));
            }


            // Both counts are read through the navigation getters, so building this text calls
            // LazyLoader.Load for condicionpromos and artspromos.
            cads.Add("Condiciones: " + condicionpromos.Count.ToString());
            cads.Add("Grupos de artículos: " + artspromos.Count.ToString());


            // Example: a non-accumulable promotion valid on lun and mie only, with no dates or
            // hours, two conditions and one article group, gives "NO ACUMULABLE, Dias: {lun, mie},
            // Condiciones: 2, Grupos de artículos: 1".
            cadrepresent = string.Join(", ", cads);
            return cadrepresent;
        }
        #endregion

        #region Código para presentaciones

        /// <summary>
        /// Only raises the flag; the text is rebuilt on the next read of StrCondiciones. Callers
        /// must invoke it after editing condicionpromos, because nothing else resets the flag.
        /// </summary>
        public void UpdateCondiciones()
        {
            actualizarCondiciones = true;
        }
        public string StrCondiciones
        {
            get
            {
                // Returns the cached text, possibly empty, until UpdateCondiciones is called.
                if (!actualizarCondiciones)
                {
                    return this._Strcondiciones;
                }

                // The flag is cleared and the text emptied before the loop, so each rebuild starts
                // from nothing rather than appending to the previous result.
                actualizarCondiciones = false;
                _Strcondiciones = String.Empty;
                bool hayEmpleados = false;
                bool hayTarjetahabientes = false;
                bool hayClienteCumples = false;

                var VrvenList = new List<string>();

                var clientesList = new List<string>();
                var grupoterlist = new List<string>();
                var vendedorlist = new List<string>();
                var tipodoclist = new List<string>();
                var tipodocgrupolist = new List<string>();
                var fpagolist = new List<string>();




                // Each condition sets the three boolean flags by OR and adds entries to the lists.
                // Duplicates are kept, so two conditions with the same vendedorID list it twice.
                foreach (var condicion in this.condicionpromos)
                {
                    if (condicion.empleados) hayEmpleados = true;
                    if (condicion.tarjetahabientes) hayTarjetahabientes = true;
                    if (condicion.cumpleanoscli) hayClienteCumples = true;

                    // Every condition adds its vrveneficio text. The Beneficios segment is
                    // therefore present whenever there is at least one condition, and an empty
                    // collection yields an empty string.
                    VrvenList.Add(condicion.vrveneficio.ToString());

                    if (!String.IsNullOrEmpty(condicion.clienteID))
                    {
                        clientesList.Add(condicion.clienteID);
                    }


                    // Related objects are skipped when null. Names come from grupoter.nombre,
                    // tipodocgrupo.nombre and fpago.detalle; plain ID strings are skipped when
                    // null or empty.
                    if (condicion.grupoter != null)
                    {
                        grupoterlist.Add(condicion.grupoter.nombre);
                    }
                    if (!String.IsNullOrEmpty(condicion.vendedorID))
                    {
                        vendedorlist.Add(condicion.vendedorID);
                    }
                    if (!String.IsNullOrEmpty(condicion.tipodocID))
                    {
                        tipodoclist.Add(condicion.tipodocID);
                    }
                    if (condicion.tipodocgrupo != null)
                    {
                        tipodocgrupolist.Add(condicion.tipodocgrupo.nombre);
                    }
                    if (condicion.fpago != null)
                    {
                        fpagolist.Add(condicion.fpago.detalle);
                    }


                }



                // Segments are appended in a fixed order, and the ".  " separator goes before a
                // segment only when text already exists. Two conditions with benefits 10 and 5,
                // one for employees, give "Beneficios{ 10,  5 }.  Empleados".
                if (VrvenList.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    _Strcondiciones += "Beneficios{ " + string.Join(",  ", VrvenList) + " }";
                }

                // Each flag segment appears once, however many conditions set that flag.
                if (hayEmpleados)
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }
                    _Strcondiciones += "Empleados";
                }

                if (hayTarjetahabientes)
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }
                    _Strcondiciones += "Tarjetahabientes";
                }

                if (hayClienteCumples)
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }
                    _Strcondiciones += "Clientes de cumpleaños";
                }

                if (clientesList.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    // Inside the braces, items are joined with a comma and two spaces. A single
                    // client C1 gives "Clientes{ C1  }".
                    _Strcondiciones += "Clientes{ " + string.Join(",  ", clientesList) + "  }";
                }

                if (grupoterlist.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    _Strcondiciones += "Grupo ter{  " + string.Join(",  ", grupoterlist) + "  }";
                }

                if (vendedorlist.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    _Strcondiciones += "Vendedores{  " + string.Join(",  ", vendedorlist) + "  }";
                }

                if (tipodoclist.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    _Strcondiciones += "Documentos{  " + string.Join(",  ", tipodoclist) + "  }";
                }

                if (tipodocgrupolist.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    _Strcondiciones += "Grupos de docs{  " + string.Join(",  ", tipodocgrupolist) + "  }";
                }

                if (fpagolist.Any())
                {
                    if (!String.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += @".  ";
                    }

                    // This is the last segment in the fixed order, so it is never followed by a
                    // separator.
                    _Strcondiciones += "Formas de pago{  " + string.Join(",  ", fpagolist) + "  }";
                }

                return this._Strcondiciones;

            }

        }

        /// <summary>
        /// Only raises the flag; StrArtspromo rebuilds on its next read. This must be called after
        /// editing artspromos, because property setters do not reset it.
        /// </summary>
        public void UpdateArtspromo()
        {
            actualizarArtspromo = true;
        }
        public string StrArtspromo
        {
            get
            {

                // Returns the cached text, possibly empty, until UpdateArtspromo is called.
                if (!actualizarArtspromo)
                {
                    return this._StrArtspromo;
                }

                // The flag is cleared before the rebuild, and the text is reset just below, so
                // earlier results are not carried over.
                actualizarArtspromo = false;
                // Creamos listas para todos los campos
                _StrArtspromo = String.Empty;
                var lineaList = new List<string>();
                var grupoList = new List<string>();
                var marcaList = new List<string>();
                var articuloList = new List<string>();
                var proveedorList = new List<string>();
                var bodegaList = new List<string>();
                var listprecioList = new List<string>();

                // Each article rule can feed several lists at once. Duplicates are kept, and rules
                // with no filled fields add nothing.
                foreach (var artspo in this.artspromos)
                {
                    if (artspo.linea != null)
                    {
                        lineaList.Add(artspo.linea.nombre);
                    }

                    if (artspo.grupo != null)
                    {
                        grupoList.Add(artspo.grupo.nombre);
                    }

                    if (artspo.marca != null)
                    {
                        marcaList.Add(artspo.marca.nombre);
                    }

                    if (!String.IsNullOrEmpty(artspo.articuloID))
                    {
                        articuloList.Add(artspo.articuloID);
                    }

                    if (!String.IsNullOrEmpty(artspo.proveedorID))
                    {
                        proveedorList.Add(artspo.proveedorID);
                    }
                    if (artspo.bodega != null)
                    {
                        bodegaList.Add(artspo.bodega.nombre);
                    }
                    // The price list entry is chosen by its listprecioID value, and the name is
                    // then read from the listprecio object.
                    if (artspo.listprecioID != null)
                    {
                        listprecioList.Add(artspo.listprecio.nombre);
                    }

                }


                // Segments follow the fixed order lineas, grupos, marcas, artículos, proveedores,
                // bodegas, listprecios, separated by ".  ". One line A and one brand B give
                // "Lineas{  A  }.  Marcas{  B  }".
                if (lineaList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }

                    _StrArtspromo += "Lineas{  " + string.Join(",  ", lineaList) + "  }";
                }

                if (grupoList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }
                    _StrArtspromo += "Grupos{  " + string.Join(",  ", grupoList) + "  }";
                }

                if (marcaList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }
                    _StrArtspromo += "Marcas{  " + string.Join(",  ", marcaList) + "  }";
                }

                if (articuloList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }

                    _StrArtspromo += "Artículos{  " + string.Join(",  ", articuloList) + "  }";
                }

                if (proveedorList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }

                    _StrArtspromo += "Proveedores{  " + string.Join(",  ", proveedorList) + "  }";
                }

                if (bodegaList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }

                    _StrArtspromo += "Bodegas{  " + string.Join(",  ", bodegaList) + "  }";
                }

                if (listprecioList.Any())
                {
                    if (!String.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += @".  ";
                    }

                    _StrArtspromo += "Listprecios{  " + string.Join(",  ", listprecioList) + "  }";
                }


                // When no rule fills any field, this returns an empty string, which stays cached
                // until UpdateArtspromo is called.
                return this._StrArtspromo;

            }
        }


        #endregion

    }
}
