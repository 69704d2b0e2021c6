/*
 * Holds one tarete record as a set of change-notifying properties, where each scalar setter stores
 * the value and then raises OnPropertyChanged with the property's name. Related records are
 * reached through virtual navigation properties. Their getters pass the backing field by reference
 * to LazyLoader.Load and return what it gives back, so that call may fill the field. The four
 * single-entity navigations first call ShoudLoadNavigationProperty with the cached entity's key
 * and the matching foreign-key property. The parameterless constructor seeds every collection
 * navigation with an empty HashSet, and ToString builds a one-line label from the name, account
 * and percentage.
 */
namespace ERP.Entities
{
    using ERP.Constants;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using ERP.Constants;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;
    public class tarete : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so all collection navigations already
        /// hold empty sets before the loader is stored. Those setters never read LazyLoader, so
        /// running them while it is still null causes no trouble. This is the only place LazyLoader
        /// is assigned, so instances built with the parameterless constructor keep it null.
        /// </summary>
        public tarete(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Private, with a private setter, so only the constructor above can supply it. Every
        /// navigation getter below goes through it, passing this entity and a reference to its own
        /// backing field.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        #region Propiedades

        private string _codigo;
        /// <summary>
        /// The setter does no null, empty or length check and does not compare the new value with
        /// the old one, so it raises the notification even when the value is unchanged. The other
        /// scalar properties follow the same pattern.
        /// </summary>
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        private decimal _porcentaje;
        /// <summary>
        /// No range check is made. ToString prints this value followed by a percent sign, so 2.5 is
        /// shown as 2.5%.
        /// </summary>
        public decimal porcentaje
        {
            get { return _porcentaje; }
            set { _porcentaje = value; OnPropertyChanged("porcentaje"); }
        }

        private decimal _baseminima;
        public decimal baseminima
        {
            get { return _baseminima; }
            set { _baseminima = value; OnPropertyChanged("baseminima"); }
        }

        private string _cuentaID;
        /// <summary>
        /// String foreign key that the cuenta_cuentaID getter hands to ShoudLoadNavigationProperty
        /// alongside the cached cuenta's codigo. Changing it raises a notification but does not
        /// clear a cuenta already held in _cuenta_cuentaID.
        /// </summary>
        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }

