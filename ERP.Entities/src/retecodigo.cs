/*
 * Describes one withholding code of an empresa: a text codigo, a nombre, a detalle, an integer
 * clase and an optional subclase, each stored through a setter that then raises a change
 * notification. The empresa link is resolved lazily from empresaID through the injected loader
 * delegate, and ToString joins codigo and nombre for display.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // retecodigo
    /// <summary>
    /// It is a rule to create and analyze withholding for sales
    /// </summary>
    public class retecodigo : BindableBase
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
    
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        private string _codigo;
    
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        private string _nombre;
    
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
    
        /// <summary>
        /// clase is a plain int that reads 0 until assigned, while subclase is nullable and reads
        /// null; a lookup keyed on both must handle a missing subclase.
        /// </summary>
        public int clase
        {
            get { return _clase; }
            set
            {
                _clase = value;
                OnPropertyChanged("clase");
            }
        }
        private int _clase;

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

        public Nullable<int> subclase
        {
            get { return _subclase; }
            set
            {
                _subclase = value;
                OnPropertyChanged("subclase");
            }
        }
        private Nullable<int> _subclase;
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// As in the other entities, ShoudLoadNavigationProperty decides from the cached _empresa
        /// and empresaID whether LazyLoader.Load should fill the field by reference; the setter
        /// changes only the cached object, not empresaID.
        /// </summary>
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

        public retecodigo()
        {
        }

        public retecodigo(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion
        /// <summary>
        /// Joins codigo and nombre with " - ": codigo "R1" and nombre "Ventas" give "R1 - Ventas".
        /// A null part is concatenated as an empty string, so a null codigo gives " - Ventas".
        /// </summary>
        public override string ToString()
        {
            return this.codigo + " - " + this.nombre;
        }
    }
}
