/*
 * Stores a quantity of an item (articuloID) in a warehouse (bodegaID) for a document and company,
 * with a confirmado flag, as a bindable row. Each setter assigns its field and then raises a
 * change notification under the property's name. The four navigation getters return the cached
 * related row, calling the loader delegate first only when ShoudLoadNavigationProperty, given the
 * cached key and the foreign key, returns true; their setters just store the row.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    [DebuggerDisplay("id: {id}")]
    public class itemscambio : BindableBase
    {
        private Int32 _id;
        private Int32 _documentID;
        private String _articuloID;
        private Decimal _cantidad;
        /// <summary>
        /// Defaults to false, so a new row is unconfirmed until the setter is called; nothing in
        /// this class changes it on its own.
        /// </summary>
        private Boolean _confirmado;
        private String _bodegaID;
        private Int32 _empresaID;
    
        private articulo _articulo;
        private bodega _bodega;
        private documento _documento;
        private empresa _empresa;
        public itemscambio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public Int32 documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        public String articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        public Decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
        public Boolean confirmado
        {
            get { return _confirmado; }
            set
            {
                _confirmado = value;
                OnPropertyChanged("confirmado");
            }
        }
        public String bodegaID
        {
            get { return _bodegaID; }
            set
            {
                _bodegaID = value;
                OnPropertyChanged("bodegaID");
            }
        }
        public Int32 empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        /// <summary>
        /// articulo and bodega compare the cached codigo string with a string foreign key, while
        /// documento and empresa compare integer ids.
        /// </summary>
        public virtual articulo articulo
        {
            get { return base.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
        public virtual bodega bodega
        {
            get { return base.ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID) ? LazyLoader.Load(this, ref _bodega) : _bodega; }
            set { _bodega = value; }
        }
        public virtual documento documento
        {
            get { return base.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        public virtual empresa empresa
        {
            get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Leaves LazyLoader null and every field at its default.
        /// </summary>
        public itemscambio()
        {
        }
    }
}
