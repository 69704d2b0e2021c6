/*
 * Maps a conceptonomina ID and an areacosto ID, both strings, to two account strings, ctadebitoID
 * and ctacreditoID, within a company, with an optional ajuste flag. Each scalar set raises
 * OnPropertyChanged. Five navigation getters, two of them of type cuenta, pass their own backing
 * fields to Load on the LazyLoader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class ctasconceptonomi : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        public string conceptonominaID
        {
            get => _conceptonominaID;
            set
            {
                _conceptonominaID = value;
                OnPropertyChanged("conceptonominaID");
            }
        }
        private string _conceptonominaID;
    
        public string areacostoID
        {
            get => _areacostoID;
            set
            {
                _areacostoID = value;
                OnPropertyChanged("areacostoID");
            }
        }
        private string _areacostoID;
    
        /// <summary>
        /// The two account IDs are independent strings; nothing here stops them from being equal or
        /// null.
        /// </summary>
        public string ctadebitoID
        {
            get => _ctadebitoID;
            set
            {
                _ctadebitoID = value;
                OnPropertyChanged("ctadebitoID");
            }
        }
        private string _ctadebitoID;
    
        public string ctacreditoID
        {
            get => _ctacreditoID;
            set
            {
                _ctacreditoID = value;
                OnPropertyChanged("ctacreditoID");
            }
        }
        private string _ctacreditoID;
    
        /// <summary>
        /// This is a nullable bool, so an unset ajuste is null rather than false. A test such as
        /// ajuste == true treats null like false, while ajuste.Value throws
        /// InvalidOperationException on null.
        /// </summary>
        public Nullable<bool> ajuste
        {
            get => _ajuste;
            set
            {
                _ajuste = value;
                OnPropertyChanged("ajuste");
            }
        }
        private Nullable<bool> _ajuste;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        #endregion

        #region Navigation Properties
    
        public virtual areacosto areacosto
        {
            get => LazyLoader.Load(this, ref _areacosto);
            set => _areacosto = value;
        }
        private areacosto _areacosto;
    
        public virtual conceptonomina conceptonomina
        {
            get => LazyLoader.Load(this, ref _conceptonomina);
            set => _conceptonomina = value;
        }
        private conceptonomina _conceptonomina;
    
        /// <summary>
        /// cuentacr and cuentadb share the cuenta type and are told apart only by their backing
        /// fields. Their setters assign without notifying, and setting either one changes neither
        /// account ID string.
        /// </summary>
        public virtual cuenta cuentacr
        {
            get => LazyLoader.Load(this, ref _cuentacr);
            set => _cuentacr = value;
        }
        private cuenta _cuentacr;
    
        public virtual cuenta cuentadb
        {
            get => LazyLoader.Load(this, ref _cuentadb);
            set => _cuentadb = value;
        }
        private cuenta _cuentadb;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        /// <summary>
        /// There is nothing to seed because this class has no collection property, and the overload
        /// below is the only place that assigns LazyLoader.
        /// </summary>
        public ctasconceptonomi()
        {
        }

        public ctasconceptonomi(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
