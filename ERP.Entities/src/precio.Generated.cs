/*
 * Holds one precio row as a bindable object. Each scalar setter stores the value and then raises
 * OnPropertyChanged with the property's own name, so listeners on the BindableBase base are told
 * of every assignment. The logprecios getter calls LazyLoader.Load on every read. Each reference
 * getter first passes the cached object's key and the matching foreign-key field to
 * ShoudLoadNavigationProperty, and calls the loader only when that returns true. Navigation
 * setters write only the backing field: they raise no notification and leave the foreign-key
 * fields unchanged.
 */
namespace ERP.Entities
{
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
    public class precio : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// Creates logprecios as an empty HashSet, so a new precio can take log entries straight
        /// away. The assignment goes through the setter, which only stores the field and does not
        /// call the loader.
        /// </summary>
        public precio()
        {
            logprecios = new HashSet<logprecio>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the collection exists before LazyLoader is
        /// stored. LazyLoader gets a value only here, so an object built with new precio() keeps it
        /// null.
        /// </summary>
        public precio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private. Only the navigation getters read it, handing it to the Load extension together
        /// with this entity.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            // The string passed to OnPropertyChanged must match the property name exactly for
            // bindings to react. The setter notifies even when the new value equals the old one.
            set { _id = value; OnPropertyChanged("id"); }
        }

        private string _articuloID;
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }

        /// <summary>
        /// Nullable, so a precio need not point at a presentacion. A null here is what the
        /// presentacion getter passes to ShoudLoadNavigationProperty as the foreign key.
        /// </summary>
        private Nullable<int> _presentacionID;
        public Nullable<int> presentacionID
        {
            get { return _presentacionID; }
            set { _presentacionID = value; OnPropertyChanged("presentacionID"); }
        }

        private string _listprecioID;
        public string listprecioID
        {
            get { return _listprecioID; }
            set { _listprecioID = value; OnPropertyChanged("listprecioID"); }
        }

        private decimal _cantidad;
        public decimal cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; OnPropertyChanged("cantidad"); }
        }

        private decimal _valor;
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }

        private bool _espos;
        public bool espos
        {
            get { return _espos; }
            set { _espos = value; OnPropertyChanged("espos"); }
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

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        private Nullable<System.DateTime> _fupdate;
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        private decimal _putilidadauto;
        public decimal putilidadauto
        {
            get { return _putilidadauto; }
            set { _putilidadauto = value; OnPropertyChanged("putilidadauto"); }
        }

        private decimal _putilidadauto2;
        public decimal putilidadauto2
        {
            get { return _putilidadauto2; }
            set { _putilidadauto2 = value; OnPropertyChanged("putilidadauto2"); }
        }

        private bool _restric;
        public bool restric
        {
            get { return _restric; }
            set { _restric = value; OnPropertyChanged("restric"); }
        }

        private decimal _valormiva;
        public decimal valormiva
        {
            get { return _valormiva; }
            set { _valormiva = value; OnPropertyChanged("valormiva"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private ICollection<logprecio> _logprecios;
    
        /// <summary>
        /// Passing _logprecios by ref lets the loader replace the field, so later reads see
        /// whatever it stored. The setter swaps the collection without notification.
        /// </summary>
        public virtual ICollection<logprecio> logprecios
        {
            get { return LazyLoader.Load(this, ref _logprecios); }
            set { _logprecios = value; }
            }

       	private articulo _articulo;
    	
    	public virtual articulo articulo
		{
		    get 
		    { 
		        // When _articulo is null, the ?. operator yields null, so the check receives
		        // (null, articuloID). Once an articulo is cached, its codigo is compared with
		        // articuloID instead. The other three getters follow the same pattern with their
		        // own key.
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
        private listprecio _listprecio;
    	
    	public virtual listprecio listprecio
		{
		    get 
		    { 
		        if (ShoudLoadNavigationProperty(_listprecio?.codigo, listprecioID))
		            return LazyLoader.Load(this, ref _listprecio);
    			return _listprecio;
		    }
		    set { _listprecio = value; }
		}
        private presentacion _presentacion;
    	
    	public virtual presentacion presentacion
		{
		    get 
		    { 
		        if (ShoudLoadNavigationProperty(_presentacion?.id, presentacionID))
		            return LazyLoader.Load(this, ref _presentacion);
    			return _presentacion;
		    }
		    set { _presentacion = value; }
		}

        /// <summary>
        /// Formats valor with the current culture. For example, id 7 and valor 1500.25 give "7 -
        /// 1500.25" where the decimal separator is a dot.
        /// </summary>
        public override string ToString()
        {
            return id + " - " + valor;
        }
    }
}
