/*
 * Holds a configuration row of CompanyId, TableType, ChangeOperation and WebhookUrl as properties
 * backed by private fields, each assignment reported through OnPropertyChanged from BindableBase.
 * The optional constructor argument stores a loader delegate, though this class has no navigation
 * property that reads it.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;

#region Implementation

    /// <summary>
    /// Una entidad POCO para WebhookConfiguration usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class WebhookConfiguration : BindableBase
    {
        #region Fields

        /// <summary>
        /// Backing fields; set them only through the properties, or listeners miss the change
        /// notification.
        /// </summary>
        private int _Id;
        private int _CompanyId;
        private int _TableType;
        private string _ChangeOperation;
        private string _WebhookUrl;

        #endregion

        #region Constructors

        public WebhookConfiguration()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public WebhookConfiguration(
            Action<object, string> lazyLoader)
            : this()
        {
            // The chained this() runs first and the delegate is stored afterwards; with the
            // parameterless constructor LazyLoader stays null.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        /// <summary>
        /// Private and written only by the constructor above; nothing in this class reads it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Property change notification + Change tracking

        public int Id
        {
            get
            {
                return _Id;
            }

            set
            {
                // The setter assigns and notifies without comparing to the old value, so assigning
                // the same value still raises a notification; the string passed must match the
                // property name.
                _Id = value;
                OnPropertyChanged("Id");
}
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }

            set
            {
                _CompanyId = value;
                OnPropertyChanged("CompanyId");
}
        }

        public int TableType
        {
            get
            {
                return _TableType;
            }

            set
            {
                _TableType = value;
                OnPropertyChanged("TableType");
}
        }

        public string ChangeOperation
        {
            get
            {
                return _ChangeOperation;
            }

            set
            {
                _ChangeOperation = value;
                OnPropertyChanged("ChangeOperation");
}
        }

        public string WebhookUrl
        {
            get
            {
                return _WebhookUrl;
            }

            set
            {
                // Any string, including null or empty, is accepted; no URL format check happens
                // here.
                _WebhookUrl = value;
                OnPropertyChanged("WebhookUrl");
}
        }

#endregion
}

#endregion
}
