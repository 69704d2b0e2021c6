/*
 * Holds one incidencia record as change-notifying scalar properties, plus lazily resolved links to
 * its segincidencia rows, its contacto, its crmentidad and its tercero. Every scalar setter stores
 * the value and then raises OnPropertyChanged with the property's name, so anything bound through
 * BindableBase sees each assignment. Each single-object getter first asks
 * ShoudLoadNavigationProperty whether to load. Only when it does is the backing field passed by
 * reference to PocoLoadingExtensions.Load together with the LazyLoader delegate. The delegate is
 * set only by the one-argument constructor, which runs the parameterless one first so the
 * collection is never left null.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    /// <summary>
    /// BindableBase supplies the OnPropertyChanged and ShoudLoadNavigationProperty members that
    /// every property below calls.
    /// </summary>
    public class incidencia : BindableBase
    {
        /// <summary>
        /// Scalar backing fields are written only through their properties. The navigation fields
        /// at the end may also be filled by Load, which receives them by ref.
        /// </summary>
        private int _id;
        private string _clienteID;
        private string _prioridad;
        private string _urgencia;
        private string _estado;
        private string _categoria;
        private string _titulo;
        private string _solucion;
        /// <summary>
        /// horas, dias and contactoID are nullable, so null means no value was set, which is
        /// distinct from zero.
        /// </summary>
        private int? _horas;
        private int? _dias;
        private int? _contactoID;
        private bool _notificado;
        /// <summary>
        /// Stays null until assigned; it is not updated when notificado changes, because the two
        /// setters are independent.
        /// </summary>
        private DateTime? _ultfechanotifica;
        private string _tagdefc;
        private string _tagdefp;
        private string _contactoc;
        private string _resolucion;
        private string _version;
        /// <summary>
        /// Assigned an empty HashSet by the parameterless constructor, so it starts non-null even
        /// before any load.
        /// </summary>
        private ICollection<segincidencia> _segincidencias;
        private contacto _contacto;
        private crmentidad _crmentidad;
        private tercero _tercero;

        /// <summary>
        /// Chaining to this() runs the collection setup before the loader is stored. This
        /// constructor is the only place LazyLoader gets a value.
        /// </summary>
        public incidencia(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and never exposed. It stays null for instances made with the parameterless
        /// constructor, and every navigation getter passes it to Load as it is.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                // There is no equality check, so assigning the same value still raises the event.
                // The literal must match the property name, so a rename has to change both.
                OnPropertyChanged("id");
            }
        }

        public string clienteID
        {
            get { return _clienteID; }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        public string prioridad
        {
            get { return _prioridad; }
            set
            {
                _prioridad = value;
                OnPropertyChanged("prioridad");
            }
        }

        public string urgencia
        {
            get { return _urgencia; }
            set
            {
                _urgencia = value;
                OnPropertyChanged("urgencia");
            }
        }

        public string estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        public string categoria
        {
            get { return _categoria; }
            set
            {
                _categoria = value;
                OnPropertyChanged("categoria");
            }
        }

        public string titulo
        {
            get { return _titulo; }
            set
            {
                _titulo = value;
                OnPropertyChanged("titulo");
            }
        }

        public string solucion
        {
            get { return _solucion; }
            set
            {
                _solucion = value;
                OnPropertyChanged("solucion");
            }
        }

        public int? horas
        {
            get { return _horas; }
            set
            {
                _horas = value;
                OnPropertyChanged("horas");
            }
        }

        public int? dias
        {
            get { return _dias; }
            set
            {
                _dias = value;
                OnPropertyChanged("dias");
            }
        }

        public int? contactoID
        {
            get { return _contactoID; }
            set
            {
                _contactoID = value;
                OnPropertyChanged("contactoID");
            }
        }

        public bool notificado
        {
            get { return _notificado; }
            set
            {
                _notificado = value;
                OnPropertyChanged("notificado");
            }
        }

        public DateTime? ultfechanotifica
        {
            get { return _ultfechanotifica; }
            set
            {
                _ultfechanotifica = value;
                OnPropertyChanged("ultfechanotifica");
            }
        }

        public string tagdefc
        {
            get { return _tagdefc; }
            set
            {
                _tagdefc = value;
                OnPropertyChanged("tagdefc");
            }
        }

        public string tagdefp
        {
            get { return _tagdefp; }
            set
            {
                _tagdefp = value;
                OnPropertyChanged("tagdefp");
            }
        }

        public string contactoc
        {
            get { return _contactoc; }
            set
            {
                _contactoc = value;
                OnPropertyChanged("contactoc");
            }
        }

        public string resolucion
        {
            get { return _resolucion; }
            set
            {
                _resolucion = value;
                OnPropertyChanged("resolucion");
            }
        }

        public string version
        {
            get { return _version; }
            set
            {
                _version = value;
                OnPropertyChanged("version");
            }
        }

    
        /// <summary>
        /// Unlike the single-object navigations, this getter skips ShoudLoadNavigationProperty and
        /// always delegates to Load. The setter replaces the collection without raising
        /// OnPropertyChanged.
        /// </summary>
        public virtual ICollection<segincidencia> segincidencias
        {
            get { return PocoLoadingExtensions.Load(LazyLoader, this, ref _segincidencias, "segincidencias"); }
            set { _segincidencias = value; }
        }
    
        public virtual contacto contacto
        {
            get
            {
                // Passes the cached contacto's id, or null when nothing is cached, together with
                // contactoID. When no load is called for, the cached field is returned as is,
                // possibly null.
                if (!ShoudLoadNavigationProperty(_contacto?.id, contactoID))
                {
                    return _contacto;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _contacto, "contacto");
            }
            set { _contacto = value; }
        }
    
        public virtual crmentidad crmentidad
        {
            get
            {
                // The key compared here is this incidencia's own id rather than a separate
                // foreign-key field.
                if (!ShoudLoadNavigationProperty(_crmentidad?.id, id))
                {
                    return _crmentidad;
                }
                // The literal must equal the property name, matching how the other navigations
                // name themselves to Load.
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _crmentidad, "crmentidad");
            }
            set { _crmentidad = value; }
        }
    
        public virtual tercero tercero
        {
            get
            {
                // The key here is the string clienteID, while contacto and crmentidad compare
                // int-typed keys.
                if (!ShoudLoadNavigationProperty(_tercero?.id, clienteID))
                {
                    return _tercero;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _tercero, "tercero");
            }
            set { _tercero = value; }
        }

        public incidencia()
        {

            // This goes through the property setter, so no notification fires. LazyLoader is still
            // null at this point.
            this.segincidencias = new HashSet<segincidencia>();
        }

    }
}
