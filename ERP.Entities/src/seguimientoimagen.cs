/*
 * Holds one timestamp entry for an articulo and an empresa. Each scalar setter stores its value
 * and raises a change notification under the property's name. The two navigation getters compare
 * the cached object's key with the matching foreign key before asking the loader for the related
 * row.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    /// <summary>
    /// Records a timestamp against an articulo for an empresa. fechahora is non-nullable, so it
    /// defaults to DateTime.MinValue when unset.
    /// </summary>
    public class seguimientoimagen : BindableBase
    {
        private int _id;
        private string _articuloID;
        private DateTime _fechahora;
        private int _empresaID;
        private articulo _articulo;
        private empresa _empresa;
        /// <summary>
        /// Only this constructor stores a loader. The parameterless constructor at the end leaves
        /// LazyLoader unset, so navigations then rely on direct assignment.
        /// </summary>
        public seguimientoimagen(Action<object, string> lazyLoader) : this()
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

        public DateTime fechahora
        {
            get { return _fechahora; }
            set { _fechahora = value; OnPropertyChanged("fechahora"); }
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
                // Articulo is keyed by its codigo string, which is compared with articuloID.
                if (ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))
                {
                    return LazyLoader.Load(this, ref _articulo);
                }
                return _articulo;
            }
            // Assigning articulo leaves articuloID unchanged and raises no notification, so set
            // both to keep them consistent.
            set { _articulo = value; }
        }

        public virtual empresa empresa
        {
            get
            {
                // empresaID is a non-nullable int, so an unset record compares key 0 against the
                // cached empresa id.
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set { _empresa = value; }
        }

        public seguimientoimagen()
        {
        }

    }
}
