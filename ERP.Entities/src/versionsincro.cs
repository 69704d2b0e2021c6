namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;

#region Implementation

    /// <summary>
    /// Una entidad POCO para versionsincro usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class versionsincro : BindableBase
    {
        #region Fields

        /// <summary>
        /// Row key. The class does not enforce that a table name and company pair appears only
        /// once.
        /// </summary>
        private int _id;
        private string _tabla;
        /// <summary>
        /// Version counter for the table named in tabla. Nothing here increments it; whoever writes
        /// the row sets it.
        /// </summary>
        private int _numversion;
        /// <summary>
        /// Plain DateTime with no kind or offset, so its time zone depends on whoever writes it.
        /// </summary>
        private DateTime _fechahora;
        private int _empresaID;
        private empresa _empresa;

        #endregion

        #region Constructors

        /// <summary>
        /// With this constructor LazyLoader stays unset, and the empresa getter then has no loader
        /// to call.
        /// </summary>
        public versionsincro()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public versionsincro(
            Action<object, string> lazyLoader)
            : this()
        {
            // Kept so the empresa navigation can be fetched on demand.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Property change notification + Change tracking

        public int id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                OnPropertyChanged("id");
}
        }

        public string tabla
        {
            get
            {
                return _tabla;
            }

            set
            {
                _tabla = value;
                OnPropertyChanged("tabla");
}
        }

        public int numversion
        {
            get
            {
                return _numversion;
            }

            set
            {
                _numversion = value;
                OnPropertyChanged("numversion");
}
        }

        public DateTime fechahora
        {
            get
            {
                return _fechahora;
            }

            set
            {
                _fechahora = value;
                OnPropertyChanged("fechahora");
}
        }

        /// <summary>
        /// Foreign key checked by the empresa getter against the cached company's id.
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
                // The cached company is returned without a load when the helper reports no load is
                // needed.
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID))
                {
                    return _empresa;
                }
                // The loader writes into _empresa through the ref, so the result is cached for
                // later reads.
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            // Plain field write with no change event and no update of empresaID.
            set { _empresa = value; }
        }

        #endregion
}

#endregion
}
