/*
 * Holds one presentacion row as a bindable object whose scalar setters raise OnPropertyChanged
 * with their own names. It owns four child collections: artkits, artspromos, codbares and precios.
 * Each starts empty in the parameterless constructor and is read through LazyLoader.Load on every
 * get. The articulo and empresa references are loaded only when ShoudLoadNavigationProperty, given
 * the cached object's key and articuloID or empresaID, returns true; otherwise the cached field is
 * returned as is.
 */
namespace ERP.Entities
{
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
    public class presentacion : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// Because this is a const, its value is copied into calling assemblies at compile time.
        /// Changing it therefore requires rebuilding those callers.
        /// </summary>
        public const string ConsUnidad = "(UNIDAD)";

        /// <summary>
        /// All four collections are assigned through their setters, which only store the field, so
        /// no loader runs and each starts as an empty set.
        /// </summary>
        public presentacion()
        {
            artkits = new HashSet<artkit>();
            artspromos = new HashSet<artspromo>();
            codbares = new HashSet<codbar>();
            precios = new HashSet<precio>();
        }

        /// <summary>
        /// Calls this() first, so all four collections exist before LazyLoader is stored. Objects
        /// made with the parameterless constructor keep LazyLoader null.
        /// </summary>
        public presentacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        private string _articuloID;
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }

        private string _nombrepres;
        public string nombrepres
        {
            get { return _nombrepres; }
            set { _nombrepres = value; OnPropertyChanged("nombrepres"); }
        }

        private int _factor;
        public int factor
        {
            get { return _factor; }
            set { _factor = value; OnPropertyChanged("factor"); }
        }

        private bool _esembalaje;
        public bool esembalaje
        {
            get { return _esembalaje; }
            set { _esembalaje = value; OnPropertyChanged("esembalaje"); }
        }

        private bool _predet;
        public bool predet
        {
            get { return _predet; }
            set { _predet = value; OnPropertyChanged("predet"); }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        private Nullable<System.DateTime> _fcreo;
        public Nullable<System.DateTime> fcreo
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

        private Nullable<System.DateTime> _fupdate;
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private ICollection<artkit> _artkits;
    
        /// <summary>
        /// Every read passes _artkits by ref to LazyLoader.Load and returns its result. The three
        /// collections below behave the same way, each with its own backing field.
        /// </summary>
        public virtual ICollection<artkit> artkits
        {
            get { return LazyLoader.Load(this, ref _artkits); }
            set { _artkits = value; }
        
        }
    
        private ICollection<artspromo> _artspromos;
    
        public virtual ICollection<artspromo> artspromos
        {
            get { return LazyLoader.Load(this, ref _artspromos); }
            set { _artspromos = value; }
        
        }
    
        private ICollection<codbar> _codbares;
    
        public virtual ICollection<codbar> codbares
        {
            get { return LazyLoader.Load(this, ref _codbares); }
            set { _codbares = value; }
        
        }
    
        private ICollection<precio> _precios;
    
        public virtual ICollection<precio> precios
        {
            get { return LazyLoader.Load(this, ref _precios); }
            set { _precios = value; }
            }

       	private articulo _articulo;
    	
    	public virtual articulo articulo
		{
		    get 
		    { 
		        // If nothing is cached, the ?. operator turns the key into null, so the check
		        // compares null with articuloID. Once an articulo is held, its codigo is compared
		        // instead.
		        if (ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))
		            return LazyLoader.Load(this, ref _articulo);
    			return _articulo;
		    }
		    set { _articulo = value; }
		}
        private empresa _empresa;
    	
    	public virtual empresa empresa
		{
		    get 
		    { 
		        if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
		            return LazyLoader.Load(this, ref _empresa);
    			return _empresa;
		    }
		    set { _empresa = value; }
		}

        /// <summary>
        /// Returns nombrepres unchanged, so a presentacion without a name displays as null.
        /// </summary>
        public override string ToString()
        {
            return nombrepres;
        }
    }
}
