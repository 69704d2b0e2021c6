/*
 * Holds one artgrupodimalmacenamiento header record with notified scalar properties. It exposes
 * two child collections, artgrupodimalmacenamientoarticulos and artgrupodimalmacenamientoconfigs,
 * whose rows carry this record's id as grupodimalmacenamientoID. It also has an empresa navigation
 * that is fetched on demand.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class artgrupodimalmacenamiento : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        private string _nombre;
        private string _descripcion;

        private readonly Action<object, string> LazyLoader;
        private ICollection<artgrupodimalmacenamientoarticulo> _artgrupodimalmacenamientoarticulos;
        private ICollection<artgrupodimalmacenamientoconfig> _artgrupodimalmacenamientoconfigs;
        private empresa _empresa;

        public artgrupodimalmacenamiento()
        {
            // Both collections start as empty HashSets set through their setters, which write only
            // the fields, so they exist even when no LazyLoader is supplied.
            artgrupodimalmacenamientoarticulos = new HashSet<artgrupodimalmacenamientoarticulo>();
            artgrupodimalmacenamientoconfigs = new HashSet<artgrupodimalmacenamientoconfig>();
        }

        public artgrupodimalmacenamiento(Action<object, string> lazyLoader) : this()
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
        public string descripcion
        {
            get
            {
                return _descripcion;
            }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }

        public virtual ICollection<artgrupodimalmacenamientoarticulo> artgrupodimalmacenamientoarticulos
        {
            // Each read goes straight to LazyLoader.Load with the field by ref; the collection
            // getters skip ShoudLoadNavigationProperty.
            get => LazyLoader.Load(this, ref _artgrupodimalmacenamientoarticulos);
            set => this._artgrupodimalmacenamientoarticulos = value;
        }
        public virtual ICollection<artgrupodimalmacenamientoconfig> artgrupodimalmacenamientoconfigs
        {
            get => LazyLoader.Load(this, ref _artgrupodimalmacenamientoconfigs);
            set => this._artgrupodimalmacenamientoconfigs = value;
        }
        public virtual empresa empresa
        {
            // The company key is an int empresaID, compared with the cached empresa's id before
            // loading.
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => this._empresa = value;
        }
        #endregion
    }
}
