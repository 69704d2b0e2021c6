namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;

#region Implementation

    /// <summary>
    /// Una entidad POCO para ventasefecg usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class ventasefecg : BindableBase
    {
        #region Fields

        /// <summary>
        /// Seller code as plain text. Nothing in this class checks it against an existing seller.
        /// </summary>
        private string _vendedorID;
        /// <summary>
        /// Quota, sales and collections are decimal so money amounts add up without binary rounding
        /// drift.
        /// </summary>
        private decimal _cuota;
        private decimal _venta;
        /// <summary>
        /// Counts of customers and effective customers. Plain ints with no range check, so a
        /// negative value is accepted as is.
        /// </summary>
        private int _clientes;
        private int _efectivos;
        private decimal _recaudos;
        private int _empresaID;
        private empresa _empresa;

        #endregion

        #region Constructors

        /// <summary>
        /// A plain construction leaves LazyLoader unset, so the empresa getter has no loader unless
        /// the other constructor is used.
        /// </summary>
        public ventasefecg()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public ventasefecg(
            Action<object, string> lazyLoader)
            : this()
        {
            // The data context passes this callback so the navigation getter can fetch empresa on
            // first access.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Property change notification + Change tracking

        public string vendedorID
        {
            get
            {
                return _vendedorID;
            }

            set
            {
                _vendedorID = value;
                // The change event fires on every set, even when the new value equals the old one.
                OnPropertyChanged("vendedorID");
}
        }

        public decimal cuota
        {
            get
            {
                return _cuota;
            }

            set
            {
                _cuota = value;
                OnPropertyChanged("cuota");
}
        }

        public decimal venta
        {
            get
            {
                return _venta;
            }

            set
            {
                _venta = value;
                OnPropertyChanged("venta");
}
        }

        public int clientes
        {
            get
            {
                return _clientes;
            }

            set
            {
                _clientes = value;
                OnPropertyChanged("clientes");
}
        }

        public int efectivos
        {
            get
            {
                return _efectivos;
            }

            set
            {
                _efectivos = value;
                OnPropertyChanged("efectivos");
}
        }

        public decimal recaudos
        {
            get
            {
                return _recaudos;
            }

            set
            {
                _recaudos = value;
                OnPropertyChanged("recaudos");
}
        }

        /// <summary>
        /// Foreign key to empresa. The empresa getter compares this value with the loaded company's
        /// id to decide whether to reload.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Si esta propiedad es null, la relación es opcional.
        /// La propiedad solo se puede cargar cuando la propiedad de la clave externa de esta
        /// entidad no es null. Cambiar la propiedad de clave externa como null o a otra clave
        /// distinta si no se carga la propiedad de navegación.
        /// </summary>
        public virtual empresa empresa
        {
            get
            {
                // Loading is skipped when the helper says the cached company still fits empresaID;
                // the cached field is then returned as is, even if it is null.
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                // Only reached when a load is wanted. The loader fills _empresa by reference, so
                // later reads see the loaded value.
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            // Setting the navigation raises no change event and leaves empresaID untouched;
            // keeping them in step is up to the caller.
            set { _empresa = value; }
        }

        #endregion
}

#endregion
}
