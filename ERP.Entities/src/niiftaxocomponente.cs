/*
 * Describes a taxonomy component of an empresa, with a code codigox and a name, and holds a
 * collection of niiftaxonomia entries. Setters store the value and notify by name. The collection
 * goes through LazyLoader.Load on every read. The empresa reference is reloaded only when
 * ShoudLoadNavigationProperty says the cached object does not fit empresaID.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class niiftaxocomponente : BindableBase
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
        /// A free string; nothing here checks it for uniqueness or format.
        /// </summary>
        public string codigox
        {
            get { return _codigox; }
            set
            {
                _codigox = value;
                OnPropertyChanged("codigox");
            }
        }
        private string _codigox;

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private string _nombre;

        #endregion

        #region Navigation Properties

        public virtual ICollection<niiftaxonomia> niiftaxonomias
        {
            // Calls Load on every read with the field by ref, with no key check.
            get { return LazyLoader.Load(this, ref _niiftaxonomias); }
            set { _niiftaxonomias = value; }
        }
        private ICollection<niiftaxonomia> _niiftaxonomias;
        
        public virtual empresa empresa
        {
            get
            {
                // The check gets the cached empresa's id, or null when none is cached, together
                // with empresaID.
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

        #endregion

        #region Constructors

        public niiftaxocomponente()
        {
            // Starts the collection as an empty HashSet so the field is non-null before any loader
            // exists.
            this.niiftaxonomias = new HashSet<niiftaxonomia>();
        }

        /// <summary>
        /// Runs this() first, so the HashSet is in place before LazyLoader is assigned.
        /// </summary>
        public niiftaxocomponente(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    }
}