        private byte[] _versionfila;
        /// <summary>
        /// The setter keeps the array reference it is given. Later changes to that array's contents
        /// therefore show through this property without raising any notification.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set { _versionfila = value; OnPropertyChanged("versionfila"); }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        private DateTime? _fcreo;
        public DateTime? fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo"); }
        }

        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor"); }
        }

        private DateTime? _fupdate;
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        private int _tiporetencion;
        public int tiporetencion
        {
            get { return _tiporetencion; }
            set { _tiporetencion = value; OnPropertyChanged("tiporetencion"); }
        }

        private int? _claseimpuesto;
        public int? claseimpuesto
        {
            get { return _claseimpuesto; }
            set { _claseimpuesto = value; OnPropertyChanged("claseimpuesto"); }
        }

        private bool _asumida;
        public bool asumida
        {
            get { return _asumida; }
            set { _asumida = value; OnPropertyChanged("asumida"); }
        }

        private int _empresaID;
        /// <summary>
        /// Not nullable, so it holds 0 until set. The empresa getter passes it, as a number, next
        /// to the id of any cached empresa.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        private int? _impuestoID;
        /// <summary>
        /// Nullable foreign key paired with the imptoimpuesto navigation. When it is unset, the
        /// getter passes null as the expected key.
        /// </summary>
        public int? impuestoID
        {
            get { return _impuestoID; }
            set { _impuestoID = value; OnPropertyChanged("impuestoID"); }
        }

        private string _cuentainversaID;
        /// <summary>
        /// Paired with the cuentainversa navigation in the same way cuentaID is paired with
        /// cuenta_cuentaID. Changing it leaves an already loaded _cuentainversa in place.
        /// </summary>
        public string cuentainversaID
        {
            get { return _cuentainversaID; }
            set { _cuentainversaID = value; OnPropertyChanged("cuentainversaID"); }
        }

        private bool _activo;
        public bool activo
        {
            get { return _activo; }
            set { _activo = value; OnPropertyChanged("activo"); }
        }
        #endregion
        #region Navegación

        private ICollection<articulo> _articulos;
        /// <summary>
        /// The getter returns the result of LazyLoader.Load, which receives _articulos by reference
        /// and so may assign it before returning. Unlike the scalar properties, the setter raises
        /// no OnPropertyChanged. Replacing the whole collection therefore goes unnoticed by
        /// listeners, and every collection navigation below behaves the same way.
        /// </summary>
        public virtual ICollection<articulo> articulos
        {
            get
            {
                return LazyLoader.Load(this, ref _articulos);
            }
            set { _articulos = value; }
        }

        private ICollection<concepto> _conceptos;
        public virtual ICollection<concepto> conceptos
        {
            get
            {
                return LazyLoader.Load(this, ref _conceptos);
            }
            set { _conceptos = value; }
        }

        private ICollection<documento_aux> _documento_aux_tarete_ivaID;
        /// <summary>
        /// First of three documento_aux collections that differ only by name suffix. Each has its
        /// own backing field and goes to Load separately, so loading one leaves the other two as
        /// they were.
        /// </summary>
        public virtual ICollection<documento_aux> documento_aux_tarete_ivaID
        {
            get
            {
                return LazyLoader.Load(this, ref _documento_aux_tarete_ivaID);
            }
            set { _documento_aux_tarete_ivaID = value; }
        }

        private ICollection<documento_aux> _documento_aux_taretecreeID;
        public virtual ICollection<documento_aux> documento_aux_taretecreeID
        {
            get
            {
                return LazyLoader.Load(this, ref _documento_aux_taretecreeID);
            }
            set { _documento_aux_taretecreeID = value; }
        }

        private ICollection<documento_aux> _documento_aux_tareteID;
        public virtual ICollection<documento_aux> documento_aux_tareteID
        {
            get
            {
                return LazyLoader.Load(this, ref _documento_aux_tareteID);
            }
            set { _documento_aux_tareteID = value; }
        }

        private ICollection<documento> _documentos_tarete_ivaID;
        /// <summary>
        /// First of three documento collections, told apart by suffix like the documento_aux ones
        /// above. Each field is handed to Load on its own.
        /// </summary>
        public virtual ICollection<documento> documentos_tarete_ivaID
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos_tarete_ivaID);
            }
            set { _documentos_tarete_ivaID = value; }
        }

        private ICollection<documento> _documentos_taretecreeID;
        public virtual ICollection<documento> documentos_taretecreeID
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos_taretecreeID);
            }
            set { _documentos_taretecreeID = value; }
        }

        private ICollection<documento> _documentos_tareteID;
        public virtual ICollection<documento> documentos_tareteID
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos_tareteID);
            }
            set { _documentos_tareteID = value; }
        }

        private ICollection<empresa> _empresas_autocreeID;
        /// <summary>
        /// First of five empresa collections, each with its own backing field. None of them is tied
        /// to empresaID or the single empresa navigation further down.
        /// </summary>
        public virtual ICollection<empresa> empresas_autocreeID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_autocreeID);
            }
            set { _empresas_autocreeID = value; }
        }

        private ICollection<empresa> _empresas_reteftedescontID;
        public virtual ICollection<empresa> empresas_reteftedescontID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_reteftedescontID);
            }
            set { _empresas_reteftedescontID = value; }
        }

        private ICollection<empresa> _empresas_reteftepagarID;
        public virtual ICollection<empresa> empresas_reteftepagarID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_reteftepagarID);
            }
            set { _empresas_reteftepagarID = value; }
        }

        private ICollection<empresa> _empresas_reteivadescontID;
        public virtual ICollection<empresa> empresas_reteivadescontID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_reteivadescontID);
            }
            set { _empresas_reteivadescontID = value; }
        }

        private ICollection<empresa> _empresas_tarete_ivaID;
        public virtual ICollection<empresa> empresas_tarete_ivaID
        {
            get
            {
                return LazyLoader.Load(this, ref _empresas_tarete_ivaID);
            }
            set { _empresas_tarete_ivaID = value; }
        }

        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones_taretecreeID;
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones_taretecreeID
        {
            get
            {
                return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones_taretecreeID);
            }
            set { _favrecurrconfigprogramaciones_taretecreeID = value; }
        }

        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones_tareteID;
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones_tareteID
        {
            get
            {
                return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones_tareteID);
            }
            set { _favrecurrconfigprogramaciones_tareteID = value; }
        }

        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones_tareteivaID;
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones_tareteivaID
        {
            get
            {
                return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones_tareteivaID);
            }
            set { _favrecurrconfigprogramaciones_tareteivaID = value; }
        }

        private ICollection<gruporestricvend> _gruporestricvend;
        public virtual ICollection<gruporestricvend> gruporestricvend
        {
            get
            {
                return LazyLoader.Load(this, ref _gruporestricvend);
            }
            set { _gruporestricvend = value; }
        }

        private ICollection<itart> _itarts;
        public virtual ICollection<itart> itarts
        {
            get
            {
                return LazyLoader.Load(this, ref _itarts);
            }
            set { _itarts = value; }
        }

        private ICollection<itimptorete> _itimptoretes;
        public virtual ICollection<itimptorete> itimptoretes
        {
            get
            {
                return LazyLoader.Load(this, ref _itimptoretes);
            }
            set { _itimptoretes = value; }
        }

        private ICollection<ittran> _ittranes;
        public virtual ICollection<ittran> ittranes
        {
            get
            {
                return LazyLoader.Load(this, ref _ittranes);
            }
            set { _ittranes = value; }
        }

        private ICollection<tercero> _terceros_reteftecompraID;
        public virtual ICollection<tercero> terceros_reteftecompraID
        {
            get
            {
                return LazyLoader.Load(this, ref _terceros_reteftecompraID);
            }
            set { _terceros_reteftecompraID = value; }
        }

        private ICollection<tercero> _terceros_retefteventaID;
        public virtual ICollection<tercero> terceros_retefteventaID
        {
            get
            {
                return LazyLoader.Load(this, ref _terceros_retefteventaID);
            }
            set { _terceros_retefteventaID = value; }
        }

        private ICollection<tipodoc> _tipodocs_tareteID;
        public virtual ICollection<tipodoc> tipodocs_tareteID
        {
            get
            {
                return LazyLoader.Load(this, ref _tipodocs_tareteID);
            }
            set { _tipodocs_tareteID = value; }
        }

        private ICollection<tipodoc> _tipodocs_tareteIvaID;
        public virtual ICollection<tipodoc> tipodocs_tareteIvaID
        {
            get
            {
                return LazyLoader.Load(this, ref _tipodocs_tareteIvaID);
            }
            set { _tipodocs_tareteIvaID = value; }
        }

        private cuenta _cuenta_cuentaID;
        public virtual cuenta cuenta_cuentaID
        {
            get
            {
                // ShoudLoadNavigationProperty receives the cached cuenta's codigo, or null when
                // nothing is cached, together with cuentaID. When it answers false, the cached
                // field is returned as it is, even if null, and Load is not called. When it
                // answers true, the field goes to Load by reference and Load's result is returned.
                if (!ShoudLoadNavigationProperty(_cuenta_cuentaID?.codigo, cuentaID))
                    return _cuenta_cuentaID;
                return LazyLoader.Load(this, ref _cuenta_cuentaID);
            }
            // Assigning a cuenta here does not update cuentaID, so the key and the cached entity
            // can disagree until one is set to match.
            set { _cuenta_cuentaID = value; }
        }

        private cuenta _cuentainversa;
        public virtual cuenta cuentainversa
        {
            get
            {
                // Same check as cuenta_cuentaID, but it compares the cached cuentainversa's codigo
                // with cuentainversaID.
                if (!ShoudLoadNavigationProperty(_cuentainversa?.codigo, cuentainversaID))
                    return _cuentainversa;
                return LazyLoader.Load(this, ref _cuentainversa);
            }
            set { _cuentainversa = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // The first argument is null whenever no empresa is cached. empresaID is always
                // passed as a number, which is 0 if it was never set.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            // Storing an empresa does not change empresaID, and the reverse is also true.
            set { _empresa = value; }
        }

        private imptoimpuesto _imptoimpuesto;
        public virtual imptoimpuesto imptoimpuesto
        {
            get
            {
                // Both arguments can be null here: one when no imptoimpuesto is cached, the other
                // when impuestoID is unset.
                if (!ShoudLoadNavigationProperty(_imptoimpuesto?.id, impuestoID))
                    return _imptoimpuesto;
                return LazyLoader.Load(this, ref _imptoimpuesto);
            }
            set { _imptoimpuesto = value; }
        }
        #endregion
        /// <summary>
        /// Assigns the empty sets through the navigation setters, so a new entity can take children
        /// before anything is loaded. LazyLoader stays null on this path.
        /// </summary>
        public tarete()
        {
            // HashSet ignores an item it already contains, using the element type's equality.
            // Adding the same articulo twice therefore leaves one entry, and the same holds for
            // each set below.
            this.articulos = new HashSet<articulo>();
            this.conceptos = new HashSet<concepto>();
            this.documentos_tarete_ivaID = new HashSet<documento>();
            this.documentos_taretecreeID = new HashSet<documento>();
            this.documentos_tareteID = new HashSet<documento>();
            this.documento_aux_tarete_ivaID = new HashSet<documento_aux>();
            this.documento_aux_taretecreeID = new HashSet<documento_aux>();
            this.documento_aux_tareteID = new HashSet<documento_aux>();
            this.empresas_autocreeID = new HashSet<empresa>();
            this.empresas_reteftedescontID = new HashSet<empresa>();
            this.empresas_reteftepagarID = new HashSet<empresa>();
            this.empresas_reteivadescontID = new HashSet<empresa>();
            this.empresas_tarete_ivaID = new HashSet<empresa>();
            this.favrecurrconfigprogramaciones_taretecreeID = new HashSet<favrecurrconfigprogramacion>();
            this.favrecurrconfigprogramaciones_tareteID = new HashSet<favrecurrconfigprogramacion>();
            this.favrecurrconfigprogramaciones_tareteivaID = new HashSet<favrecurrconfigprogramacion>();
            this.gruporestricvend = new HashSet<gruporestricvend>();
            this.itarts = new HashSet<itart>();
            this.itimptoretes = new HashSet<itimptorete>();
            this.ittranes = new HashSet<ittran>();
            this.terceros_reteftecompraID = new HashSet<tercero>();
            this.terceros_retefteventaID = new HashSet<tercero>();
            this.tipodocs_tareteID = new HashSet<tipodoc>();
            this.tipodocs_tareteIvaID = new HashSet<tipodoc>();
        }
        public override string ToString()
        {
            // String concatenation turns a null nombre or cuentaID into empty text. The decimal
            // keeps its own scale and uses the current culture. For example, nombre "A", cuentaID
            // "2408" and porcentaje 19.00 give "A   (2408) 19.00%", or "19,00%" under a culture
            // that uses a comma for decimals.
            return nombre + "   (" + cuentaID + ") " + porcentaje.ToString() + "%";
        }

    }
}
