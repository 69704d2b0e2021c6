/*
 * Holds one band of an empresa's table: a decimal lower bound desde, an optional upper bound hasta
 * and a decimal vrimpuesto, each stored and then announced through a change notification. empresa
 * is resolved lazily from empresaID through the injected loader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // retencionminima
    /// <summary>
    /// This class defines a base value over which is affecting the withholdings created for income tax
    /// </summary>
    public class retencionminima : BindableBase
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
    
        public decimal desde
        {
            get { return _desde; }
            set
            {
                _desde = value;
                OnPropertyChanged("desde");
            }
        }
        private decimal _desde;
    
        /// <summary>
        /// Nullable, so a band may be left without an upper bound; nothing here checks that hasta
        /// is at least desde or says whether either bound is inclusive, so the code that applies
        /// the table decides that.
        /// </summary>
        public Nullable<decimal> hasta
        {
            get { return _hasta; }
            set
            {
                _hasta = value;
                OnPropertyChanged("hasta");
            }
        }
        private Nullable<decimal> _hasta;

        /// <summary>
        /// Non-nullable, so every band carries an amount, 0 if never assigned.
        /// </summary>
        public decimal vrimpuesto
        {
            get { return _vrimpuesto; }
            set
            {
                _vrimpuesto = value;
                OnPropertyChanged("vrimpuesto");
            }
        }
        private decimal _vrimpuesto;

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
        #endregion

        #region Navigation Properties
    
        public virtual empresa empresa
        {
            get
            {
                return ShoudLoadNavigationProperty(_empresa, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            }
            set
            {
                _empresa = value;
            }
        }
        private empresa _empresa;
    
        #endregion

        #region Constructor

        public retencionminima()
        {
        }

        /// <summary>
        /// Stores the delegate the empresa getter passes to Load; without it the getter has no
        /// loader to call.
        /// </summary>
        public retencionminima(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
