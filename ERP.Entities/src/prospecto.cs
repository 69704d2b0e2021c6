using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    /// <summary>
    /// Prospect record bound to a table row. Unlike promocion, it keeps no cached display text and
    /// does not override OnPropertyChanged, so setters only raise the notification.
    /// </summary>
    public class prospecto : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        private string _saludo;
        private string _nombre1;
        private string _nombre2;
        private string _apellido1;
        private string _apellido2;
        private string _nombrecompleto;
        private string _telefono;
        private string _movil;
        private string _email;
        private string _direccion;
        private string _direccion2;
        private string _int_torr_bloq;
        private string _casa_apart;
        private string _edificio_conjunto;
        private string _comollegar;
        private string _comollegar2;
        private string _ciudadID;
        /// <summary>
        /// origencontactoID, estadocontactoID and campanaID are nullable, so a prospect can be
        /// stored without an origin, a status or a campaign.
        /// </summary>
        private Nullable<int> _origencontactoID;
        private Nullable<int> _estadocontactoID;
        private string _referidopor;
        private Nullable<int> _campanaID;
        private bool _nodeseado;
        private string _observac;
        private string _empresac;

        /// <summary>
        /// Chains to the empty parameterless constructor, then stores the loader that every
        /// navigation getter uses.
        /// </summary>
        public prospecto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Assigned only by the loader constructor. It is private, so nothing outside this class
        /// can set it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Propiedades para la mapeo de campos

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: id   tipo: int</summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: saludo   tipo: nvarchar</summary>
        public string saludo
        {
            get { return _saludo; }
            set
            {
                _saludo = value;
                OnPropertyChanged("saludo");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: nombre1   tipo: nvarchar</summary>
        public string nombre1
        {
            get { return _nombre1; }
            set
            {
                _nombre1 = value;
                OnPropertyChanged("nombre1");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: nombre2   tipo: nvarchar</summary>
        public string nombre2
        {
            get { return _nombre2; }
            set
            {
                _nombre2 = value;
                OnPropertyChanged("nombre2");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: apellido1   tipo: nvarchar</summary>
        public string apellido1
        {
            get { return _apellido1; }
            set
            {
                _apellido1 = value;
                OnPropertyChanged("apellido1");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: apellido2   tipo: nvarchar</summary>
        public string apellido2
        {
            get { return _apellido2; }
            set
            {
                _apellido2 = value;
                OnPropertyChanged("apellido2");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: nombrecompleto   tipo: nvarchar</summary>
        public string nombrecompleto
        {
            get { return _nombrecompleto; }
            set
            {
                _nombrecompleto = value;
                OnPropertyChanged("nombrecompleto");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: telefono   tipo: nvarchar</summary>
        public string telefono
        {
            get { return _telefono; }
            set
            {
                _telefono = value;
                OnPropertyChanged("telefono");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: movil   tipo: nvarchar</summary>
        public string movil
        {
            get { return _movil; }
            set
            {
                _movil = value;
                OnPropertyChanged("movil");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: email   tipo: nvarchar</summary>
        public string email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("email");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: direccion   tipo: nvarchar</summary>
        public string direccion
        {
            get { return _direccion; }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: direccion2   tipo: nvarchar</summary>
        public string direccion2
        {
            get { return _direccion2; }
            set
            {
                _direccion2 = value;
                OnPropertyChanged("direccion2");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: int_torr_bloq   tipo: nvarchar</summary>
        public string int_torr_bloq
        {
            get { return _int_torr_bloq; }
            set
            {
                _int_torr_bloq = value;
                OnPropertyChanged("int_torr_bloq");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: casa_apart   tipo: nvarchar</summary>
        public string casa_apart
        {
            get { return _casa_apart; }
            set
            {
                _casa_apart = value;
                OnPropertyChanged("casa_apart");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: edificio_conjunto   tipo: nvarchar</summary>
        public string edificio_conjunto
        {
            get { return _edificio_conjunto; }
            set
            {
                _edificio_conjunto = value;
                OnPropertyChanged("edificio_conjunto");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: comollegar   tipo: nvarchar</summary>
        public string comollegar
        {
            get { return _comollegar; }
            set
            {
                _comollegar = value;
                OnPropertyChanged("comollegar");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: comollegar2   tipo: nvarchar</summary>
        public string comollegar2
        {
            get { return _comollegar2; }
            set
            {
                _comollegar2 = value;
                OnPropertyChanged("comollegar2");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: ciudadID   tipo: nvarchar</summary>
        public string ciudadID
        {
            get { return _ciudadID; }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: origencontactoID   tipo: int</summary>
        public Nullable<int> origencontactoID
        {
            get { return _origencontactoID; }
            set
            {
                _origencontactoID = value;
                OnPropertyChanged("origencontactoID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: estadocontactoID   tipo: int</summary>
        public Nullable<int> estadocontactoID
        {
            get { return _estadocontactoID; }
            set
            {
                _estadocontactoID = value;
                OnPropertyChanged("estadocontactoID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: referidopor   tipo: nvarchar</summary>
        public string referidopor
        {
            get { return _referidopor; }
            set
            {
                _referidopor = value;
                OnPropertyChanged("referidopor");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: campanaID   tipo: int</summary>
        public Nullable<int> campanaID
        {
            get { return _campanaID; }
            set
            {
                _campanaID = value;
                OnPropertyChanged("campanaID");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: nodeseado   tipo: bit</summary>
        public bool nodeseado
        {
            get { return _nodeseado; }
            set
            {
                _nodeseado = value;
                OnPropertyChanged("nodeseado");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: observac   tipo: nvarchar</summary>
        public string observac
        {
            get { return _observac; }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }

        /// <summary>Propiedad mapeada a la tabla: prospecto   columna: empresac   tipo: nvarchar</summary>
        public string empresac
        {
            get { return _empresac; }
            set
            {
                _empresac = value;
                OnPropertyChanged("empresac");
            }
        }

        #endregion

        #region Propiedades de Navegacion / Poco relations (Properties)

        /// <summary>
        /// Each navigation getter compares the cached entity's key with the matching key on this
        /// record, then either loads through LazyLoader or returns the cached field.
        /// </summary>
        private campana _campana;
        /// <summary>
        /// Propiedad de navegacion para la relacion: campana"-"prospectos
        /// </summary>
        public virtual campana campana
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // campanaID is nullable. When no campaign is set and none is cached, both
                // arguments are null, and ShoudLoadNavigationProperty alone decides whether a load
                // happens.
                if (this.ShoudLoadNavigationProperty(_campana?.id, this.campanaID))
                {
                    return LazyLoader.Load(this, ref _campana);
                }
                else
                {
                    return _campana;
                }
            }
            // Navigation setters only assign the backing field and raise no change notification. A
            // direct set therefore does not notify bindings on that property.
            set { _campana = value; }
        }

        private ciudad _ciudad;
        /// <summary>
        /// Propiedad de navegacion para la relacion: ciudad"-"prospectos
        /// </summary>
        public virtual ciudad ciudad
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // The city key is a string: the cached ciudad's codigo is compared with ciudadID,
                // while the other navigations compare int ids.
                if (this.ShoudLoadNavigationProperty(_ciudad?.codigo,this.ciudadID))
                {
                    // Lazy load de la propiedad
                    return LazyLoader.Load(this, ref _ciudad);
                }
                else
                {
                    return _ciudad;
                }
            }
            set { _ciudad = value; }
        }

        private crmentidad _crmentidad;
        /// <summary>
        /// Propiedad de navegacion para la relacion: FK_prospecto_crmentidad
        /// </summary>
        public virtual crmentidad crmentidad
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // The key compared here is this record's own id, not a separate foreign-key
                // column, so this navigation follows id.
                if (this.ShoudLoadNavigationProperty(_crmentidad?.id,this.id))
                {
                    return LazyLoader.Load(this, ref _crmentidad);
                }
                else
                {
                    return _crmentidad;
                }
            }
            set { _crmentidad = value; }
        }

        private estadocontacto _estadocontacto;
        /// <summary>
        /// Propiedad de navegacion para la relacion: estadocontactoprospecto
        /// </summary>
        public virtual estadocontacto estadocontacto
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // estadocontactoID is nullable as well, so the same null-on-both-sides case
                // applies here and to origencontacto.
                if (this.ShoudLoadNavigationProperty(_estadocontacto?.id,this.estadocontactoID))
                {
                    return LazyLoader.Load(this, ref _estadocontacto);
                }
                else
                {
                    return _estadocontacto;
                }
            }
            set { _estadocontacto = value; }
        }

        private origencontacto _origencontacto;
        /// <summary>
        /// Propiedad de navegacion para la relacion: prospectoorigencontacto
        /// </summary>
        public virtual origencontacto origencontacto
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (this.ShoudLoadNavigationProperty(_origencontacto?.id, this.origencontactoID))
                {
                    return LazyLoader.Load(this, ref _origencontacto);
                }
                else
                {
                    return _origencontacto;
                }
            }
            set { _origencontacto = value; }
        }

        /// <summary>
        /// Does nothing, so LazyLoader stays unset when a prospecto is built with this constructor.
        /// The loader constructor chains here before storing its loader.
        /// </summary>
        public prospecto()
        {

        }
        #endregion



        #region Custom properties



        /// <summary>
        /// Returns the stored nombrecompleto column, not a join of the name parts. Changing
        /// nombre1, nombre2, apellido1 or apellido2 does not change this text. Null becomes an
        /// empty string, so the result is never null.
        /// </summary>
        public override string ToString()
        {
            return nombrecompleto ?? string.Empty;
        }
        #endregion

    }
}
