/*
 * Records one calculation line tying a taxonomy component to an xbrlc element and its parent, with
 * an int depth, profun, and an int weight, peso. Both element references are of type niifxbrlc and
 * differ only in the key each passes: xbrlcID or xbrlcpadreID. The element codes are also kept as
 * the strings xbrlc and xbrlcpadre, separate from the ids. Setters store the value and notify by
 * name, and references load through LazyLoader.Load when ShoudLoadNavigationProperty asks for it.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class niiftaxocalc : BindableBase
    {
        #region Primitive Properties

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        /// <summary>
        /// A plain int key with no navigation property for it in this class.
        /// </summary>
        public int taxocomponenteID
        {
            get { return _taxocomponenteID; }
            set
            {
                _taxocomponenteID = value;
                OnPropertyChanged("taxocomponenteID");
            }
        }
        private int _taxocomponenteID;

        /// <summary>
        /// Both element ids are nullable, so either can be unset; the matching getter then passes a
        /// null key to the check.
        /// </summary>
        public Nullable<int> xbrlcID
        {
            get { return _xbrlcID; }
            set
            {
                _xbrlcID = value;
                OnPropertyChanged("xbrlcID");
            }
        }
        private Nullable<int> _xbrlcID;

        public Nullable<int> xbrlcpadreID
        {
            get { return _xbrlcpadreID; }
            set
            {
                _xbrlcpadreID = value;
                OnPropertyChanged("xbrlcpadreID");
            }
        }
        private Nullable<int> _xbrlcpadreID;

        /// <summary>
        /// profun and peso are plain ints with no range check here; a value never assigned stays 0.
        /// </summary>
        public int profun
        {
            get { return _profun; }
            set
            {
                _profun = value;
                OnPropertyChanged("profun");
            }
        }
        private int _profun;

        /// <summary>
        /// These code strings are not kept in sync with xbrlcID and xbrlcpadreID; setting one
        /// leaves the other unchanged.
        /// </summary>
        public string xbrlc
        {
            get { return _xbrlc; }
            set
            {
                _xbrlc = value;
                OnPropertyChanged("xbrlc");
            }
        }
        private string _xbrlc;

        public string xbrlcpadre
        {
            get { return _xbrlcpadre; }
            set
            {
                _xbrlcpadre = value;
                OnPropertyChanged("xbrlcpadre");
            }
        }
        private string _xbrlcpadre;

        public int peso
        {
            get { return _peso; }
            set
            {
                _peso = value;
                OnPropertyChanged("peso");
            }
        }
        private int _peso;

        #endregion

        #region Navigation Properties

        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                else
                    return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        private empresa _empresa;
        
        public virtual niifxbrlc niifxbrlc_xbrlcID
        {
            get
            {
                // Uses xbrlcID. With nothing cached and xbrlcID null, the check gets null for both
                // arguments.
                if (!ShoudLoadNavigationProperty(_niifxbrlc_xbrlcID?.id, xbrlcID))
                    return _niifxbrlc_xbrlcID;
                else
                    return LazyLoader.Load(this, ref _niifxbrlc_xbrlcID);
            }
            set
            {
                _niifxbrlc_xbrlcID = value;
            }
        }
        private niifxbrlc _niifxbrlc_xbrlcID;
        
        public virtual niifxbrlc niifxbrlc_xbrlcpadreID
        {
            get
            {
                // Uses xbrlcpadreID rather than xbrlcID; since both properties share a type,
                // swapping the keys would put the parent element into the wrong property without
                // any compile error.
                if (!ShoudLoadNavigationProperty(_niifxbrlc_xbrlcpadreID?.id, xbrlcpadreID))
                    return _niifxbrlc_xbrlcpadreID;
                else
                    return LazyLoader.Load(this, ref _niifxbrlc_xbrlcpadreID);
            }
            set
            {
                // Stores only the object; xbrlcpadreID and the xbrlcpadre string are not updated.
                _niifxbrlc_xbrlcpadreID = value;
            }
        }
        private niifxbrlc _niifxbrlc_xbrlcpadreID;

        #endregion

        #region Constructors

        /// <summary>
        /// No collections, so fields keep their defaults and LazyLoader is null.
        /// </summary>
        public niiftaxocalc() { }

        /// <summary>
        /// Chains to this(), then stores the delegate used by the three navigation getters.
        /// </summary>
        public niiftaxocalc(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
