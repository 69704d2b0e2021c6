/*
 * Entity with per-device values, an empresa key and a licenciaID key, and two cached related
 * objects. Scalar setters store and then call OnPropertyChanged with the property name. Each
 * reference getter passes the cached object's id and the matching key of this row to
 * ShoudLoadNavigationProperty and calls the Load extension with the constructor's delegate only
 * when that returns true. Navigation setters only replace the cached object, so reference and key
 * are kept apart until the next read compares them.
 */
namespace ERP.Entities
{
    using System;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class licenciamovil : BindableBase
    {
        private int _id;
        /// <summary>
        /// The key compared with the cached licencia's id in the licencia getter.
        /// </summary>
        private int _licenciaID;
        private string _serialactivacion;
        private string _pda;
        private string _imei;
        private string _correo;
        private bool _serialnoexpira;
        /// <summary>
        /// An int stored as given; no member here increments it or checks its range.
        /// </summary>
        private int _usado;
        private string _perfil;
        private int _empresaID;
        private string _urlnotificacion;
        private empresa _empresa;
        private licencia _licencia;
    
        /// <summary>
        /// Chains to the empty constructor, then keeps the delegate for both reference getters.
        /// </summary>
        public licenciamovil(Action<object, string> lazyLoader) : this()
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
    
        public int licenciaID
        {
            get { return _licenciaID; }
            set 
            {
                _licenciaID = value;
                OnPropertyChanged("licenciaID");
            }
        }
    
        public string serialactivacion
        {
            get { return _serialactivacion; }
            set 
            {
                _serialactivacion = value;
                OnPropertyChanged("serialactivacion");
            }
        }
    
        public string pda
        {
            get { return _pda; }
            set 
            {
                _pda = value;
                OnPropertyChanged("pda");
            }
        }
    
        public string imei
        {
            get { return _imei; }
            set 
            {
                _imei = value;
                OnPropertyChanged("imei");
            }
        }
    
        public string correo
        {
            get { return _correo; }
            set 
            {
                _correo = value;
                OnPropertyChanged("correo");
            }
        }
    
        /// <summary>
        /// A bool that defaults to false; no member of this class reads it.
        /// </summary>
        public bool serialnoexpira
        {
            get { return _serialnoexpira; }
            set 
            {
                _serialnoexpira = value;
                OnPropertyChanged("serialnoexpira");
            }
        }
    
        public int usado
        {
            get { return _usado; }
            set 
            {
                _usado = value;
                OnPropertyChanged("usado");
            }
        }
    
        public string perfil
        {
            get { return _perfil; }
            set 
            {
                _perfil = value;
                OnPropertyChanged("perfil");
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
    
        public string urlnotificacion
        {
            get { return _urlnotificacion; }
            set 
            {
                _urlnotificacion = value;
                OnPropertyChanged("urlnotificacion");
            }
        }

        public virtual empresa empresa
        {
            // Passes the cached empresa's id, null when none is cached, with empresaID to decide
            // whether Load runs.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set
            {
               _empresa = value;
            }
        }
    
        public virtual licencia licencia
        {
            // Compares the cached licencia's id with licenciaID; with licenciaID 3 and a cached
            // licencia whose id is 3, the call gets 3 and 3.
            get { return ShoudLoadNavigationProperty(_licencia?.id, licenciaID) ? LazyLoader.Load(this, ref _licencia) : _licencia; }
            set
            {
               // Setting a different licencia leaves licenciaID unchanged and raises no
               // notification.
               _licencia = value;
            }
        }

        /// <summary>
        /// Leaves LazyLoader and both cached objects unset.
        /// </summary>
        public licenciamovil()
        {
        }
    }
}
