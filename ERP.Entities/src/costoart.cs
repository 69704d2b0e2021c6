/*
 * Stores one dated set of cost figures for an article, tying a company, a data area and the
 * article together by ID. It holds three non-nullable decimal amounts. Each scalar setter raises
 * OnPropertyChanged with its literal name. The three related objects come from getters that pass
 * their own backing fields to Load on the LazyLoader delegate, and their setters assign without
 * notifying.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class costoart : BindableBase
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
    
        public int areadatosID
        {
            get => _areadatosID;
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        private int _areadatosID;
    
        /// <summary>
        /// This is non-nullable, so an object that never had fecha set carries DateTime.MinValue.
        /// </summary>
        public System.DateTime fecha
        {
            get => _fecha;
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
        private System.DateTime _fecha;
    
        public string articuloID
        {
            get => _articuloID;
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        private string _articuloID;
    
        /// <summary>
        /// These are plain decimal rather than decimal?, so a missing figure cannot be told apart
        /// from 0, unlike the nullable cost fields in costeoTmp. costoprom, ultcostcompraneto and
        /// costonetorealizable all start at 0m in a new object.
        /// </summary>
        public decimal costoprom
        {
            get => _costoprom;
            set
            {
                _costoprom = value;
                OnPropertyChanged("costoprom");
            }
        }
        private decimal _costoprom;
    
        public decimal ultcostcompraneto
        {
            get => _ultcostcompraneto;
            set
            {
                _ultcostcompraneto = value;
                OnPropertyChanged("ultcostcompraneto");
            }
        }
        private decimal _ultcostcompraneto;
    
        public decimal costonetorealizable
        {
            get => _costonetorealizable;
            set
            {
                _costonetorealizable = value;
                OnPropertyChanged("costonetorealizable");
            }
        }
        private decimal _costonetorealizable;

        #endregion

        #region Navigation Properties
    
        public virtual areadatos areadatos
        {
            get => LazyLoader.Load(this, ref _areadatos);
            set => _areadatos = value;
        }
        private areadatos _areadatos;
    
        public virtual articulo articulo
        {
            get => LazyLoader.Load(this, ref _articulo);
            set => _articulo = value;
        }
        private articulo _articulo;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        /// <summary>
        /// There is nothing to initialise here because this class has no collection property.
        /// LazyLoader is assigned only by the overload that takes a delegate.
        /// </summary>
        public costoart()
        {
        }

        public costoart(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
