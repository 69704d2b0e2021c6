/*
 * Holds one contact row as a change-notifying object. Each scalar setter stores its value and then
 * calls OnPropertyChanged with the property's name, while reference and collection properties
 * fetch related rows through an injected loader delegate. The two constructors cooperate: the
 * parameterless one seeds incidencias with an empty HashSet, and the one taking an Action<object,
 * string> chains to it before storing the delegate. Reference getters first ask
 * ShoudLoadNavigationProperty, given the cached entity's key and a key value of this row, whether
 * to call the loader or return the cached field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Fennetix.Common.Core;
using ERP.Constants;
using static ERP.Entities.Extensions.PocoLoadingExtensions;
using Fennetix.Common.Core;
using System.Collections;
using System.Collections.Generic;


namespace ERP.Entities
{
    public partial class contacto: BindableBase
    {
    
        /// <summary>
        /// Because of the this() chain, incidencias already holds an empty HashSet when the
        /// delegate below is stored.
        /// </summary>
        public contacto(Action<object, string> lazyLoader) : this()
        {
           LazyLoader = lazyLoader;
        }
        /// <summary>
        /// Stays null for objects built with the parameterless constructor. Navigation getters
        /// still pass it to Load, and because Load is an extension method the call itself can be
        /// made on a null delegate.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        
        private int _id;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // The name is a literal string, so renaming the property means changing it too.
                // The setter does not compare old and new values, so assigning the same value
                // still raises the notification.
                OnPropertyChanged("id");
            }
        }
        /// <summary>
        /// Used by the tercero getter as the value it pairs with the cached tercero's id.
        /// </summary>
        private string _terceroID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string terceroID
        {
            get
            {
                return _terceroID;
            }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        private string _saludo;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string saludo
        {
            get
            {
                return _saludo;
            }
            set
            {
                _saludo = value;
                OnPropertyChanged("saludo");
            }
        }
        private string _nombre1;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nombre1
        {
            get
            {
                return _nombre1;
            }
            set
            {
                _nombre1 = value;
                OnPropertyChanged("nombre1");
            }
        }
        private string _nombre2;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nombre2
        {
            get
            {
                return _nombre2;
            }
            set
            {
                _nombre2 = value;
                OnPropertyChanged("nombre2");
            }
        }
        private string _apellido1;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string apellido1
        {
            get
            {
                return _apellido1;
            }
            set
            {
                _apellido1 = value;
                OnPropertyChanged("apellido1");
            }
        }
        private string _apellido2;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string apellido2
        {
            get
            {
                return _apellido2;
            }
            set
            {
                _apellido2 = value;
                OnPropertyChanged("apellido2");
            }
        }
        private string _nombrecompleto;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string nombrecompleto
        {
            get
            {
                return _nombrecompleto;
            }
            set
            {
                _nombrecompleto = value;
                OnPropertyChanged("nombrecompleto");
            }
        }
        private string _telefono;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string telefono
        {
            get
            {
                return _telefono;
            }
            set
            {
                _telefono = value;
                OnPropertyChanged("telefono");
            }
        }
        private string _movil;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string movil
        {
            get
            {
                return _movil;
            }
            set
            {
                _movil = value;
                OnPropertyChanged("movil");
            }
        }
        private string _email;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("email");
            }
        }
        private string _direccion;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string direccion
        {
            get
            {
                return _direccion;
            }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }
        /// <summary>
        /// Paired with the cached ciudad's codigo in the ciudad getter. Setting it does not clear
        /// _ciudad, but the getter reads both keys again on every access.
        /// </summary>
        private string _ciudadID;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public string ciudadID
        {
            get
            {
                return _ciudadID;
            }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        private bool _recibefacturaelectronica;
    
        
        /// <summary>
        /// No documentation available.
        /// </summary>
        public bool recibefacturaelectronica
        {
            get
            {
                return _recibefacturaelectronica;
            }
            set
            {
                _recibefacturaelectronica = value;
                OnPropertyChanged("recibefacturaelectronica");
            }
        }
    
        #region Navigation Properties
    
        /// <summary>
        /// Filled either by the constructor's empty HashSet or by Load, which receives it by ref.
        /// </summary>
        private ICollection<incidencia> _incidencias;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ICollection<incidencia> incidencias
        {
            get
            {
                // Passing the field by ref lets Load assign it, and the string names the
                // navigation for the loader. Collections skip the ShoudLoadNavigationProperty
                // check, so Load is called on every read.
                return LazyLoader.Load(this, ref _incidencias, "incidencias");
            }
            set
            {
                // Navigation setters only write the field and raise no OnPropertyChanged, unlike
                // the scalar setters.
                _incidencias=value;
            }
        }
        private ciudad _ciudad;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual ciudad ciudad
        {
            get
            {
                // The ?. operator yields null when nothing is cached, so the check then sees a
                // null key beside ciudadID. When the check returns false, _ciudad is returned as
                // is and the loader is not called.
                return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID)? LazyLoader.Load(this, ref _ciudad, "ciudad"): _ciudad;
            }
            set
            {
                _ciudad=value;
            }
        }
        private crmentidad _crmentidad;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual crmentidad crmentidad
        {
            get
            {
                // Unlike the other references, this one is paired with the contact's own id rather
                // than with a separate foreign-key property.
                return ShoudLoadNavigationProperty(_crmentidad?.id, id)? LazyLoader.Load(this, ref _crmentidad, "crmentidad"): _crmentidad;
            }
            set
            {
                _crmentidad=value;
            }
        }
        private tercero _tercero;
    
        /// <summary>
        /// No documentation available.
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                // Same check-then-load pattern as ciudad, pairing the cached tercero's id with
                // terceroID.
                return ShoudLoadNavigationProperty(_tercero?.id, terceroID)? LazyLoader.Load(this, ref _tercero, "tercero"): _tercero;
            }
            set
            {
                _tercero=value;
            }
        }

        #endregion
    }

    partial class contacto
    {
        public contacto()
        {
                // Goes through the property setter, which only assigns the field, so no loader
                // runs here. New contacts therefore start with a non-null set that callers can add
                // to.
                this.incidencias = new HashSet<incidencia>();
        }
    }

}
