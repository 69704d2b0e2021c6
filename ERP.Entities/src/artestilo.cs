/*
 * Holds one artestilo record with notified scalar properties. It exposes the
 * artdimvariantearticulo rows that point to it as a collection, and links to its empresa through a
 * navigation property that is loaded on demand.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class artestilo : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        private string _nombre;

        private readonly Action<object, string> LazyLoader;
        private ICollection<artdimvariantearticulo> _artdimvariantearticulos;
        private empresa _empresa;

        public artestilo()
        {
            // The collection is seeded through its setter, which only writes the field, so this
            // works before the one-argument constructor has assigned LazyLoader.
            artdimvariantearticulos = new HashSet<artdimvariantearticulo>();
        }

        public artestilo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public long id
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
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public string nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public virtual ICollection<artdimvariantearticulo> artdimvariantearticulos
        {
            // Unlike the empresa getter, this goes through LazyLoader.Load on every read with no
            // ShoudLoadNavigationProperty check, passing the field by ref.
            get => LazyLoader.Load(this, ref _artdimvariantearticulos);
            set => this._artdimvariantearticulos = value;
        }
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => this._empresa = value;
        }
        #endregion
    }
}
