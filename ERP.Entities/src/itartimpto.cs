/*
 * Stores one tax line for an item row as a bindable object: scalar setters update their backing
 * field and then call OnPropertyChanged with the property name. The navigation getters for
 * documento, imptoimpuesto and itart pass the cached entity's id and the matching int key to
 * ShoudLoadNavigationProperty. When that returns true, they load through the LazyLoader delegate
 * supplied by the constructor. The decimal amounts are set independently, and none is computed
 * from the others inside this class.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class itartimpto : BindableBase
    {
        #region Primitive Properties
    
        /// <summary>
        /// This key is spelled Id, and the notification sends "Id", so bindings must use that exact
        /// casing.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }
        private int _Id;
    
        /// <summary>
        /// documentID is compared with documento.id here, not with a documento_aux entity.
        /// </summary>
        public int documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        private int _documentID;
    
        /// <summary>
        /// itartID is the key checked against the cached itart's id in the itart getter.
        /// </summary>
        public int itartID
        {
            get { return _itartID; }
            set
            {
                _itartID = value;
                OnPropertyChanged("itartID");
            }
        }
        private int _itartID;
    
        /// <summary>
        /// imptoimpuestoID is the key compared with imptoimpuesto.id.
        /// </summary>
        public int imptoimpuestoID
        {
            get { return _imptoimpuestoID; }
            set
            {
                _imptoimpuestoID = value;
                OnPropertyChanged("imptoimpuestoID");
            }
        }
        private int _imptoimpuestoID;
    
        /// <summary>
        /// tasa, vrbase, imptoundvalor, imptoundcantidad and vrimpuesto are plain storage. For
        /// example, setting tasa and vrbase does not change vrimpuesto; the caller must assign it.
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
    
        public decimal vrbase
        {
            get { return _vrbase; }
            set
            {
                _vrbase = value;
                OnPropertyChanged("vrbase");
            }
        }
        private decimal _vrbase;
    
        public decimal imptoundvalor
        {
            get { return _imptoundvalor; }
            set
            {
                _imptoundvalor = value;
                OnPropertyChanged("imptoundvalor");
            }
        }
        private decimal _imptoundvalor;
    
        public decimal imptoundcantidad
        {
            get { return _imptoundcantidad; }
            set
            {
                _imptoundcantidad = value;
                OnPropertyChanged("imptoundcantidad");
            }
        }
        private decimal _imptoundcantidad;
    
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

        #endregion


        #region Navigation Properties
    
        /// <summary>
        /// All three keys used by the navigation getters here are non-nullable ints, so only the
        /// first argument, the cached id, can be null.
        /// </summary>
        public virtual documento documento
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._documento?.id, this.documentID))
                    return LazyLoader.Load(this, ref _documento, "documento");
                return _documento;
            }
            // Assigning documento leaves documentID unchanged and raises no notification.
            set { _documento = value; }
        }
        private documento _documento;
    
        public virtual imptoimpuesto imptoimpuesto
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._imptoimpuesto?.id, this.imptoimpuestoID))
                    return LazyLoader.Load(this, ref _imptoimpuesto, "imptoimpuesto");
                return _imptoimpuesto;
            }
            set { _imptoimpuesto = value; }
        }
        private imptoimpuesto _imptoimpuesto;
    
        public virtual itart itart
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._itart?.id, this.itartID))
                    return LazyLoader.Load(this, ref _itart, "itart");
                return _itart;
            }
            set { _itart = value; }
        }
        private itart _itart;

        #endregion
        /// <summary>
        /// LazyLoader is set only here; the parameterless constructor below leaves it null.
        /// </summary>
        public itartimpto(Action<object, string> lazyLoader)
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// With no access modifier, LazyLoader is private and fixed after construction.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }
        public itartimpto()
        {
    
        }
    }
}
