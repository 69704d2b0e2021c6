/*
 * Holds a decimal valor together with an int año and an empresa key, plus an empresa navigation.
 * The getter passes the cached empresa's id and empresaID to ShoudLoadNavigationProperty. It calls
 * PocoLoadingExtensions.Load with the LazyLoader delegate only when that returns true. Setters
 * assign and then call OnPropertyChanged with the exact property name, including the non-ASCII
 * año.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace ERP.Entities
{
    /// <summary>
    /// Default POCO class uvt.
    /// </summary>

    public class uvt : BindableBase
    {
        public uvt()
        {
        }

        public uvt(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _id;
            
        /// <summary>
        /// Default id.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value;  OnPropertyChanged("id"); }
        }
    
        /// <summary>
        /// An int with no range check in this class, so any value is accepted.
        /// </summary>
        private int _año;
            
        /// <summary>
        /// Default año.
        /// </summary>
        public int año
        {
            get { return _año; }
            set { _año = value;  OnPropertyChanged("año"); }
        }
    
        /// <summary>
        /// decimal keeps base-10 fractions exact, so 0.1 plus 0.2 stores exactly 0.3, which double
        /// does not.
        /// </summary>
        private decimal _valor;
            
        /// <summary>
        /// Default valor.
        /// </summary>
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value;  OnPropertyChanged("valor"); }
        }
    
        private int _empresaID;
            
        /// <summary>
        /// Default empresaID.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value;  OnPropertyChanged("empresaID"); }
        }
    
        #endregion

        #region Navigation Properties

        private empresa _empresa;
        
        /// <summary>
        /// Default empresa
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // The cached empresa's id, or null when none is cached, is checked against
                // empresaID before Load is called.
                return ShoudLoadNavigationProperty(_empresa?.id, this.empresaID) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _empresa, "empresa")
                : _empresa;
            }
            set{
                this._empresa = value;
            }
        }

        #endregion
    
    }
}
