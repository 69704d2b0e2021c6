/*
 * Ties one itart row, keyed by the required itpedID, to up to five other itart rows whose nullable
 * keys read null until set. Each key setter stores the value and raises OnPropertyChanged. Each of
 * the six references is read through the loader delegate from the one-argument constructor. It
 * loads only when ShoudLoadNavigationProperty, given the cached itart's id and the key, returns
 * true.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itpedreladoccedi : BindableBase
    {
        /// <summary>
        /// There is no id field in this class; itpedID is the only non-nullable key, and the other
        /// five are nullable.
        /// </summary>
        private int _itpedID;

        /// <summary>
        /// Nullable keys read null until assigned, so an unlinked slot passes null as the key to
        /// its load check.
        /// </summary>
        private Nullable<int> _itordcompraID;

        private Nullable<int> _itcompraID;

        private Nullable<int> _itremicompraID;

        private Nullable<int> _itremidespID;

        private Nullable<int> _itdevolremidespID;

        /// <summary>
        /// Six cached itart references, one per key; each is written by its own setter or through
        /// the reference passed to LazyLoader.Load.
        /// </summary>
        private itart _itcompra;

        private itart _itdevolremidesp;

        private itart _itordcompra;

        private itart _itped;

        private itart _itremicompra;

        private itart _itremidesp;
        /// <summary>
        /// Chains to the empty constructor, then stores the loader used by all six getters.
        /// </summary>
        public itpedreladoccedi(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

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

        public Nullable<int> itordcompraID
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

        public Nullable<int> itcompraID
        {
            get
            {
                return _itcompraID;
            }
            set
            {
                _itcompraID = value;
                OnPropertyChanged("itcompraID");
            }
        }

        public Nullable<int> itremicompraID
        {
            get
            {
                return _itremicompraID;
            }
            set
            {
                _itremicompraID = value;
                OnPropertyChanged("itremicompraID");
            }
        }

        public Nullable<int> itremidespID
        {
            get
            {
                return _itremidespID;
            }
            set
            {
                _itremidespID = value;
                OnPropertyChanged("itremidespID");
            }
        }

        public Nullable<int> itdevolremidespID
        {
            get
            {
                return _itdevolremidespID;
            }
            set
            {
                _itdevolremidespID = value;
                OnPropertyChanged("itdevolremidespID");
            }
        }

        public virtual itart itcompra
        {
            // With nothing cached and itcompraID null, the check receives (null, null); with
            // itcompraID = 12 it receives (null, 12). A true result passes _itcompra by reference
            // to LazyLoader.Load under the name "itcompra".
            get
            {
                if (ShoudLoadNavigationProperty(_itcompra?.id, itcompraID))
                    return LazyLoader.Load(this, ref _itcompra, "itcompra");
                return _itcompra;
            }
            // Setting itcompra leaves itcompraID untouched and raises no notification.
            set => _itcompra = value;
        }

        public virtual itart itdevolremidesp
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itdevolremidesp?.id, itdevolremidespID))
                    return LazyLoader.Load(this, ref _itdevolremidesp, "itdevolremidesp");
                return _itdevolremidesp;
            }
            set => _itdevolremidesp = value;
        }

        public virtual itart itordcompra
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itordcompra?.id, itordcompraID))
                    return LazyLoader.Load(this, ref _itordcompra, "itordcompra");
                return _itordcompra;
            }
            set => _itordcompra = value;
        }

        public virtual itart itped
        {
            // This is the only reference here with a non-nullable key, so its check always gets a
            // number, which is 0 until itpedID is set.
            get
            {
                if (ShoudLoadNavigationProperty(_itped?.id, itpedID))
                    return LazyLoader.Load(this, ref _itped, "itped");
                return _itped;
            }
            set => _itped = value;
        }

        public virtual itart itremicompra
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itremicompra?.id, itremicompraID))
                    return LazyLoader.Load(this, ref _itremicompra, "itremicompra");
                return _itremicompra;
            }
            set => _itremicompra = value;
        }

        public virtual itart itremidesp
        {
            get
            {
                if (ShoudLoadNavigationProperty(_itremidesp?.id, itremidespID))
                    return LazyLoader.Load(this, ref _itremidesp, "itremidesp");
                return _itremidesp;
            }
            set => _itremidesp = value;
        }

        /// <summary>
        /// Sets nothing, so every key starts at 0 or null and every reference starts null.
        /// </summary>
        public itpedreladoccedi()
        {
        }
    }
}
