/*
 * Holds one permisoapp row in which each scalar setter stores its value and then raises a change
 * notification. Its only navigation is empresa, which is reloaded through LazyLoader.Load when
 * ShoudLoadNavigationProperty, given the cached empresa's id and empresaID, calls for it.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class permisoapp : BindableBase
    {
        private int _id;
        /// <summary>
        /// menuitemID, roleID and usuarioID are all strings, and none has a navigation property
        /// here, so they are only stored and reported.
        /// </summary>
        private string _menuitemID;
        private string _roleID;
        private string _usuarioID;
        /// <summary>
        /// A plain flag; the class attaches no behavior to it beyond the change notification.
        /// </summary>
        private bool _denegado;
        private int _empresaID;
        private string _creadopor;
        private System.DateTime? _fcreo;
        private string _modifipor;
        private System.DateTime? _fupdate;

        /// <summary>
        /// Cached empresa; it stays null until it is assigned or filled by the loader.
        /// </summary>
        private empresa _empresa;

        /// <summary>
        /// Chains to the empty constructor and keeps the loader for the empresa getter.
        /// </summary>
        public permisoapp(System.Action<object, string> lazyLoader)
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

        public string menuitemID
        {
            get => _menuitemID;
            set
            {
                _menuitemID = value;
                this.OnPropertyChanged("menuitemID");
            }
        }

        public string roleID
        {
            get => _roleID;
            set
            {
                _roleID = value;
                this.OnPropertyChanged("roleID");
            }
        }

        public string usuarioID
        {
            get => _usuarioID;
            set
            {
                _usuarioID = value;
                this.OnPropertyChanged("usuarioID");
            }
        }

        public bool denegado
        {
            get => _denegado;
            set
            {
                _denegado = value;
                this.OnPropertyChanged("denegado");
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
                // The key check runs on every read, so a changed empresaID reaches the check on
                // the next access even after empresa has been cached.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        /// <summary>
        /// Leaves LazyLoader null; reading empresa on such an instance still runs the check first.
        /// </summary>
        public permisoapp()
        {
        }
    }
}
