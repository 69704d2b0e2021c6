/*
 * Represents one areadatos record as a bindable object. Each scalar property keeps a private field
 * and raises OnPropertyChanged with its own name on every set. Navigation properties hand their
 * backing fields to a loader delegate, which only the constructor that receives it stores; both
 * constructors first run the parameterless one, which starts every collection as an empty HashSet.
 * Collection getters go straight to LazyLoader.Load, while the two single-entity getters, keyed by
 * padreID and empresaID, first pass the cached entity's id and the key to
 * ShoudLoadNavigationProperty and skip the loader when it returns false. ToString shows codigo and
 * nombre together.
 */
namespace ERP.Entities
{
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Text.Json.Serialization;
    
    /// <summary>
    /// OnPropertyChanged and ShoudLoadNavigationProperty are called unqualified and are not
    /// declared in this class, so they come from BindableBase; any change to their behaviour
    /// reaches every property below.
    /// </summary>
    public class areadatos : BindableBase
    {
        #region Propiedades
    	
        private int _id;
        	
        /// <summary>
        /// Like every scalar property here, the setter stores the value and then raises
        /// OnPropertyChanged unconditionally, so assigning the same value still notifies. The name
        /// is a string literal, so renaming the property without changing the string leaves
        /// listeners watching the old name.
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
        /// <summary>
        /// Nullable key read by the areadatos_padreID getter; a null here is passed on to
        /// ShoudLoadNavigationProperty as is, so a record without this value still goes through
        /// that check.
        /// </summary>
        private Nullable<int> _padreID;
        	
