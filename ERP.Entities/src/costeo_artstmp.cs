/*
 * Pairs an article ID string with a company ID and raises OnPropertyChanged on each scalar set.
 * The matching articulo and empresa objects are read through getters that pass their own backing
 * fields to Load on the LazyLoader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class costeo_artstmp : BindableBase
    {
        #region Primitive Properties
    
        public string articuloid
        {
            get => _articuloid;
            set
            {
                _articuloid = value;
                OnPropertyChanged("articuloid");
            }
        }
        private string _articuloid;
    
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
    
        /// <summary>
        /// The setter writes the field without notification and leaves articuloid untouched, so the
        /// object and the ID string can be set to values that disagree.
        /// </summary>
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

        public costeo_artstmp()
        {
        }

        public costeo_artstmp(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
