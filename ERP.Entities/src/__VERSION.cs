/*
 * Holds one row of id, schemaversion, dateupdated, versionerp and isbeta as BindableBase
 * properties that write a private field and then call OnPropertyChanged. It has no navigation
 * properties, so the loader delegate stored by the second constructor is never read in this class.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.ComponentModel.DataAnnotations;

#region Implementation

    /// <summary>
    /// Una entidad POCO para __VERSION usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class __VERSION : BindableBase
    {
        #region Fields

        private int _id;
        private int _schemaversion;
        /// <summary>
        /// dateupdated is non-nullable, so an unset instance reports DateTime.MinValue rather than
        /// no date.
        /// </summary>
        private DateTime _dateupdated;
        /// <summary>
        /// versionerp is a string and schemaversion an int; nothing here checks that they agree or
        /// derives one from the other.
        /// </summary>
        private string _versionerp;
        private bool _isbeta;

        #endregion

        #region Constructors

        public __VERSION()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public __VERSION(
            Action<object, string> lazyLoader)
            : this()
        {
            // Runs after the empty this() constructor; without this overload LazyLoader remains
            // null.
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
                // Notifies even when the value is unchanged, since no comparison precedes
                // OnPropertyChanged; the name string must match the property for bindings to
                // update.
                _id = value;
                OnPropertyChanged("id");
}
        }

        public int schemaversion
        {
            get
            {
                return _schemaversion;
            }

            set
            {
                _schemaversion = value;
                OnPropertyChanged("schemaversion");
}
        }

        public DateTime dateupdated
        {
            get
            {
                return _dateupdated;
            }

            set
            {
                _dateupdated = value;
                OnPropertyChanged("dateupdated");
}
        }

        public string versionerp
        {
            get
            {
                return _versionerp;
            }

            set
            {
                _versionerp = value;
                OnPropertyChanged("versionerp");
}
        }

        public bool isbeta
        {
            get
            {
                return _isbeta;
            }

            set
            {
                _isbeta = value;
                // Passing the lowercase name keeps the notification in step with the lowercase
                // property.
                OnPropertyChanged("isbeta");
}
        }

        #endregion
}

#endregion
}
