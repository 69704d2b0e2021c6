/*
 * Represents an infousuario record with usuario, correo and grupousu strings, an empresaID and a
 * lazily resolved empresa. Each scalar setter raises OnPropertyChanged on every assignment. The
 * empresa getter loads through PocoLoadingExtensions.Load only after ShoudLoadNavigationProperty
 * agrees.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class infousuario : BindableBase
    {
        /// <summary>
        /// The class declares no numeric id property. Its scalar fields are these three strings and
        /// empresaID.
        /// </summary>
        private string _usuario;
        private string _correo;
        private string _grupousu;
        private int _empresaID;
        private empresa _empresa;

        /// <summary>
        /// Runs the empty this() and then stores the loader.
        /// </summary>
        public infousuario(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public string usuario
        {
            get { return _usuario; }
            set
            {
                _usuario = value;
                OnPropertyChanged("usuario");
            }
        }

        public string correo
        {
            get { return _correo; }
            set
            {
                _correo = value;
                OnPropertyChanged("correo");
            }
        }

        public string grupousu
        {
            get { return _grupousu; }
            set
            {
                _grupousu = value;
                OnPropertyChanged("grupousu");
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

    
        public virtual empresa empresa
        {
            get
            {
                // Compares the cached empresa's id, or null, with the non-nullable empresaID,
                // which is 0 when unset.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        /// <summary>
        /// LazyLoader stays null on this path.
        /// </summary>
        public infousuario()
        {
        }
    }
}
