/*
 * Represents one artatributo record as a bindable object: scalar setters store a private field and
 * raise OnPropertyChanged with the property name, and navigations read through a loader delegate
 * that only the delegate-taking constructor sets. Its three collections always go to
 * LazyLoader.Load. arttipoatributo and empresa first give ShoudLoadNavigationProperty the cached
 * entity's id and the matching key, tipoatributoID or empresaID, and return the cached field when
 * it answers false.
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
    
    public class artatributo : BindableBase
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
        /// <summary>
        /// Non-nullable key used by the arttipoatributo getter; left unset it is 0, and that 0 is
        /// what the getter passes on.
        /// </summary>
        private int _tipoatributoID;
        	
        public int tipoatributoID
        {
            get { return _tipoatributoID; }
            set
            {
                _tipoatributoID = value;
                OnPropertyChanged("tipoatributoID");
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
        private string _codigo_externo;
        	
        public string codigo_externo
        {
            get { return _codigo_externo; }
            set
            {
                _codigo_externo = value;
                OnPropertyChanged("codigo_externo");
            }
        }
        /// <summary>
        /// esvariante and esvisible are plain bools, so an unset value is false; no other member of
        /// this class reads them.
        /// </summary>
        private bool _esvariante;
        	
        public bool esvariante
        {
            get { return _esvariante; }
            set
            {
                _esvariante = value;
                OnPropertyChanged("esvariante");
            }
        }
        private bool _esvisible;
        	
        public bool esvisible
        {
            get { return _esvisible; }
            set
            {
                _esvisible = value;
                OnPropertyChanged("esvisible");
            }
        }
        private string _valortextopredet;
        	
        public string valortextopredet
        {
            get { return _valortextopredet; }
            set
            {
                _valortextopredet = value;
                OnPropertyChanged("valortextopredet");
            }
        }
    
       
        /// <summary>
        /// Collection backing fields; the getters hand them by ref to LazyLoader.Load, and the
        /// setters overwrite them without any notification.
        /// </summary>
        private ICollection<artvaloratributoarticulobase> _artvaloratributoarticulobases;
        private ICollection<artvaloratributoarticulomaestro> _artvaloratributoarticulomaestros;
        private ICollection<artvariantecombinacion> _artvariantecombinaciones;
        private arttipoatributo _arttipoatributo;
        private empresa _empresa;

    	#endregion

        #region Relaciones
        public virtual ICollection<artvaloratributoarticulobase> artvaloratributoarticulobases
         {
            get { return LazyLoader.Load(this, ref _artvaloratributoarticulobases); }
            set => _artvaloratributoarticulobases = value;
        }
        
        public virtual ICollection<artvaloratributoarticulomaestro> artvaloratributoarticulomaestros
         {
            get { return LazyLoader.Load(this, ref _artvaloratributoarticulomaestros); }
            set => _artvaloratributoarticulomaestros = value;
        }
        
        public virtual ICollection<artvariantecombinacion> artvariantecombinaciones
         {
            get { return LazyLoader.Load(this, ref _artvariantecombinaciones); }
            set => _artvariantecombinaciones = value;
        }
    	
    	/// <summary>
    	/// Example: with no cached entity and tipoatributoID 3, the check receives (null, 3); after
    	/// an entity with id 3 is assigned, it receives (3, 3). A false answer returns the field as
    	/// it is.
    	/// </summary>
    	public virtual arttipoatributo arttipoatributo
    	{
    		get
            {
                if (!ShoudLoadNavigationProperty<int?,int>(_arttipoatributo?.id, tipoatributoID))
                    return _arttipoatributo;
                return LazyLoader.Load(this, ref _arttipoatributo);
            }
            set => _arttipoatributo = value;
    	}
    	
    	/// <summary>
    	/// empresaID is an int, so an instance whose key was never set passes 0 to the check next
    	/// to the cached id.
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
        /// Runs the parameterless constructor first, so the collections exist before the delegate
        /// is stored.
        /// </summary>
        public artatributo(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Creates the three collections as empty HashSets through their setters and leaves
        /// LazyLoader unset.
        /// </summary>
        public artatributo()
        {
            this.artvaloratributoarticulobases = new HashSet<artvaloratributoarticulobase>();
            this.artvaloratributoarticulomaestros = new HashSet<artvaloratributoarticulomaestro>();
            this.artvariantecombinaciones = new HashSet<artvariantecombinacion>();
        }
    	
        /// <summary>
        /// Private and assigned only in the delegate constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
