/*
 * Entity whose many scalar columns are stored through setters that assign the value and then call
 * OnPropertyChanged with the property name. It also keeps a collection of licenciamovil and two
 * cached related objects, empresa and tercero. The collection getter always calls the Load
 * extension with the constructor's delegate; each reference getter first passes the cached
 * object's id and this row's key to ShoudLoadNavigationProperty and loads only when that returns
 * true. Setters perform no validation, so any value, including null strings, negative counts or an
 * empty Guid, is stored and announced as given.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class licencia : BindableBase
    {
        private int _id;
        private string _terceroID;
        /// <summary>
        /// A Guid value; left unset it holds Guid.Empty, and the setter accepts any value.
        /// </summary>
        private System.Guid _serial;
        /// <summary>
        /// npcs, nusuarios and nmoviles are stored as given with no range check, and nothing in
        /// this class compares them with the number of items in licenciamoviles.
        /// </summary>
        private int _npcs;
        private int _nusuarios;
        private int _nmoviles;
        private string _swebmovildatos;
        private string _servidorbd;
        private string _bdmovil;
        private string _usumovil;
        private string _pwdmovil;
        private System.DateTime _fechacreo;
        private string _urlimagenes;
        private string _descripcion;
        private int _empresaID;
        /// <summary>
        /// An int stored as given; no code here reads or compares it.
        /// </summary>
        private int _versionbd;
        private string _grupo;
        private string _ambiente;
        private string _usuarioadmindb;
        /// <summary>
        /// Stored like the other strings: the setter assigns the value unchanged and raises the
        /// same notification.
        /// </summary>
        private string _pwdadmindb;
        /// <summary>
        /// A bool column; it starts false and no other member here reads it.
        /// </summary>
        private bool _inactivo;
        private string _perfilconexion;
        private string _uriservicioventas;
        private string _servidorlocalbd;
        private ICollection<licenciamovil> _licenciamoviles;
        private empresa _empresa;
        private tercero _tercero;
    
        /// <summary>
        /// Runs the empty constructor first, so licenciamoviles is an empty set before the delegate
        /// is stored.
        /// </summary>
        public licencia(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Unset when the parameterless constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

    
        public int id
        {
            get { return _id; }
            set 
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public string terceroID
        {
            get { return _terceroID; }
            set 
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
    
        public System.Guid serial
        {
            get { return _serial; }
            set 
            {
                _serial = value;
                OnPropertyChanged("serial");
            }
        }
    
        public int npcs
        {
            get { return _npcs; }
            set 
            {
                _npcs = value;
                OnPropertyChanged("npcs");
            }
        }
    
        public int nusuarios
        {
            get { return _nusuarios; }
            set 
            {
                _nusuarios = value;
                OnPropertyChanged("nusuarios");
            }
        }
    
        public int nmoviles
        {
            get { return _nmoviles; }
            set 
            {
                _nmoviles = value;
                OnPropertyChanged("nmoviles");
            }
        }
    
        public string swebmovildatos
        {
            get { return _swebmovildatos; }
            set 
            {
                _swebmovildatos = value;
                OnPropertyChanged("swebmovildatos");
            }
        }
    
        public string servidorbd
        {
            get { return _servidorbd; }
            set 
            {
                _servidorbd = value;
                OnPropertyChanged("servidorbd");
            }
        }
    
        public string bdmovil
        {
            get { return _bdmovil; }
            set 
            {
                _bdmovil = value;
                OnPropertyChanged("bdmovil");
            }
        }
    
        public string usumovil
        {
            get { return _usumovil; }
            set 
            {
                _usumovil = value;
                OnPropertyChanged("usumovil");
            }
        }
    
        public string pwdmovil
        {
            get { return _pwdmovil; }
            set 
            {
                _pwdmovil = value;
                OnPropertyChanged("pwdmovil");
            }
        }
    
        public System.DateTime fechacreo
        {
            get { return _fechacreo; }
            set 
            {
                _fechacreo = value;
                OnPropertyChanged("fechacreo");
            }
        }
    
        public string urlimagenes
        {
            get { return _urlimagenes; }
            set 
            {
                _urlimagenes = value;
                OnPropertyChanged("urlimagenes");
            }
        }
    
        public string descripcion
        {
            get { return _descripcion; }
            set 
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set 
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        public int versionbd
        {
            get { return _versionbd; }
            set 
            {
                _versionbd = value;
                OnPropertyChanged("versionbd");
            }
        }
    
        public string grupo
        {
            get { return _grupo; }
            set 
            {
                _grupo = value;
                OnPropertyChanged("grupo");
            }
        }
    
        public string ambiente
        {
            get { return _ambiente; }
            set 
            {
                _ambiente = value;
                OnPropertyChanged("ambiente");
            }
        }
    
        public string usuarioadmindb
        {
            get { return _usuarioadmindb; }
            set 
            {
                _usuarioadmindb = value;
                OnPropertyChanged("usuarioadmindb");
            }
        }
    
        public string pwdadmindb
        {
            get { return _pwdadmindb; }
            set 
            {
                _pwdadmindb = value;
                OnPropertyChanged("pwdadmindb");
            }
        }
    
        public bool inactivo
        {
            get { return _inactivo; }
            set 
            {
                _inactivo = value;
                OnPropertyChanged("inactivo");
            }
        }
    
        public string perfilconexion
        {
            get { return _perfilconexion; }
            set 
            {
                _perfilconexion = value;
                OnPropertyChanged("perfilconexion");
            }
        }
    
        public string uriservicioventas
        {
            get { return _uriservicioventas; }
            set 
            {
                _uriservicioventas = value;
                OnPropertyChanged("uriservicioventas");
            }
        }
    
        public string servidorlocalbd
        {
            get { return _servidorlocalbd; }
            set 
            {
                _servidorlocalbd = value;
                OnPropertyChanged("servidorlocalbd");
            }
        }

        /// <summary>
        /// Every read goes through Load with the field by reference, so Load can assign it before
        /// it is returned; no key check comes first.
        /// </summary>
        public virtual ICollection<licenciamovil> licenciamoviles
        {
            get { return LazyLoader.Load(this, ref _licenciamoviles); }
            set
            {
                // Replaces the collection object itself; items added to the old collection are no
                // longer reachable from here.
                _licenciamoviles = value;
            }
        }
    
        public virtual empresa empresa
        {
            // Passes the cached empresa's id, null when none is cached, with empresaID; loads only
            // when ShoudLoadNavigationProperty returns true.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }
    
        public virtual tercero tercero
        {
            // Same check, with the cached tercero's id and the string terceroID.
            get { return ShoudLoadNavigationProperty(_tercero?.id, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set
            {
               _tercero = value;
            }
        }

        /// <summary>
        /// Goes through the setter, which assigns the field without a notification; empresa and
        /// tercero stay null.
        /// </summary>
        public licencia()
        {
            this.licenciamoviles = new HashSet<licenciamovil>();
        }
    }
}
