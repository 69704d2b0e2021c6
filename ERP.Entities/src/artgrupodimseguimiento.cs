/*
 * Holds one artgrupodimseguimiento header record with notified scalar properties. It exposes two
 * child collections, artgrupodimseguimientoarticulos and artgrupodimseguimientoconfigs. Its
 * empresa navigation is loaded through LazyLoader.Load after a ShoudLoadNavigationProperty check
 * on the cached empresa's id and empresaID.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class artgrupodimseguimiento : BindableBase
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        private string _nombre;
        private string _descripcion;

        private readonly Action<object, string> LazyLoader;
        private ICollection<artgrupodimseguimientoarticulo> _artgrupodimseguimientoarticulos;
        private ICollection<artgrupodimseguimientoconfig> _artgrupodimseguimientoconfigs;
        private empresa _empresa;

        public artgrupodimseguimiento()
        {
            // The empty sets are placed through the setters, which write only the fields, so they
            // exist before LazyLoader is assigned by the one-argument constructor.
            artgrupodimseguimientoarticulos = new HashSet<artgrupodimseguimientoarticulo>();
            artgrupodimseguimientoconfigs = new HashSet<artgrupodimseguimientoconfig>();
        }

        public artgrupodimseguimiento(Action<object, string> lazyLoader) : this()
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

        public virtual ICollection<artgrupodimseguimientoarticulo> artgrupodimseguimientoarticulos
        {
            // Each read passes the field by ref to LazyLoader.Load, without the key check the
            // empresa getter uses.
            get => LazyLoader.Load(this, ref _artgrupodimseguimientoarticulos);
            set => this._artgrupodimseguimientoarticulos = value;
        }
        public virtual ICollection<artgrupodimseguimientoconfig> artgrupodimseguimientoconfigs
        {
            get => LazyLoader.Load(this, ref _artgrupodimseguimientoconfigs);
            set => this._artgrupodimseguimientoconfigs = value;
        }
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            // The setter keeps only the object; empresaID stays as it was and no notification is
            // raised.
            set => this._empresa = value;
        }
        #endregion
    }
}
