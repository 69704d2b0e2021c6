/*
 * Holds one permiso row as a change-notifying object whose setters store the value and then raise
 * OnPropertyChanged with the property name. It links to two other entities, empresa and usuario.
 * Each getter passes the cached entity's id and the matching integer foreign key to
 * ShoudLoadNavigationProperty and, when that check asks for it, refills the field with
 * LazyLoader.Load. A loader exists only on instances built with the delegate-taking constructor;
 * the parameterless constructor has an empty body, and the class declares no collections.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class permiso : BindableBase
    {
        private int _id;
        /// <summary>
        /// empresaID and usuarioID are the keys the two navigation getters check against the cached
        /// entities' id values on every read.
        /// </summary>
        private int _empresaID;
        /// <summary>
        /// Typed as a string, unlike the integer keys, and no navigation property in this class
        /// reads it.
        /// </summary>
        private string _operacionID;
        private int _usuarioID;
        private string _datos;
        /// <summary>
        /// crear, editar and eliminar are independent flags; nothing here ties them together, so
        /// any combination can be stored.
        /// </summary>
        private bool _crear;
        private bool _editar;
        private bool _eliminar;
        private string _creadopor;
        private System.DateTime? _fcreo;
        private string _modifipor;
        private System.DateTime? _fupdate;

        private empresa _empresa;
        private usuario _usuario;

        /// <summary>
        /// Chains to this(), whose body is empty here, and then stores the loader used by the
        /// empresa and usuario getters.
        /// </summary>
        public permiso(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get => _id;
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }

        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }

        public string operacionID
        {
            get => _operacionID;
            set
            {
                _operacionID = value;
                this.OnPropertyChanged("operacionID");
            }
        }

        public int usuarioID
        {
            get => _usuarioID;
            set
            {
                _usuarioID = value;
                this.OnPropertyChanged("usuarioID");
            }
        }

        public string datos
        {
            get => _datos;
            set
            {
                _datos = value;
                this.OnPropertyChanged("datos");
            }
        }

        public bool crear
        {
            get => _crear;
            set
            {
                _crear = value;
                this.OnPropertyChanged("crear");
            }
        }

        public bool editar
        {
            get => _editar;
            set
            {
                _editar = value;
                this.OnPropertyChanged("editar");
            }
        }

        public bool eliminar
        {
            get => _eliminar;
            set
            {
                _eliminar = value;
                this.OnPropertyChanged("eliminar");
            }
        }

        public string creadopor
        {
            get => _creadopor;
            set
            {
                _creadopor = value;
                this.OnPropertyChanged("creadopor");
            }
        }

        public System.DateTime? fcreo
        {
            get => _fcreo;
            set
            {
                _fcreo = value;
                this.OnPropertyChanged("fcreo");
            }
        }

        public string modifipor
        {
            get => _modifipor;
            set
            {
                _modifipor = value;
                this.OnPropertyChanged("modifipor");
            }
        }

        public System.DateTime? fupdate
        {
            get => _fupdate;
            set
            {
                _fupdate = value;
                this.OnPropertyChanged("fupdate");
            }
        }

        public virtual empresa empresa
        {
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        public virtual usuario usuario
        {
            get
            {
                // Follows the same pattern as empresa: a null _usuario sends null with usuarioID
                // to the check, and a true result refills _usuario by reference through
                // LazyLoader.Load.
                if (this.ShoudLoadNavigationProperty(_usuario?.id, this.usuarioID))
                {
                    return LazyLoader.Load(this, ref _usuario);
                }
                return _usuario;
            }
            // Setting usuario neither changes usuarioID nor raises a notification.
            set => _usuario = value;
        }

        /// <summary>
        /// Leaves LazyLoader unset; the class has no collection members to seed.
        /// </summary>
        public permiso()
        {
        }
    }
}
