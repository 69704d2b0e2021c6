/*
 * Entity storing a date, an open flag, a byte array and an empresa key, with one cached related
 * empresa. Scalar setters store and then call OnPropertyChanged with the property name; the
 * empresa getter passes the cached id and empresaID to ShoudLoadNavigationProperty and calls the
 * Load extension with the constructor's delegate only when that returns true.
 */
namespace ERP.Entities
{
    using System;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class jornadafis : BindableBase
    {
        private int _id;
        private System.DateTime _fecha;
        private bool _abierta;
        /// <summary>
        /// Held as given; the setter stores the array reference and does not copy it.
        /// </summary>
        private byte[] _versionfila;
        private int _empresaID;
        private empresa _empresa;
    
        /// <summary>
        /// Runs the empty constructor first, then stores the delegate used by the empresa getter.
        /// </summary>
        public jornadafis(Action<object, string> lazyLoader) : this()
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
    
        public System.DateTime fecha
        {
            get { return _fecha; }
            set 
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
    
        public bool abierta
        {
            get { return _abierta; }
            set 
            {
                _abierta = value;
                OnPropertyChanged("abierta");
            }
        }
    
        public byte[] versionfila
        {
            get { return _versionfila; }
            set 
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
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

        public virtual empresa empresa
        {
            // Passes the cached empresa's id, null when none is cached, and empresaID; otherwise
            // returns the cached object as is.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               // Replacing the object leaves empresaID as it was and raises no notification.
               _empresa = value;
            }
        }

        public jornadafis()
        {
        }
    }
}
