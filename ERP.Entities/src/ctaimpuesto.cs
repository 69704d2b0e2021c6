/*
 * Holds one ctaimpuesto entry: a code, a decimal percentage, a decimal minimum base, a type, a
 * detail text, a byte-array version value and a company ID, each raising OnPropertyChanged when
 * set. The related cuenta and empresa objects are read through Load on the LazyLoader delegate.
 * ToString builds a display label from detalle, codigo and porce.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class ctaimpuesto : BindableBase
    {
        #region Primitive Properties
    
        public string codigo
        {
            get => _codigo;
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        private string _codigo;
    
        /// <summary>
        /// ToString prints this value with a literal % after it and applies no scaling, so 19 shows
        /// as 19% and 0.19 as 0.19%.
        /// </summary>
        public decimal porce
        {
            get => _porce;
            set
            {
                _porce = value;
                OnPropertyChanged("porce");
            }
        }
        private decimal _porce;
    
        public decimal baseminima
        {
            get => _baseminima;
            set
            {
                _baseminima = value;
                OnPropertyChanged("baseminima");
            }
        }
        private decimal _baseminima;
    
        public string tipo
        {
            get => _tipo;
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        private string _tipo;
    
        public string detalle
        {
            get => _detalle;
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
        private string _detalle;
    
        public byte[] versionfila
        {
            get => _versionfila;
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }
        private byte[] _versionfila;
    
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
    
        public virtual cuenta cuenta
        {
            get => LazyLoader.Load(this, ref _cuenta);
            set => _cuenta = value;
        }
        private cuenta _cuenta;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        public ctaimpuesto()
        {
        }

        public ctaimpuesto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// The label puts three spaces before the bracket; for example, detalle "Ventas", codigo
        /// "2408" and porce 19.5 give "Ventas   (2408) 19.5%". A null detalle or codigo becomes
        /// empty text in the concatenation. porce.ToString() uses the current culture, so some
        /// cultures print 19,5.
        /// </summary>
        public override string ToString()
        {
            return this.detalle + "   (" + this.codigo + ") " + this.porce.ToString() + "%";
        }
    }
}
