/*
 * Represents an informebinx record holding a binary contenido payload with name, author and two
 * flags, plus a lazily resolved empresa. Each scalar setter stores the value and raises
 * OnPropertyChanged with the property name. The empresa getter consults
 * ShoudLoadNavigationProperty and only then calls PocoLoadingExtensions.Load with the backing
 * field by ref.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class informebinx : BindableBase
    {
        private int _id;
        private string _nombre;
        private string _autor;
        /// <summary>
        /// compartido and incluyedatos are plain bool, so they read false until assigned.
        /// </summary>
        private bool _compartido;
        /// <summary>
        /// The setter keeps the array reference it is given. Editing bytes inside the array raises
        /// no change event.
        /// </summary>
        private byte[] _contenido;
        private bool _incluyedatos;
        private int _empresaID;
        private empresa _empresa;

        /// <summary>
        /// this() is empty here, so this constructor only stores the loader.
        /// </summary>
        public informebinx(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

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

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public string autor
        {
            get { return _autor; }
            set
            {
                _autor = value;
                OnPropertyChanged("autor");
            }
        }

        public bool compartido
        {
            get { return _compartido; }
            set
            {
                _compartido = value;
                OnPropertyChanged("compartido");
            }
        }

        public byte[] contenido
        {
            get { return _contenido; }
            set
            {
                _contenido = value;
                OnPropertyChanged("contenido");
            }
        }

        public bool incluyedatos
        {
            get { return _incluyedatos; }
            set
            {
                _incluyedatos = value;
                OnPropertyChanged("incluyedatos");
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
                // empresaID is a non-nullable int, so the key is 0 when unset, not null.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa");
            }
            set { _empresa = value; }
        }

        /// <summary>
        /// Leaves LazyLoader null, and that null is what the empresa getter forwards to Load.
        /// </summary>
        public informebinx()
        {
        }
    }
}
