/*
 * Holds one artgrupodimarticulo header record with notified scalar properties. It exposes two
 * child collections, artgrupodimarticuloarticulos and artgrupodimarticuloconfigs, whose rows carry
 * this record's id as grupodimarticuloID. Its empresa navigation is loaded on demand after a
 * ShoudLoadNavigationProperty check.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class artgrupodimarticulo : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        private string _nombre;
        private string _descripcion;

        private readonly Action<object, string> LazyLoader;
        private ICollection<artgrupodimarticuloarticulo> _artgrupodimarticuloarticulos;
        private ICollection<artgrupodimarticuloconfig> _artgrupodimarticuloconfigs;
        private empresa _empresa;

        public artgrupodimarticulo()
        {
            // Seeding through the setters writes only the fields; since this runs before the
            // one-argument constructor body, LazyLoader is still unset at this point.
            artgrupodimarticuloarticulos = new HashSet<artgrupodimarticuloarticulo>();
            artgrupodimarticuloconfigs = new HashSet<artgrupodimarticuloconfig>();
        }

        public artgrupodimarticulo(Action<object, string> lazyLoader) : this()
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

        public virtual ICollection<artgrupodimarticuloarticulo> artgrupodimarticuloarticulos
        {
            // Reads of both collections always delegate to LazyLoader.Load with the field by ref,
            // with no key comparison first.
            get => LazyLoader.Load(this, ref _artgrupodimarticuloarticulos);
            set => this._artgrupodimarticuloarticulos = value;
        }
        public virtual ICollection<artgrupodimarticuloconfig> artgrupodimarticuloconfigs
        {
            get => LazyLoader.Load(this, ref _artgrupodimarticuloconfigs);
            set => this._artgrupodimarticuloconfigs = value;
        }
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            // Assigning the empresa stores only the object and does not update empresaID.
            set => this._empresa = value;
        }
        #endregion
    }
}
