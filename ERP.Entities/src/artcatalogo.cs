/*
 * Represents one artcatalogo record as a bindable object: every scalar setter stores a private
 * field and raises OnPropertyChanged with the property name, and the two navigations read through
 * a loader delegate that only the delegate-taking constructor sets. The itarts collection always
 * goes to LazyLoader.Load. arttipocatalogo first gives ShoudLoadNavigationProperty the cached
 * entity's id and tipocatalogoID, and returns the cached field when it answers false.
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
    
    public class artcatalogo : BindableBase
    {
        #region Propiedades
    	
        private int _id;
        	
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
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
        private string _nombrecorto;
        	
        public string nombrecorto
        {
            get { return _nombrecorto; }
            set
            {
                _nombrecorto = value;
                OnPropertyChanged("nombrecorto");
            }
        }
        private string _descripcion;
        	
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        /// <summary>
        /// fechaini and fechafin are non-nullable, so an unset value is DateTime.MinValue; this
        /// class never compares the two.
        /// </summary>
        private System.DateTime _fechaini;
        	
        public System.DateTime fechaini
        {
            get { return _fechaini; }
            set
            {
                _fechaini = value;
                OnPropertyChanged("fechaini");
            }
        }
        private System.DateTime _fechafin;
        	
        public System.DateTime fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        private string _edicion;
        	
        public string edicion
        {
            get { return _edicion; }
            set
            {
                _edicion = value;
                OnPropertyChanged("edicion");
            }
        }
        private string _logo;
        	
        public string logo
        {
            get { return _logo; }
            set
            {
                _logo = value;
                OnPropertyChanged("logo");
            }
        }
        /// <summary>
        /// Nullable short key for arttipocatalogo; null is passed to the check as is, matching the
        /// short? type arguments used there.
        /// </summary>
        private Nullable<short> _tipocatalogoID;
        	
        public Nullable<short> tipocatalogoID
        {
            get { return _tipocatalogoID; }
            set
            {
                _tipocatalogoID = value;
                OnPropertyChanged("tipocatalogoID");
            }
        }
        /// <summary>
        /// Nullable bool, so it has three states: true, false and null.
        /// </summary>
        private Nullable<bool> _activo;
        	
        public Nullable<bool> activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }
        private string _observacion;
        	
        public string observacion
        {
            get { return _observacion; }
            set
            {
                _observacion = value;
                OnPropertyChanged("observacion");
            }
        }
        private string _codigoexterno;
        	
        public string codigoexterno
        {
            get { return _codigoexterno; }
            set
            {
                _codigoexterno = value;
                OnPropertyChanged("codigoexterno");
            }
        }
    
       
        /// <summary>
        /// Backing fields for the collection and the single-entity navigation, written directly by
        /// their setters without notification.
        /// </summary>
        private ICollection<itart> _itarts;
        private arttipocatalogo _arttipocatalogo;

    	#endregion

        #region Relaciones
        public virtual ICollection<itart> itarts
         {
            get { return LazyLoader.Load(this, ref _itarts); }
            set => _itarts = value;
        }
    	
    	/// <summary>
    	/// Example: with nothing cached and tipocatalogoID 2 the check receives (null, 2); with no
    	/// key and nothing cached both arguments are null. A false answer returns the field
    	/// unchanged, which may be null.
    	/// </summary>
    	public virtual arttipocatalogo arttipocatalogo
    	{
    		get
            {
                if (!ShoudLoadNavigationProperty<short?,short?>(_arttipocatalogo?.id, tipocatalogoID))
                    return _arttipocatalogo;
                return LazyLoader.Load(this, ref _arttipocatalogo);
            }
            set => _arttipocatalogo = value;
    	}

        #endregion

        #region Constructores
        /// <summary>
        /// Chains to the parameterless constructor, so itarts exists before the delegate is stored.
        /// </summary>
        public artcatalogo(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Starts itarts as an empty HashSet through its setter, which raises no notification, and
        /// leaves LazyLoader unset.
        /// </summary>
        public artcatalogo()
        {
            this.itarts = new HashSet<itart>();
        }
    	
        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
