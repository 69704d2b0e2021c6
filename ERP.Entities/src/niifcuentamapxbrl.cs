/*
 * Maps a cuenta, identified by its string codigo, to a niiftaxonomia entry, identified by an int
 * id, within one empresa. Setters store the value and notify by name. Each of the three references
 * passes its cached object's key and its foreign key to ShoudLoadNavigationProperty before falling
 * back to LazyLoader.Load.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class niifcuentamapxbrl : BindableBase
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
        /// A string key that the cuenta getter compares with a cached cuenta's codigo.
        /// </summary>
        public string cuentaID
        {
            get { return _cuentaID; }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
        private string _cuentaID;

        /// <summary>
        /// An int that defaults to 0; the niiftaxonomia getter compares it with a cached
        /// niiftaxonomia's id.
        /// </summary>
        public int taxonomiaID
        {
            get { return _taxonomiaID; }
            set
            {
                _taxonomiaID = value;
                OnPropertyChanged("taxonomiaID");
            }
        }
        private int _taxonomiaID;

        #endregion

        #region Navigation Properties

        public virtual cuenta cuenta
        {
            get
            {
                // When no cuenta is cached, ?. gives null, so the check gets null and cuentaID.
                if (!ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID))
                    return _cuenta;
                else
                    return LazyLoader.Load(this, ref _cuenta);
            }
            set
            {
                // Replaces only the object; cuentaID stays as it was.
                _cuenta = value;
            }
        }
        private cuenta _cuenta;
        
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
        
        public virtual niiftaxonomia niiftaxonomia
        {
            get
            {
                // The property is named niiftaxonomia but is keyed by taxonomiaID.
                if (!ShoudLoadNavigationProperty(_niiftaxonomia?.id, taxonomiaID))
                    return _niiftaxonomia;
                else
                    return LazyLoader.Load(this, ref _niiftaxonomia);
            }
            set
            {
                _niiftaxonomia = value;
            }
        }
        private niiftaxonomia _niiftaxonomia;

        #endregion

        #region Constructors

        /// <summary>
        /// The class has no collections, so nothing is initialized and LazyLoader stays null.
        /// </summary>
        public niifcuentamapxbrl() {}

        /// <summary>
        /// Chains to this(), then stores the delegate used by all three getters.
        /// </summary>
        public niifcuentamapxbrl(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
