/*
 * Links two itart rows by their int ids, itordcompraID and itpedID, raising OnPropertyChanged when
 * either key is set. Either itart is read through a loader delegate only when
 * ShoudLoadNavigationProperty, given the cached entity's id and the key, returns true.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itordcomprarelaitpedido : BindableBase
    {
        private int _id;

        private int _itordcompraID;

        private int _itpedID;

        /// <summary>
        /// Both references are itart; they differ only in the key checked and the name passed to
        /// LazyLoader.Load.
        /// </summary>
        private itart _itordcompra;

        private itart _itped;

        /// <summary>
        /// Chains to the empty constructor, which sets nothing, then keeps the loader for both
        /// getters.
        /// </summary>
        public itordcomprarelaitpedido(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public int itordcompraID
        {
            get
            {
                return _itordcompraID;
            }
            set
            {
                _itordcompraID = value;
                OnPropertyChanged("itordcompraID");
            }
        }

        public int itpedID
        {
            get
            {
                return _itpedID;
            }
            set
            {
                _itpedID = value;
                OnPropertyChanged("itpedID");
            }
        }

        public virtual itart itordcompra
        {
            get
            {
                // Both keys are non-nullable, so the check receives (null, 0) for an empty new
                // row.
                if (ShoudLoadNavigationProperty(_itordcompra?.id, itordcompraID))
                    return LazyLoader.Load(this, ref _itordcompra, "itordcompra");
                return _itordcompra;
            }
            // Assigning a reference does not update its key or raise a notification.
            set => _itordcompra = value;
        }

        public virtual itart itped
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itped?.id, itpedID))
                    return LazyLoader.Load(this, ref _itped, "itped");
                return _itped;
            }
            set => _itped = value;
        }

        public itordcomprarelaitpedido()
        {
        }
    }
}
