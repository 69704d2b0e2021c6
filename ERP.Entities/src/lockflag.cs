using System;

namespace ERP.Entities
{
    using System;
    
    /// <summary>
    /// Entity holding only an integer id, with no navigation properties, so the lazy loader is
    /// stored but never read here.
    /// </summary>
    public class lockflag :Fennetix.Common.Core.BindableBase
    {
        private int _id;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public lockflag(Action<object, string> lazyLoader) : this()
        {
            // Kept so every entity offers the same pair of constructors.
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

        public lockflag()
        {
        }

    }

}
