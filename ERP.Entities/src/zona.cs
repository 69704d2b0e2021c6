namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;

#region Implementation

    /// <summary>
    /// Una entidad POCO para zona usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class zona : BindableBase
    {
        #region Fields

        /// <summary>
        /// Zone code. It is the first part of ToString and is what other records use to refer to a
        /// zone.
        /// </summary>
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// Foreign key to ccosto, matched against ccosto.codigo. It is a string key, unlike the int
        /// empresaID.
        /// </summary>
        private string _ccostoID;
        /// <summary>
        /// Row version bytes, passed through as they are. The class never compares or generates
        /// them.
        /// </summary>
        private byte[] _versionfila;
        /// <summary>
        /// Audit fields for who created and last changed the row, and when. The dates are nullable,
        /// so older rows may lack them.
        /// </summary>
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        private int _empresaID;
        /// <summary>
        /// Child collections. The constructor fills all four so that a new zone never exposes null
        /// lists before loading.
        /// </summary>
        private ICollection<cliente> _clientes;
        private ICollection<documento_aux> _documento_aux;
        private ICollection<documento> _documentos;
        private ICollection<regla> _reglas;
        private ccosto _ccosto;
        private empresa _empresa;

        #endregion

        #region Constructors

        /// <summary>
        /// Every collection is set through its property setter, which skips the loader, so this
        /// works before LazyLoader is assigned.
        /// </summary>
        public zona()
        {
            clientes = new HashSet<cliente>();
            documentos = new HashSet<documento>();
            // The property shares its name with its type documento_aux, so it is written through
            // this.
            this.documento_aux = new HashSet<documento_aux>();
            reglas = new HashSet<regla>();
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public zona(
            Action<object, string> lazyLoader)
            : this()
        {
            // Set after this() has run, so the empty sets created there stay in place until the
            // loader replaces them.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Property change notification + Change tracking

        public string codigo
        {
            get
            {
                return _codigo;
            }

            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
}
        }

        public string nombre
        {
            get
            {
                return _nombre;
            }

            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
}
        }

        public string ccostoID
        {
            get
            {
                return _ccostoID;
            }

            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
}
        }

        public byte[] versionfila
        {
            get
            {
                return _versionfila;
            }

            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
}
        }

        public string creadopor
        {
            get
            {
                return _creadopor;
            }

            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
}
        }

        public DateTime? fcreo
        {
            get
            {
                return _fcreo;
            }

            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
}
        }

        public string modifipor
        {
            get
            {
                return _modifipor;
            }

            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
}
        }

        public DateTime? fupdate
        {
            get
            {
                return _fupdate;
            }

            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
}
        }

        /// <summary>
        /// Int key to empresa, checked against the loaded company's id in the empresa getter.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Si la nueva colección se hace null, la colección ya cargada se anulará.
        /// </summary>
        public virtual ICollection<cliente> clientes
        {
            // Reads always call the loader. What happens when LazyLoader was never set depends on
            // the Load extension.
            get { return LazyLoader.Load(this, ref _clientes, "clientes"); }
            set { _clientes = value; }
        }

        /// <summary>
        /// Si la nueva colección se hace null, la colección ya cargada se anulará.
        /// </summary>
        public virtual ICollection<documento_aux> documento_aux
        {
            get { return LazyLoader.Load(this, ref _documento_aux, "documento_aux"); }
            set { _documento_aux = value; }
        }

        /// <summary>
        /// Si la nueva colección se hace null, la colección ya cargada se anulará.
        /// </summary>
        public virtual ICollection<documento> documentos
        {
            get { return LazyLoader.Load(this, ref _documentos, "documentos"); }
            set { _documentos = value; }
        }

        /// <summary>
        /// Si la nueva colección se hace null, la colección ya cargada se anulará.
        /// </summary>
        public virtual ICollection<regla> reglas
        {
            get { return LazyLoader.Load(this, ref _reglas, "reglas"); }
            set { _reglas = value; }
        }

        /// <summary>
        /// Si esta propiedad es null, la relación es opcional.
        /// La propiedad solo se puede cargar cuando la propiedad de la clave externa de esta
        /// entidad no es null. Cambiar la propiedad de clave externa como null o a otra clave
        /// distinta si no se carga la propiedad de navegación.
        /// </summary>
        public virtual ccosto ccosto
        {
            get
            {
                // String key match: the cached centre is kept while its codigo agrees with
                // ccostoID.
                if (!ShoudLoadNavigationProperty<string, string>(_ccosto?.codigo, ccostoID))
                {
                    return _ccosto;
                }
                // Loads the cost centre into _ccosto when the helper asks for it.
                return LazyLoader.Load(this, ref _ccosto, "ccosto");
            }
            // Does not copy codigo into ccostoID; set both to keep them in step.
            set { _ccosto = value; }
        }

        /// <summary>
        /// Si esta propiedad es null, la relación es opcional.
        /// La propiedad solo se puede cargar cuando la propiedad de la clave externa de esta
        /// entidad no es null. Cambiar la propiedad de clave externa como null o a otra clave
        /// distinta si no se carga la propiedad de navegación.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // Same check as ccosto but with int keys, comparing _empresa?.id to empresaID.
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                // Caches the loaded company through the ref.
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        #endregion

        /// <summary>
        /// Display text as "code - name", for example "N1 - Norte". A null part becomes an empty
        /// string, so a new zone shows " - ".
        /// </summary>
        public override string ToString()
        {
            return codigo + " - " + nombre;
        }
}

#endregion
}
