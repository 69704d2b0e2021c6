/*
 * Holds one dated entry under a favrecurrconfigprogramacion: its fechaprogramacion, a
 * ventaproyectada amount and a short estado code. Setters store the value and then notify by name.
 * The parent configuration is returned from cache unless ShoudLoadNavigationProperty, given the
 * cached parent's id and favrecurrconfigprogramacionID, calls for loading through the delegate.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class favrecurrprogramacion : BindableBase
    {
        public favrecurrprogramacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private int _favrecurrconfigprogramacionID;
        public int favrecurrconfigprogramacionID
        {
            get { return _favrecurrconfigprogramacionID; }
            set
            {
                _favrecurrconfigprogramacionID = value;
                OnPropertyChanged("favrecurrconfigprogramacionID");
            }
        }

        private DateTime _fechaprogramacion;
        public DateTime fechaprogramacion
        {
            get { return _fechaprogramacion; }
            set
            {
                _fechaprogramacion = value;
                OnPropertyChanged("fechaprogramacion");
            }
        }

        /// <summary>
        /// A decimal that starts at zero; nothing here derives it from the parent's plantilla
        /// lines.
        /// </summary>
        private decimal _ventaproyectada;
        public decimal ventaproyectada
        {
            get { return _ventaproyectada; }
            set
            {
                _ventaproyectada = value;
                OnPropertyChanged("ventaproyectada");
            }
        }

        /// <summary>
        /// estado is a short with no set of allowed values in this class, and a new instance starts
        /// it at 0.
        /// </summary>
        private short _estado;
        public short estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        private favrecurrconfigprogramacion _favrecurrconfigprogramacion;
        public virtual favrecurrconfigprogramacion favrecurrconfigprogramacion
        {
            // This is the inverse of the parent's favrecurrprogramaciones collection. The setter
            // only stores the field, so it does not change favrecurrconfigprogramacionID.
            get { if (!ShoudLoadNavigationProperty(_favrecurrconfigprogramacion?.id, favrecurrconfigprogramacionID)) return _favrecurrconfigprogramacion; return LazyLoader.Load(this, ref _favrecurrconfigprogramacion, "favrecurrconfigprogramacion"); }
            set { _favrecurrconfigprogramacion = value; }
        }

        public favrecurrprogramacion()
        {
        }
    }
}
