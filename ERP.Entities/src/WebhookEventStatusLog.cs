namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;

#region Implementation

    /// <summary>
    /// Una entidad POCO para WebhookEventStatusLog usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class WebhookEventStatusLog : BindableBase
    {
        #region Fields

        /// <summary>
        /// One log line for a webhook event. Status and Message record the outcome for the row
        /// given by RecordId.
        /// </summary>
        private int _Id;
        private int _TenantId;
        /// <summary>
        /// Foreign key to the parent event, compared by the navigation getter with the loaded
        /// event's Id.
        /// </summary>
        private int _WebhookEventStatusId;
        private int _Status;
        /// <summary>
        /// Id of the affected record as a plain int, so records with text or long keys cannot be
        /// put here.
        /// </summary>
        private int _RecordId;
        private string _Message;
        private WebhookEventStatus _WebhookEventStatus;

        #endregion

        #region Constructors

        /// <summary>
        /// Without a loader, the parent event can only be set by hand.
        /// </summary>
        public WebhookEventStatusLog()
        {
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public WebhookEventStatusLog(
            Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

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
                _Id = value;
                OnPropertyChanged("Id");
}
        }

        public int TenantId
        {
            get
            {
                return _TenantId;
            }

            set
            {
                _TenantId = value;
                OnPropertyChanged("TenantId");
}
        }

        public int WebhookEventStatusId
        {
            get
            {
                return _WebhookEventStatusId;
            }

            set
            {
                _WebhookEventStatusId = value;
                OnPropertyChanged("WebhookEventStatusId");
}
        }

        public int Status
        {
            get
            {
                return _Status;
            }

            set
            {
                _Status = value;
                OnPropertyChanged("Status");
}
        }

        public int RecordId
        {
            get
            {
                return _RecordId;
            }

            set
            {
                _RecordId = value;
                OnPropertyChanged("RecordId");
}
        }

        public string Message
        {
            get
            {
                return _Message;
            }

            set
            {
                _Message = value;
                OnPropertyChanged("Message");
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
        public virtual WebhookEventStatus WebhookEventStatus
        {
            get
            {
                // The cached parent is returned when the helper says it still matches
                // WebhookEventStatusId.
                if (!ShoudLoadNavigationProperty<int?, int>(_WebhookEventStatus?.Id, WebhookEventStatusId))
                {
                    return _WebhookEventStatus;
                }
                // Loads the parent and caches it in _WebhookEventStatus through the ref.
                return LazyLoader.Load(this, ref _WebhookEventStatus, "WebhookEventStatus");
            }
            // Changing the parent here neither updates WebhookEventStatusId nor raises a change
            // event.
            set { _WebhookEventStatus = value; }
        }

        #endregion
}

#endregion
}
