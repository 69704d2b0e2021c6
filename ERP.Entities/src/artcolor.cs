/*
 * Represents one artcolor record, with a long id, as a bindable object whose setters raise
 * OnPropertyChanged with the property name. Its collection navigation always reads through
 * LazyLoader.Load. The empresa getter first gives ShoudLoadNavigationProperty the cached entity's
 * id and empresaID, and returns the cached field when that answers false; the delegate is set only
 * by the constructor that takes it.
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
    
    public class artcolor : BindableBase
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
    	
    	/// <summary>
    	/// empresaID is an int, so an unset key passes 0 here, while an empty cache passes null as
    	/// the first argument.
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
        public artcolor(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Starts the collection as an empty HashSet through its setter and leaves LazyLoader
        /// unset.
        /// </summary>
        public artcolor()
        {
            this.artdimvariantearticulos = new HashSet<artdimvariantearticulo>();
        }
    	
        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
