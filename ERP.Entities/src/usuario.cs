/*
 * Models a user record with name parts, email, status flags, audit fields and keys to an empresa,
 * a tercero and a parent usuario. Scalar setters assign the value and call OnPropertyChanged with
 * the property's name. Six collections, including usuarios of the class's own type, are created
 * empty in the parameterless constructor and read through PocoLoadingExtensions.Load. All six
 * carry JsonIgnore for both Newtonsoft.Json and System.Text.Json. The three single navigations
 * check ShoudLoadNavigationProperty with the cached entity's id and the matching key before
 * loading, and ToString returns nombrecompleto.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace ERP.Entities
{
    /// <summary>
    /// Default POCO class usuario.
    /// </summary>

    public class usuario : BindableBase
    {
        /// <summary>
        /// Seeds all six collections with empty HashSets, three of them crmentidad sets told apart
        /// by suffix, so none is null on a new instance.
        /// </summary>
        public usuario()
        {
            crmentidades_logusucreoID = new HashSet<crmentidad>();
            crmentidades_logusumodificoID = new HashSet<crmentidad>();
            crmentidades_responsableID = new HashSet<crmentidad>();
            permisos = new HashSet<permiso>();
            segincidencias = new HashSet<segincidencia>();
            usuarios = new HashSet<usuario>();
        }

        /// <summary>
        /// Calls the parameterless constructor first, so the collections exist before LazyLoader is
        /// assigned.
        /// </summary>
        public usuario(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Used by every navigation getter below; null after the parameterless constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _id;
            
        /// <summary>
        /// Default id.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value;  OnPropertyChanged("id"); }
        }
    
        private bool _escliente;
            
        /// <summary>
        /// Default escliente.
        /// </summary>
        public bool escliente
        {
            get { return _escliente; }
            set { _escliente = value;  OnPropertyChanged("escliente"); }
        }
    
        private string _nombre1;
            
        /// <summary>
        /// Default nombre1.
        /// </summary>
        public string nombre1
        {
            get { return _nombre1; }
            set { _nombre1 = value;  OnPropertyChanged("nombre1"); }
        }
    
        private string _nombre2;
            
        /// <summary>
        /// Default nombre2.
        /// </summary>
        public string nombre2
        {
            get { return _nombre2; }
            set { _nombre2 = value;  OnPropertyChanged("nombre2"); }
        }
    
        private string _apellido1;
            
        /// <summary>
        /// Default apellido1.
        /// </summary>
        public string apellido1
        {
            get { return _apellido1; }
            set { _apellido1 = value;  OnPropertyChanged("apellido1"); }
        }
    
        private string _apellido2;
            
        /// <summary>
        /// Default apellido2.
        /// </summary>
        public string apellido2
        {
            get { return _apellido2; }
            set { _apellido2 = value;  OnPropertyChanged("apellido2"); }
        }
    
        private string _email;
            
        /// <summary>
        /// Default email.
        /// </summary>
        public string email
        {
            get { return _email; }
            set { _email = value;  OnPropertyChanged("email"); }
        }
    
        /// <summary>
        /// The bool flags escliente, inactivo, deshabilitado and debecambiarclave all default to
        /// false on a new instance, and the class does not relate them to each other.
        /// </summary>
        private bool _inactivo;
            
        /// <summary>
        /// Default inactivo.
        /// </summary>
        public bool inactivo
        {
            get { return _inactivo; }
            set { _inactivo = value;  OnPropertyChanged("inactivo"); }
        }
    
        /// <summary>
        /// Non-nullable, so it holds 0 until a real key is set; the empresa getter compares against
        /// this value.
        /// </summary>
        private int _empresaID;
            
        /// <summary>
        /// Default empresaID.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value;  OnPropertyChanged("empresaID"); }
        }
    
        /// <summary>
        /// nombre is stored apart from nombre1, nombre2, apellido1, apellido2, nombrecompleto and
        /// nombrecorto; no property here derives one from the others.
        /// </summary>
        private string _nombre;
            
        /// <summary>
        /// Default nombre.
        /// </summary>
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value;  OnPropertyChanged("nombre"); }
        }
    
        private string _tipo;
            
        /// <summary>
        /// Default tipo.
        /// </summary>
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value;  OnPropertyChanged("tipo"); }
        }
    
        private string _pw;
            
        /// <summary>
        /// Default pw.
        /// </summary>
        public string pw
        {
            get { return _pw; }
            set { _pw = value;  OnPropertyChanged("pw"); }
        }
    
        /// <summary>
        /// Nullable key read by the usupadre getter; it stays null when no parent is set.
        /// </summary>
        private Nullable<int> _usupadreID;
            
        /// <summary>
        /// Default usupadreID.
        /// </summary>
        public Nullable<int> usupadreID
        {
            get { return _usupadreID; }
            set { _usupadreID = value;  OnPropertyChanged("usupadreID"); }
        }
    
        /// <summary>
        /// nombrecompleto is what ToString returns, so it is the text produced wherever the object
        /// is converted to a string.
        /// </summary>
        private string _nombrecompleto;
            
        /// <summary>
        /// Default nombrecompleto.
        /// </summary>
        public string nombrecompleto
        {
            get { return _nombrecompleto; }
            set { _nombrecompleto = value;  OnPropertyChanged("nombrecompleto"); }
        }
    
        private string _nombrecorto;
            
        /// <summary>
        /// Default nombrecorto.
        /// </summary>
        public string nombrecorto
        {
            get { return _nombrecorto; }
            set { _nombrecorto = value;  OnPropertyChanged("nombrecorto"); }
        }
    
        private bool _deshabilitado;
            
        /// <summary>
        /// Default deshabilitado.
        /// </summary>
        public bool deshabilitado
        {
            get { return _deshabilitado; }
            set { _deshabilitado = value;  OnPropertyChanged("deshabilitado"); }
        }
    
        private string _creadopor;
            
        /// <summary>
        /// Default creadopor.
        /// </summary>
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value;  OnPropertyChanged("creadopor"); }
        }
    
        /// <summary>
        /// fcreo and fupdate are nullable dates with no default, creadopor and modifipor are free
        /// strings, and nothing in this class fills any of them automatically.
        /// </summary>
        private Nullable<System.DateTime> _fcreo;
            
        /// <summary>
        /// Default fcreo.
        /// </summary>
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value;  OnPropertyChanged("fcreo"); }
        }
    
        private string _modifipor;
            
        /// <summary>
        /// Default modifipor.
        /// </summary>
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value;  OnPropertyChanged("modifipor"); }
        }
    
        private Nullable<System.DateTime> _fupdate;
            
        /// <summary>
        /// Default fupdate.
        /// </summary>
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value;  OnPropertyChanged("fupdate"); }
        }
    
        /// <summary>
        /// A string key, compared by the tercero getter with the cached tercero's id.
        /// </summary>
        private string _terceroID;
            
        /// <summary>
        /// Default terceroID.
        /// </summary>
        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value;  OnPropertyChanged("terceroID"); }
        }
    
        private bool _debecambiarclave;
            
        /// <summary>
        /// Default debecambiarclave.
        /// </summary>
        public bool debecambiarclave
        {
            get { return _debecambiarclave; }
            set { _debecambiarclave = value;  OnPropertyChanged("debecambiarclave"); }
        }
    
        #endregion

        #region Navigation Properties

        /// <summary>
        /// The three crmentidad collections share an element type and differ only by suffix, which
        /// is also the name string passed to Load. Each library honors only its own JsonIgnore, so
        /// both attributes are needed for either serializer to skip these getters, and with them
        /// Load is not reached during serialization.
        /// </summary>
        private ICollection<crmentidad> _crmentidades_logusucreoID;
        
        /// <summary>
        /// Default crmentidades
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<crmentidad> crmentidades_logusucreoID {
            get
            {
                // Load receives the field by ref so it may assign it in place before the value is
                // returned.
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _crmentidades_logusucreoID, "crmentidades_logusucreoID");
            }
            set{
                this._crmentidades_logusucreoID = value;
            }
        }

        private ICollection<crmentidad> _crmentidades_logusumodificoID;
        
        /// <summary>
        /// Default crmentidades
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<crmentidad> crmentidades_logusumodificoID {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _crmentidades_logusumodificoID, "crmentidades_logusumodificoID");
            }
            set{
                this._crmentidades_logusumodificoID = value;
            }
        }

        private ICollection<crmentidad> _crmentidades_responsableID;
        
        /// <summary>
        /// Default crmentidades
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<crmentidad> crmentidades_responsableID {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _crmentidades_responsableID, "crmentidades_responsableID");
            }
            set{
                this._crmentidades_responsableID = value;
            }
        }

        private ICollection<permiso> _permisos;
        
        /// <summary>
        /// Default permisos
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<permiso> permisos {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _permisos, "permisos");
            }
            set{
                this._permisos = value;
            }
        }

        private ICollection<segincidencia> _segincidencias;
        
        /// <summary>
        /// Default segincidencias
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<segincidencia> segincidencias {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _segincidencias, "segincidencias");
            }
            set{
                this._segincidencias = value;
            }
        }

        /// <summary>
        /// A collection of the class's own type, skipped by both serializers like the other
        /// collections.
        /// </summary>
        private ICollection<usuario> _usuarios;
        
        /// <summary>
        /// Default usuarios
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual ICollection<usuario> usuarios {
            get
            {
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _usuarios, "usuarios");
            }
            set{
                this._usuarios = value;
            }
        }

        private empresa _empresa;
        
        /// <summary>
        /// Default empresa
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // empresa, tercero and usupadre carry no JsonIgnore, so serializing a usuario
                // reads these getters and can go through Load.
                return ShoudLoadNavigationProperty(_empresa?.id, this.empresaID) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa")
                : _empresa;
            }
            set{
                this._empresa = value;
            }
        }

        private tercero _tercero;
        
        /// <summary>
        /// Default tercero
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                return ShoudLoadNavigationProperty(_tercero?.id, this.terceroID) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _tercero, "tercero")
                : _tercero;
            }
            set{
                this._tercero = value;
            }
        }

        private usuario _usupadre;
        
        /// <summary>
        /// Default usupadre
        /// </summary>
        public virtual usuario usupadre {
            get
            {
                // Compares the cached parent's id with the nullable usupadreID; when the check is
                // false the cached parent, possibly null, is returned as is.
                return ShoudLoadNavigationProperty(_usupadre?.id, this.usupadreID) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _usupadre, "usupadre")
                : _usupadre;
            }
            set{
                this._usupadre = value;
            }
        }

        #endregion
    
        public override string ToString ()
        {
            // Returns null when nombrecompleto was never set, as there is no fallback to the other
            // name fields.
            return nombrecompleto;
        }
    }
}
