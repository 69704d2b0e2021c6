/*
 * Stores one line belonging to an invenfis header. It holds quantity and cost figures, a
 * presentacion with its factorpres, and foreign keys to articulo, bodega, empresa and the header.
 * No value is computed here: cantfalta, cantsobra and cantdif keep whatever callers assign. Scalar
 * setters raise OnPropertyChanged, and each navigation getter returns its cached object or defers
 * to LazyLoader.Load after checking the matching key.
 */
namespace ERP.Entities
{
    using ERP.Entities.Extensions;
    using System;
    using Fennetix.Common.Core;
    using System.ComponentModel.DataAnnotations;
    
    
    public  class invenfisdet : BindableBase
    {
        private int _id;
        private int _invenfisID;
        private string _articuloID;
        private string _presentacion;
        private decimal _cantidadpres;
        private int _factorpres;
        /// <summary>
        /// cantidad and cantidadtot are nullable, so null stays distinct from zero, while the other
        /// decimal fields default to 0.
        /// </summary>
        private Nullable<decimal> _cantidad;
        private int _empresaID;
        private decimal _cantidadund;
        private Nullable<decimal> _cantidadtot;
        private decimal _costounit;
        private decimal _existencia;
        private string _bodegaID;
        private bool _impre;
        private decimal _cantfalta;
        private decimal _cantsobra;
        private decimal _cantdif;
    
        /// <summary>
        /// There is no collection to initialise, so this constructor is empty and leaves LazyLoader
        /// null.
        /// </summary>
        public invenfisdet()
        {
        }

        public invenfisdet(System.Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        /// <summary>
        /// This key is compared with invenfis.id, and the header's invenfisdets collection holds
        /// objects of this type.
        /// </summary>
        public int invenfisID
        {
            get { return _invenfisID; }
            set { _invenfisID = value; OnPropertyChanged("invenfisID"); }
        }
        /// <summary>
        /// This string key is matched against articulo.codigo rather than against an id field.
        /// </summary>
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }
        public string presentacion
        {
            get { return _presentacion; }
            set { _presentacion = value; OnPropertyChanged("presentacion"); }
        }
        public decimal cantidadpres
        {
            get { return _cantidadpres; }
            set { _cantidadpres = value; OnPropertyChanged("cantidadpres"); }
        }
        public int factorpres
        {
            get { return _factorpres; }
            set { _factorpres = value; OnPropertyChanged("factorpres"); }
        }
        public Nullable<decimal> cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; OnPropertyChanged("cantidad"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        public decimal cantidadund
        {
            get { return _cantidadund; }
            set { _cantidadund = value; OnPropertyChanged("cantidadund"); }
        }
        public Nullable<decimal> cantidadtot
        {
            get { return _cantidadtot; }
            set { _cantidadtot = value; OnPropertyChanged("cantidadtot"); }
        }
        public decimal costounit
        {
            get { return _costounit; }
            set { _costounit = value; OnPropertyChanged("costounit"); }
        }
        public decimal existencia
        {
            get { return _existencia; }
            set { _existencia = value; OnPropertyChanged("existencia"); }
        }
        /// <summary>
        /// The line keeps its own bodegaID, separate from the header's, so the two can differ
        /// unless callers keep them equal.
        /// </summary>
        public string bodegaID
        {
            get { return _bodegaID; }
            set { _bodegaID = value; OnPropertyChanged("bodegaID"); }
        }
        public bool impre
        {
            get { return _impre; }
            set { _impre = value; OnPropertyChanged("impre"); }
        }
        public decimal cantfalta
        {
            get { return _cantfalta; }
            set { _cantfalta = value; OnPropertyChanged("cantfalta"); }
        }
        public decimal cantsobra
        {
            get { return _cantsobra; }
            set { _cantsobra = value; OnPropertyChanged("cantsobra"); }
        }
        public decimal cantdif
        {
            get { return _cantdif; }
            // Notification fires on every assignment, even when the value is unchanged, because no
            // equality check comes before OnPropertyChanged.
            set { _cantdif = value; OnPropertyChanged("cantdif"); }
        }

        private articulo _articulo;
        public virtual articulo articulo
        {
            // ShoudLoadNavigationProperty gets the cached articulo's codigo, or null when none is
            // cached, together with articuloID. On true the cached field is returned; otherwise
            // LazyLoader.Load receives this object and the field by reference.
            get => ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? _articulo : LazyLoader.Load(this, ref _articulo);
            set => _articulo = value;
        }

        private bodega _bodega;
        public virtual bodega bodega
        {
            get => ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID) ? _bodega : LazyLoader.Load(this, ref _bodega);
            set => _bodega = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        private invenfis _invenfis;
        public virtual invenfis invenfis
        {
            // Setting the back reference neither updates invenfisID nor raises a notification, so
            // callers must keep the two consistent.
            get => ShoudLoadNavigationProperty(_invenfis?.id, invenfisID) ? _invenfis : LazyLoader.Load(this, ref _invenfis);
            set => _invenfis = value;
        }
    }
}
