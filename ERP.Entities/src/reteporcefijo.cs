/*
 * Stores a fixed tasa for an empresa, bounded by a date range from fechaini to an optional
 * fechafin and by a value range from vrdesde to an optional vrhasta. Alongside these it holds
 * adicion and deduccion amounts and a detalle text. Every setter stores its value and then raises
 * a change notification, and empresa loads lazily from empresaID through the injected delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // reteporcefijo
    /// <summary>
    /// This table is defined for a fixed percentage of withholdings and it modifies the values calculated automatically by the system
    /// </summary>
    public class reteporcefijo : BindableBase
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

        public System.DateTime fechaini
        {
            get { return _fechaini; }
            set
            {
                _fechaini = value;
                OnPropertyChanged("fechaini");
            }
        }
        private System.DateTime _fechaini;
    
        /// <summary>
        /// Nullable, so a row may be left without an end date; nothing here checks fechafin against
        /// fechaini.
        /// </summary>
        public Nullable<System.DateTime> fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        private Nullable<System.DateTime> _fechafin;
    
        public decimal vrdesde
        {
            get { return _vrdesde; }
            set
            {
                _vrdesde = value;
                OnPropertyChanged("vrdesde");
            }
        }
        private decimal _vrdesde;
    
        /// <summary>
        /// The value range mirrors the date range: vrdesde is required and vrhasta nullable.
        /// Nothing checks that vrhasta is at least vrdesde, and whether either end is inclusive is
        /// left to the code that uses the row.
        /// </summary>
        public Nullable<decimal> vrhasta
        {
            get { return _vrhasta; }
            set
            {
                _vrhasta = value;
                OnPropertyChanged("vrhasta");
            }
        }
        private Nullable<decimal> _vrhasta;
    
        /// <summary>
        /// tasa, adicion and deduccion are non-nullable decimals that read 0 until set; no scale or
        /// range is enforced on any of them.
        /// </summary>
        public decimal tasa
        {
            get { return _tasa; }
            set
            {
                _tasa = value;
                OnPropertyChanged("tasa");
            }
        }
        private decimal _tasa;
    
        public string detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
        private string _detalle;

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

        /// <summary>
        /// Held separately from tasa; nothing in the class combines adicion or deduccion with it.
        /// </summary>
        public decimal adicion
        {
            get { return _adicion; }
            set
            {
                _adicion = value;
                OnPropertyChanged("adicion");
            }
        }
        private decimal _adicion;

        public decimal deduccion
        {
            get { return _deduccion; }
            set
            {
                _deduccion = value;
                OnPropertyChanged("deduccion");
            }
        }
        private decimal _deduccion;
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

        public reteporcefijo()
        {
        }

        /// <summary>
        /// Stores the delegate the empresa getter passes to Load; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public reteporcefijo(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
