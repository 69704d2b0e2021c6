/*
 * Represents one artconfiguracion record, keyed by a long id, as a bindable object: each scalar
 * setter stores its field and raises OnPropertyChanged with the property name.
 * artdimvariantearticulos always reads through LazyLoader.Load. The empresa getter first passes
 * the cached entity's id and empresaID to ShoudLoadNavigationProperty, and returns the cached
 * field when the answer is false; only the delegate-taking constructor stores the loader.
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
    
    public class artconfiguracion : BindableBase
    {
        #region Propiedades
    	
        private long _id;
        	
        public long id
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
    
       
        private ICollection<artdimvariantearticulo> _artdimvariantearticulos;
        private empresa _empresa;

    	#endregion

        #region Relaciones
        public virtual ICollection<artdimvariantearticulo> artdimvariantearticulos
         {
            get { return LazyLoader.Load(this, ref _artdimvariantearticulos); }
            set => _artdimvariantearticulos = value;
        }
    	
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
        /// Runs the parameterless constructor first, so the collection exists before the delegate
        /// is stored.
        /// </summary>
        public artconfiguracion(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Creates the collection as an empty HashSet via its setter, without notification or
        /// loading.
        /// </summary>
        public artconfiguracion()
        {
            this.artdimvariantearticulos = new HashSet<artdimvariantearticulo>();
        }
    	
        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
