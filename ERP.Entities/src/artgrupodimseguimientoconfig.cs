/*
 * Stores the settings of one artgrupodimseguimiento for a dimensionid: a numerolinea and a set of
 * on/off flags, each a bindable property whose setter stores the value and raises a change
 * notification. The only relation is the parent artgrupodimseguimiento, reached through
 * grupodimseguimientoID. It is loaded on demand by the injected LazyLoader when
 * ShoudLoadNavigationProperty, given the cached parent's id and grupodimseguimientoID, returns
 * true. No member reads or combines the flags. A new instance starts with every flag false and
 * every number zero, since no constructor sets them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
namespace ERP.Entities
{
    public class artgrupodimseguimientoconfig : BindableBase
    {
        /// <summary>
        /// Runs the empty parameterless constructor first, then keeps the loader used by the parent
        /// getter.
        /// </summary>
        public artgrupodimseguimientoconfig(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null unless supplied through the constructor that takes it; Load receives it when the
        /// parent getter decides to fetch.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private long _id; 	
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Each setter here passes its property's name as a string literal, so renaming a
                // property means changing that string too, or bound listeners receive a name that
                // no longer matches.
                OnPropertyChanged("id");
            }
        }
		
        private long _grupodimseguimientoID; 	
        public long grupodimseguimientoID
        {
            get
            {
                return _grupodimseguimientoID;
            }
            set
            {
                _grupodimseguimientoID = value;
                // Changing this id leaves _artgrupodimseguimiento in place. The next read of the
                // navigation property passes both to ShoudLoadNavigationProperty, which decides
                // whether the cached parent is returned or a fetch happens.
                OnPropertyChanged("grupodimseguimientoID");
            }
        }
		
        private int _dimensionid; 	
        public int dimensionid
        {
            get
            {
                return _dimensionid;
            }
            set
            {
                _dimensionid = value;
                OnPropertyChanged("dimensionid");
            }
        }
		
        private int _numerolinea; 	
        public int numerolinea
        {
            get
            {
                return _numerolinea;
            }
            set
            {
                _numerolinea = value;
                OnPropertyChanged("numerolinea");
            }
        }
		
        /// <summary>
        /// This and the following flags are independent booleans with no rule tying them together;
        /// setting one never alters another.
        /// </summary>
        private bool _activo; 	
        public bool activo
        {
            get
            {
                return _activo;
            }
            set
            {
                _activo = value;
                OnPropertyChanged("activo");
            }
        }
		
        private bool _activoprecioventa; 	
        public bool activoprecioventa
        {
            get
            {
                return _activoprecioventa;
            }
            set
            {
                _activoprecioventa = value;
                OnPropertyChanged("activoprecioventa");
            }
        }
		
        private bool _existenciaprincipales; 	
        public bool existenciaprincipales
        {
            get
            {
                return _existenciaprincipales;
            }
            set
            {
                _existenciaprincipales = value;
                OnPropertyChanged("existenciaprincipales");
            }
        }
		
        private bool _recepcionblanco; 	
        public bool recepcionblanco
        {
            get
            {
                return _recepcionblanco;
            }
            set
            {
                _recepcionblanco = value;
                OnPropertyChanged("recepcionblanco");
            }
        }
		
        private bool _salidablanco; 	
        public bool salidablanco
        {
            get
            {
                return _salidablanco;
            }
            set
            {
                _salidablanco = value;
                OnPropertyChanged("salidablanco");
            }
        }
		
        private bool _inventariofisico; 	
        public bool inventariofisico
        {
            get
            {
                return _inventariofisico;
            }
            set
            {
                _inventariofisico = value;
                OnPropertyChanged("inventariofisico");
            }
        }
		
        private bool _inventariofinanciero; 	
        public bool inventariofinanciero
        {
            get
            {
                return _inventariofinanciero;
            }
            set
            {
                _inventariofinanciero = value;
                OnPropertyChanged("inventariofinanciero");
            }
        }
		
        private bool _plancoberturadimension; 	
        public bool plancoberturadimension
        {
            get
            {
                return _plancoberturadimension;
            }
            set
            {
                _plancoberturadimension = value;
                OnPropertyChanged("plancoberturadimension");
            }
        }
		
        private bool _preciocompra; 	
        public bool preciocompra
        {
            get
            {
                return _preciocompra;
            }
            set
            {
                _preciocompra = value;
                OnPropertyChanged("preciocompra");
            }
        }
		
        private bool _precioventa; 	
        public bool precioventa
        {
            get
            {
                return _precioventa;
            }
            set
            {
                _precioventa = value;
                OnPropertyChanged("precioventa");
            }
        }
		
        private bool _transferir; 	
        public bool transferir
        {
            get
            {
                return _transferir;
            }
            set
            {
                _transferir = value;
                OnPropertyChanged("transferir");
            }
        }
		
        private artgrupodimseguimiento _artgrupodimseguimiento;         
        public virtual artgrupodimseguimiento artgrupodimseguimiento
        {
            get
            {
                // With no cached parent the key passed is null; a false result returns the field
                // directly and LazyLoader is not used.
                if (!this.ShoudLoadNavigationProperty(_artgrupodimseguimiento?.id, grupodimseguimientoID))                
        		    return _artgrupodimseguimiento;
        		// Passing the field by ref lets Load store the fetched parent in it.
        		return LazyLoader.Load(this, ref _artgrupodimseguimiento, "artgrupodimseguimiento");
            }
            set
            {
                // Assigning the parent neither copies its id into grupodimseguimientoID nor raises
                // OnPropertyChanged.
                _artgrupodimseguimiento = value;
            }
        }

        /// <summary>
        /// Leaves LazyLoader null and every field at its default.
        /// </summary>
        public artgrupodimseguimientoconfig()
        {

        }
    }
}
