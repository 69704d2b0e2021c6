/*
 * Holds an id, a decimal factordistrib and three nullable itart keys, each raising
 * OnPropertyChanged when set. The itfactura, itped and itprefactura references are read through a
 * loader delegate. That delegate loads a reference only when ShoudLoadNavigationProperty, given
 * the cached itart's id and the key, returns true.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itpedrelafactuprog : BindableBase
    {
        private int _id;

        /// <summary>
        /// All three keys are nullable and read null until set; the class accepts any combination
        /// of them being null.
        /// </summary>
        private Nullable<int> _itpedID;

        private Nullable<int> _itprefacturaID;

        private Nullable<int> _itfacturaID;

        /// <summary>
        /// Stored as given; this class applies it to nothing and checks no range.
        /// </summary>
        private decimal _factordistrib;

        private itart _itfactura;

        private itart _itped;

        private itart _itprefactura;
        /// <summary>
        /// Chains to the empty constructor, then stores the loader used by the three reference
        /// getters.
        /// </summary>
        public itpedrelafactuprog(Action<object, string> lazyLoader)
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

        public Nullable<int> itpedID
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

        public Nullable<int> itprefacturaID
        {
            get
            {
                return _itprefacturaID;
            }
            set
            {
                _itprefacturaID = value;
                OnPropertyChanged("itprefacturaID");
            }
        }

        public Nullable<int> itfacturaID
        {
            get
            {
                return _itfacturaID;
            }
            set
            {
                _itfacturaID = value;
                OnPropertyChanged("itfacturaID");
            }
        }

        public decimal factordistrib
        {
            get
            {
                return _factordistrib;
            }
            set
            {
                _factordistrib = value;
                OnPropertyChanged("factordistrib");
            }
        }

        public virtual itart itfactura
        {
            // With nothing cached and itfacturaID = 40, the check receives (null, 40); a true
            // result passes _itfactura by reference to LazyLoader.Load under the name "itfactura".
            get
            {
                if (ShoudLoadNavigationProperty(_itfactura?.id, itfacturaID))
                    return LazyLoader.Load(this, ref _itfactura, "itfactura");
                return _itfactura;
            }
            // Assigning the reference does not update itfacturaID and raises no notification.
            set => _itfactura = value;
        }

        public virtual itart itped
        {
            get
            {
                // The check compares the cached itped's id with the nullable itpedID, so an unset
                // key arrives as null.
                if (ShoudLoadNavigationProperty(_itped?.id, itpedID))
                    return LazyLoader.Load(this, ref _itped, "itped");
                return _itped;
            }
            set => _itped = value;
        }

        public virtual itart itprefactura
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itprefactura?.id, itprefacturaID))
                    return LazyLoader.Load(this, ref _itprefactura, "itprefactura");
                return _itprefactura;
            }
            set => _itprefactura = value;
        }

        /// <summary>
        /// Sets nothing, so every key starts null, factordistrib starts at 0 and every reference
        /// starts null.
        /// </summary>
        public itpedrelafactuprog()
        {
        }
    }
}
