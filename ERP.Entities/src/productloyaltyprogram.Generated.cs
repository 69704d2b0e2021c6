/*
 * Joins an articulo, found through productId, to a fideprograma, found through loyaltyprogramId,
 * for a companyId, with an active flag. It is a bindable object whose setters raise
 * OnPropertyChanged with each property's name. Both reference getters call LazyLoader.Load only
 * when ShoudLoadNavigationProperty, given the cached object's key and the foreign-key field,
 * returns true.
 */
namespace ERP.Entities
{
using System;
using ERP.Entities.Extensions;
    public class productloyaltyprogram : Fennetix.Common.Core.BindableBase
    {
        public productloyaltyprogram()
        {
        }

        public productloyaltyprogram(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged("Id"); }
        }

        /// <summary>
        /// Unlike the empresaID fields elsewhere, companyId has no navigation property, so no
        /// empresa is loaded from it here.
        /// </summary>
        private int _companyId;
        public int companyId
        {
            get { return _companyId; }
            set { _companyId = value; OnPropertyChanged("companyId"); }
        }

        private int _loyaltyprogramId;
        public int loyaltyprogramId
        {
            get { return _loyaltyprogramId; }
            set { _loyaltyprogramId = value; OnPropertyChanged("loyaltyprogramId"); }
        }

        private string _productId;
        public string productId
        {
            get { return _productId; }
            set { _productId = value; OnPropertyChanged("productId"); }
        }

        private bool _active;
        public bool active
        {
            get { return _active; }
            set { _active = value; OnPropertyChanged("active"); }
        }

    
        private articulo _articulo;
    
        public virtual articulo articulo
        {
            get
            {
            
                // productId is compared with articulo.codigo, a string, rather than with a numeric
                // id.
                if (ShoudLoadNavigationProperty(_articulo?.codigo, productId))
                    return LazyLoader.Load(this, ref _articulo);
                return _articulo;
            }
            set {  _articulo = value; }
        }
    
        private fideprograma _fideprograma;
    
        public virtual fideprograma fideprograma
        {
            get
            {
            
                // loyaltyprogramId is an int matched against fideprograma.id, so an unset row
                // passes 0 as the key.
                if (ShoudLoadNavigationProperty(_fideprograma?.id, loyaltyprogramId))
                    return LazyLoader.Load(this, ref _fideprograma);
                return _fideprograma;
            }
            set {  _fideprograma = value; }
        }
    
    }
}
