/*
 * Entity with three keys (unegocioID, cuentaID, empresaID) and a cached related object for each,
 * read the same way as its sibling classes: the getter passes the cached object's key and this
 * row's key to ShoudLoadNavigationProperty and calls the Load extension only when that returns
 * true. Scalar setters store and then call OnPropertyChanged; navigation setters just replace the
 * cached object.
 */
namespace ERP.Entities
{
    using System;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class itunegocio : BindableBase
    {
        private int _id;
        private int _unegocioID;
        /// <summary>
        /// A string key, matched against the related cuenta's codigo rather than an id.
        /// </summary>
        private string _cuentaID;
        private int _empresaID;
        private cuenta _cuenta;
        private empresa _empresa;
        private unegocio _unegocio;
    
        /// <summary>
        /// Chains to the empty constructor, then stores the delegate the getters pass to Load.
        /// </summary>
        public itunegocio(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

    
        public int id
        {
            get { return _id; }
            set 
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int unegocioID
        {
            get { return _unegocioID; }
            set 
            {
                _unegocioID = value;
                OnPropertyChanged("unegocioID");
            }
        }
    
        public string cuentaID
        {
            get { return _cuentaID; }
            set 
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
    
        public int empresaID
        {
            get { return _empresaID; }
            set 
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public virtual cuenta cuenta
        {
            // Compares the cached cuenta's codigo, or null when none is cached, with cuentaID.
            get { return ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID) ? LazyLoader.Load(this, ref _cuenta) : _cuenta; }
            set
            {
               _cuenta = value;
            }
        }
    
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }
    
        public virtual unegocio unegocio
        {
            // Integer relation: the cached unegocio's id is compared with unegocioID.
            get { return ShoudLoadNavigationProperty(_unegocio?.id, unegocioID) ? LazyLoader.Load(this, ref _unegocio) : _unegocio; }
            set
            {
               _unegocio = value;
            }
        }

        public itunegocio()
        {
        }
    }
}