        public Nullable<int> padreID
        {
            get { return _padreID; }
            set
            {
                _padreID = value;
                OnPropertyChanged("padreID");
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
        /// <summary>
        /// Read by ToString together with nombre; this class enforces no format or uniqueness on
        /// it.
        /// </summary>
        private string _codigo;
        	
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        /// <summary>
        /// Non-nullable key read by the empresa getter; an instance that never had it set holds 0,
        /// and that 0 is what the getter passes on.
        /// </summary>
        private int _empresaID;
        	
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private bool _esnif;
        	
        public bool esnif
        {
            get { return _esnif; }
            set
            {
                _esnif = value;
                OnPropertyChanged("esnif");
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
        /// <summary>
        /// fcreo and fupdate are nullable, so null is a valid state; nothing in this class fills
        /// them, creadopor or modifipor, they change only through their setters.
        /// </summary>
        private Nullable<System.DateTime> _fcreo;
        	
        public Nullable<System.DateTime> fcreo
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
        private Nullable<System.DateTime> _fupdate;
        	
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
    
       
        /// <summary>
        /// Backing fields for the collection navigations. Each getter passes its field by ref to
        /// LazyLoader.Load, so the loader can replace the reference held here, while each setter
        /// writes the field directly and raises no change notification.
        /// </summary>
        private ICollection<amordif> _amordif_areadatosdestID;
        private ICollection<amordif> _amordif_areadatosID;
        /// <summary>
        /// The element type is areadatos itself, a collection of the same entity alongside the
        /// single padreID link further down.
        /// </summary>
        private ICollection<areadatos> _areadatos1;
        private ICollection<artsmodelopre> _artsmodelopres;
        private ICollection<atflibrodeprecia> _atflibrodeprecias;
        private ICollection<bodega> _bodegas;
        private ICollection<cajamenor> _cajamenores;
        private ICollection<categoriagasto> _categoriagastos;
        private ICollection<ccosto> _ccostos;
        private ICollection<contrato> _contratos;
        private ICollection<costoart> _costoarts;
        private ICollection<deprecia> _deprecias;
        private ICollection<documento_aux> _documento_aux;
        private ICollection<documento> _documentos;
        private ICollection<extractob> _extractob;
        private ICollection<itart_aux> _itart_aux;
        private ICollection<itart> _itarts;
        private ICollection<itcajamenor> _itcajamenores;
        private ICollection<itconcilia> _itconcilias;
        private ICollection<itcontab_aux> _itcontab_aux;
        private ICollection<itcontab> _itcontabs;
        private ICollection<itfpago_aux> _itfpago_aux;
        private ICollection<itfpago> _itfpagos;
        private ICollection<itinvent> _itinvents;
        private ICollection<itprestacionsocial> _itprestacionsociales;
        private ICollection<ittran> _ittranes;
        private ICollection<listprecio> _listprecios;
        private ICollection<orden> _ordenes;
        private ICollection<proyeccionvacacion> _proyeccionvacaciones;
        private ICollection<proyecto> _proyectos;
        private ICollection<tiempolaboral_personalizado> _tiempolaboral_personalizados;
        private ICollection<tiempolaboral> _tiempolaborales;
        private ICollection<tipodoc> _tipodocs;

    	/// <summary>
    	/// Backing fields for the single-entity navigations; they stay null until a setter assigns
    	/// them or the loader fills them through the ref argument.
    	/// </summary>
    	private areadatos _areadatos_padreID;
    	private empresa _empresa;

    	#endregion

        #region Relaciones
        /// <summary>
        /// Collection getters have no local check: every read calls LazyLoader.Load, so whether a
        /// read reaches any data source depends entirely on that method and the delegate it
        /// receives.
        /// </summary>
        public virtual ICollection<amordif> amordif_areadatosdestID
         {
            get { return LazyLoader.Load(this, ref _amordif_areadatosdestID); }
            set => _amordif_areadatosdestID = value;
        }
        
        public virtual ICollection<amordif> amordif_areadatosID
         {
            get { return LazyLoader.Load(this, ref _amordif_areadatosID); }
            set => _amordif_areadatosID = value;
        }
        
        public virtual ICollection<areadatos> areadatos1
         {
            get { return LazyLoader.Load(this, ref _areadatos1); }
            set => _areadatos1 = value;
        }
        
        public virtual ICollection<artsmodelopre> artsmodelopres
         {
            get { return LazyLoader.Load(this, ref _artsmodelopres); }
            set => _artsmodelopres = value;
        }
        
        public virtual ICollection<atflibrodeprecia> atflibrodeprecias
         {
            get { return LazyLoader.Load(this, ref _atflibrodeprecias); }
            set => _atflibrodeprecias = value;
        }
        
        public virtual ICollection<bodega> bodegas
         {
            get { return LazyLoader.Load(this, ref _bodegas); }
            set => _bodegas = value;
        }
        
        public virtual ICollection<cajamenor> cajamenores
         {
            get { return LazyLoader.Load(this, ref _cajamenores); }
            set => _cajamenores = value;
        }
        
        public virtual ICollection<categoriagasto> categoriagastos
         {
            get { return LazyLoader.Load(this, ref _categoriagastos); }
            set => _categoriagastos = value;
        }
        
        public virtual ICollection<ccosto> ccostos
         {
            get { return LazyLoader.Load(this, ref _ccostos); }
            set => _ccostos = value;
        }
        
        public virtual ICollection<contrato> contratos
         {
            get { return LazyLoader.Load(this, ref _contratos); }
            set => _contratos = value;
        }
        
        public virtual ICollection<costoart> costoarts
         {
            get { return LazyLoader.Load(this, ref _costoarts); }
            set => _costoarts = value;
        }
        
        public virtual ICollection<deprecia> deprecias
         {
            get { return LazyLoader.Load(this, ref _deprecias); }
            set => _deprecias = value;
        }
        
        public virtual ICollection<documento_aux> documento_aux
         {
            get { return LazyLoader.Load(this, ref _documento_aux); }
            set => _documento_aux = value;
        }
        
        public virtual ICollection<documento> documentos
         {
            get { return LazyLoader.Load(this, ref _documentos); }
            set => _documentos = value;
        }
        
        public virtual ICollection<extractob> extractob
         {
            get { return LazyLoader.Load(this, ref _extractob); }
            set => _extractob = value;
        }
        
        public virtual ICollection<itart_aux> itart_aux
         {
            get { return LazyLoader.Load(this, ref _itart_aux); }
            set => _itart_aux = value;
        }
        
        public virtual ICollection<itart> itarts
         {
            get { return LazyLoader.Load(this, ref _itarts); }
            set => _itarts = value;
        }
        
        public virtual ICollection<itcajamenor> itcajamenores
         {
            get { return LazyLoader.Load(this, ref _itcajamenores); }
            set => _itcajamenores = value;
        }
        
        public virtual ICollection<itconcilia> itconcilias
         {
            get { return LazyLoader.Load(this, ref _itconcilias); }
            set => _itconcilias = value;
        }
        
        public virtual ICollection<itcontab_aux> itcontab_aux
         {
            get { return LazyLoader.Load(this, ref _itcontab_aux); }
            set => _itcontab_aux = value;
        }
        
        public virtual ICollection<itcontab> itcontabs
         {
            get { return LazyLoader.Load(this, ref _itcontabs); }
            set => _itcontabs = value;
        }
        
        public virtual ICollection<itfpago_aux> itfpago_aux
         {
            get { return LazyLoader.Load(this, ref _itfpago_aux); }
            set => _itfpago_aux = value;
        }
        
        public virtual ICollection<itfpago> itfpagos
         {
            get { return LazyLoader.Load(this, ref _itfpagos); }
            set => _itfpagos = value;
        }
        
        public virtual ICollection<itinvent> itinvents
         {
            get { return LazyLoader.Load(this, ref _itinvents); }
            set => _itinvents = value;
        }
        
        public virtual ICollection<itprestacionsocial> itprestacionsociales
         {
            get { return LazyLoader.Load(this, ref _itprestacionsociales); }
            set => _itprestacionsociales = value;
        }
        
        public virtual ICollection<ittran> ittranes
         {
            get { return LazyLoader.Load(this, ref _ittranes); }
            set => _ittranes = value;
        }
        
        public virtual ICollection<listprecio> listprecios
         {
            get { return LazyLoader.Load(this, ref _listprecios); }
            set => _listprecios = value;
        }
        
        public virtual ICollection<orden> ordenes
         {
            get { return LazyLoader.Load(this, ref _ordenes); }
            set => _ordenes = value;
        }
        
        public virtual ICollection<proyeccionvacacion> proyeccionvacaciones
         {
            get { return LazyLoader.Load(this, ref _proyeccionvacaciones); }
            set => _proyeccionvacaciones = value;
        }
        
        public virtual ICollection<proyecto> proyectos
         {
            get { return LazyLoader.Load(this, ref _proyectos); }
            set => _proyectos = value;
        }
        
        public virtual ICollection<tiempolaboral_personalizado> tiempolaboral_personalizados
         {
            get { return LazyLoader.Load(this, ref _tiempolaboral_personalizados); }
            set => _tiempolaboral_personalizados = value;
        }
        
        public virtual ICollection<tiempolaboral> tiempolaborales
         {
            get { return LazyLoader.Load(this, ref _tiempolaborales); }
            set => _tiempolaborales = value;
        }
        
        public virtual ICollection<tipodoc> tipodocs
         {
            get { return LazyLoader.Load(this, ref _tipodocs); }
            set => _tipodocs = value;
        }
    	
    	/// <summary>
    	/// Example: with nothing cached and padreID 5, ShoudLoadNavigationProperty receives (null,
    	/// 5); with a cached entity whose id is 5 it receives (5, 5). When the check returns false
    	/// the field is returned untouched, which may be null.
    	/// </summary>
    	public virtual areadatos areadatos_padreID
    	{
    		get
            {
                if (!ShoudLoadNavigationProperty<int?,int?>(_areadatos_padreID?.id, padreID))
                    return _areadatos_padreID;
                return LazyLoader.Load(this, ref _areadatos_padreID);
            }
            set => _areadatos_padreID = value;
    	}
    	
    	/// <summary>
    	/// Same pattern as areadatos_padreID, but the type arguments are int? and int because
    	/// empresaID cannot be null, while the cached entity's id becomes null when nothing is
    	/// cached.
    	/// </summary>
    	public virtual empresa empresa
    	{
    		get
            {
                if (!ShoudLoadNavigationProperty<int?,int>(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            set => _empresa = value;
    	}

        #endregion

        #region Constructores
        /// <summary>
        /// Chains to the parameterless constructor first, so all collections exist before the
        /// delegate is stored; this is the only place LazyLoader gets a value.
        /// </summary>
        public areadatos(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Leaves LazyLoader unset. The assignments go through the property setters, which write
        /// the backing fields directly, so creating the collections raises no notifications and
        /// calls no loader, and the order of these lines has no effect.
        /// </summary>
        public areadatos()
        {
            this.amordif_areadatosdestID = new HashSet<amordif>();
            this.amordif_areadatosID = new HashSet<amordif>();
            this.areadatos1 = new HashSet<areadatos>();
            this.artsmodelopres = new HashSet<artsmodelopre>();
            this.atflibrodeprecias = new HashSet<atflibrodeprecia>();
            this.bodegas = new HashSet<bodega>();
            this.cajamenores = new HashSet<cajamenor>();
            this.categoriagastos = new HashSet<categoriagasto>();
            this.ccostos = new HashSet<ccosto>();
            this.contratos = new HashSet<contrato>();
            this.costoarts = new HashSet<costoart>();
            this.deprecias = new HashSet<deprecia>();
            this.documentos = new HashSet<documento>();
            this.documento_aux = new HashSet<documento_aux>();
            this.extractob = new HashSet<extractob>();
            this.itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            this.itcajamenores = new HashSet<itcajamenor>();
            this.itconcilias = new HashSet<itconcilia>();
            this.itcontabs = new HashSet<itcontab>();
            this.itcontab_aux = new HashSet<itcontab_aux>();
            this.itfpagos = new HashSet<itfpago>();
            this.itfpago_aux = new HashSet<itfpago_aux>();
            this.itinvents = new HashSet<itinvent>();
            this.itprestacionsociales = new HashSet<itprestacionsocial>();
            this.ittranes = new HashSet<ittran>();
            this.listprecios = new HashSet<listprecio>();
            this.ordenes = new HashSet<orden>();
            this.proyeccionvacaciones = new HashSet<proyeccionvacacion>();
            this.proyectos = new HashSet<proyecto>();
            this.tiempolaborales = new HashSet<tiempolaboral>();
            this.tiempolaboral_personalizados = new HashSet<tiempolaboral_personalizado>();
            this.tipodocs = new HashSet<tipodoc>();
        }
    	
        /// <summary>
        /// Private and written only by the delegate constructor, so an instance keeps the delegate
        /// it was built with.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

    	#region Metodos
        
        /// <summary>
        /// Joins codigo and nombre with a dash: codigo "01" and nombre "Ventas" give "01 - Ventas";
        /// a null part becomes empty text, so a null codigo gives " - Ventas".
        /// </summary>
        public override string ToString()
        {
            return $"{codigo} - {nombre}";
        }            

    	#endregion
    }
}
