/*
 * Links an articulo, an articulobase and an inventdim within an empresa, holding only key fields
 * and four navigation properties. Each getter compares the cached entity's key with its foreign
 * key through ShoudLoadNavigationProperty. It returns the cached object on true and otherwise
 * calls LazyLoader.Load. The parameterless constructor sets nothing, so LazyLoader stays null
 * unless the other constructor is used.
 */
namespace ERP.Entities
{
    using ERP.Entities.Extensions;
    using System;
    using Fennetix.Common.Core;
    using System.ComponentModel.DataAnnotations;
    
    
    public  class inventdimcombinacion : BindableBase
    {
        private long _id;
        private int _empresaID;
        private string _articuloID;
        private long _inventdimID;
        private long _articulobasevarianteID;
    
        public inventdimcombinacion()
        {
        }

        public inventdimcombinacion(System.Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }
    
        public long id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }
        public long inventdimID
        {
            get { return _inventdimID; }
            set { _inventdimID = value; OnPropertyChanged("inventdimID"); }
        }
        /// <summary>
        /// This is the foreign key for the articulobase navigation even though the names differ,
        /// and it is compared with articulobase.id.
        /// </summary>
        public long articulobasevarianteID
        {
            get { return _articulobasevarianteID; }
            set { _articulobasevarianteID = value; OnPropertyChanged("articulobasevarianteID"); }
        }

        private articulo _articulo;
        public virtual articulo articulo
        {
            // articuloID is a string matched with articulo.codigo, and a null articuloID is passed
            // through as is.
            get => ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? _articulo : LazyLoader.Load(this, ref _articulo);
            set => _articulo = value;
        }

        private articulobase _articulobase;
        public virtual articulobase articulobase
        {
            // _articulobase?.id is null while nothing is cached, and the long key is then compared
            // against articulobasevarianteID.
            get => ShoudLoadNavigationProperty(_articulobase?.id, articulobasevarianteID) ? _articulobase : LazyLoader.Load(this, ref _articulobase);
            set => _articulobase = value;
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }

        private inventdim _inventdim;
        public virtual inventdim inventdim
        {
            // Both keys are long, so _inventdim?.id becomes long? and is compared directly with
            // inventdimID.
            get => ShoudLoadNavigationProperty(_inventdim?.id, inventdimID) ? _inventdim : LazyLoader.Load(this, ref _inventdim);
            set => _inventdim = value;
        }
    }
}
