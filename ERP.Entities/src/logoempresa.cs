/*
 * Holds a company logo as raw bytes in a bindable entity linked to its company by empresaID. The
 * id, logo and empresaID properties raise OnPropertyChanged after each assignment, and empresa is
 * fetched through LazyLoader.Load.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logoempresa : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        private byte[] _logo;
        private int _empresaID;
        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logoempresa(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        /// <summary>
        /// Keeps the array reference as passed. Changing bytes inside that array raises no
        /// notification; only assigning a new array does.
        /// </summary>
        public byte[] logo { get => _logo;
            set {
                _logo = value;
                OnPropertyChanged(nameof(logo));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        /// <summary>
        /// The setter writes the field directly and bypasses change notification.
        /// </summary>
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        public logoempresa()
        {
        }

    }

}
