/*
 * Holds a decimal cantidad of one articulo in one bodega for an empresa, together with a
 * byte-array row version. Setters raise OnPropertyChanged after storing the value. The articulo
 * and bodega getters match the cached object's codigo against the string IDs, while empresa is
 * matched by id. Each getter loads through LazyLoader.Load only when ShoudLoadNavigationProperty
 * returns true.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class separado : BindableBase
    {
        private int _id;
        private string _articuloID;
        private string _bodegaID;
        /// <summary>
        /// A non-nullable decimal, so a new instance starts at 0, and the setter places no bound on
        /// the value.
        /// </summary>
        private decimal _cantidad;
        private byte[] _versionfila;
        private int _empresaID;
        private articulo _articulo;
        private bodega _bodega;
        private empresa _empresa;
        public separado(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }

        public string bodegaID
        {
            get { return _bodegaID; }
            set { _bodegaID = value; OnPropertyChanged("bodegaID"); }
        }

        public decimal cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; OnPropertyChanged("cantidad"); }
        }

        /// <summary>
        /// Only replacing the whole array raises a notification; changing bytes inside the current
        /// array goes unseen by listeners.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set { _versionfila = value; OnPropertyChanged("versionfila"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }


        public virtual articulo articulo
        {
            get
            {
                // articulo and bodega are keyed by codigo strings, so the comparison is between
                // two strings, not ints.
                if (ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))
                {
                    return LazyLoader.Load(this, ref _articulo);
                }
                return _articulo;
            }
            set { _articulo = value; }
        }

        public virtual bodega bodega
        {
            get
            {
                if (ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID))
                {
                    return LazyLoader.Load(this, ref _bodega);
                }
                return _bodega;
            }
            // Setting bodega leaves bodegaID unchanged and raises no notification.
            set { _bodega = value; }
        }

        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set { _empresa = value; }
        }

        public separado()
        {
        }

    }
}
