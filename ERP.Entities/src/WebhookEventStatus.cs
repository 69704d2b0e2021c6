/*
 * Holds one status row for a webhook event, with retry count, response details and a collection of
 * related WebhookEventStatusLog rows. Scalar properties write a private field and then call
 * OnPropertyChanged with their own name; the collection property instead goes through
 * LazyLoader.Load, and its setter raises no notification. The parameterless constructor fills the
 * collection with an empty HashSet, and the loader constructor chains to it before storing the
 * delegate, so the set exists before any loader is attached.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

#region Implementation

    /// <summary>
    /// Una entidad POCO para WebhookEventStatus usando el contexto de datos "_ERP_Data_SAPEntities".
    /// </summary>
    public class WebhookEventStatus : BindableBase
    {
        #region Fields

        private int _Id;
        private int _TenantId;
        private DateTime _CreatedAt;
        private int _TableId;
        private string _ChangeOperation;
        private string _WebhookUrl;
        private int _Status;
        /// <summary>
        /// _ProcessedAt is nullable so an event can carry no processed time, while _CreatedAt is a
        /// non-nullable DateTime that stays DateTime.MinValue if never set.
        /// </summary>
        private DateTime? _ProcessedAt;
        private string _ResponseCode;
        private string _ResponseContent;
        private int _RetryCount;
        /// <summary>
        /// Assigned only through the collection property's setter, which raises no
        /// OnPropertyChanged.
        /// </summary>
        private ICollection<WebhookEventStatusLog> _Webhookeventstatuslogs;

        #endregion

        #region Constructors

        public WebhookEventStatus()
        {
            // Assigning through the property setter puts an empty HashSet in place, so a new
            // instance can take logs without a null field; reads still pass through
            // LazyLoader.Load.
            Webhookeventstatuslogs = new HashSet<WebhookEventStatusLog>();
        }

        /// <summary>
        /// Construye una nueva instancia habilitada para la carga directa.
        /// </summary>
        /// <param name="lazyLoader">
        /// El método que se usará para cargar propiedades de navegación
        /// difíciles de usar o carga directa.
        /// </param>
        public WebhookEventStatus(
            Action<object, string> lazyLoader)
            : this()
        {
            // Runs after this(), so the HashSet already exists when the delegate is stored; with
            // the parameterless constructor LazyLoader stays null.
            LazyLoader = lazyLoader;
        }

        #endregion

        #region Lazy Loading Loader

        /// <summary>
        /// Private and set only by the constructor; the collection getter passes it to the Load
        /// extension together with the field by ref, which allows Load to assign the field.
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
                // No comparison precedes the notification, so setting the same value still
                // notifies; the name string must match the property for bindings to update.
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

        public DateTime CreatedAt
        {
            get
            {
                return _CreatedAt;
            }

            set
            {
                _CreatedAt = value;
                OnPropertyChanged("CreatedAt");
}
        }

        public int TableId
        {
            get
            {
                return _TableId;
            }

            set
            {
                _TableId = value;
                OnPropertyChanged("TableId");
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
                _WebhookUrl = value;
                OnPropertyChanged("WebhookUrl");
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

        public DateTime? ProcessedAt
        {
            get
            {
                return _ProcessedAt;
            }

            set
            {
                _ProcessedAt = value;
                OnPropertyChanged("ProcessedAt");
}
        }

        public string ResponseCode
        {
            get
            {
                return _ResponseCode;
            }

            set
            {
                _ResponseCode = value;
                OnPropertyChanged("ResponseCode");
}
        }

        public string ResponseContent
        {
            get
            {
                return _ResponseContent;
            }

            set
            {
                _ResponseContent = value;
                OnPropertyChanged("ResponseContent");
}
        }

        public int RetryCount
        {
            get
            {
                return _RetryCount;
            }

            set
            {
                // RetryCount is not bounded here; any int, negative included, is accepted and
                // notified.
                _RetryCount = value;
                OnPropertyChanged("RetryCount");
}
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Si la nueva colección se hace null, la colección ya cargada se anulará.
        /// </summary>
        public virtual ICollection<WebhookEventStatusLog> Webhookeventstatuslogs
        {
            // Every read calls Load with the property name as a string, so renaming the property
            // means updating that string too.
            get { return LazyLoader.Load(this, ref _Webhookeventstatuslogs, "Webhookeventstatuslogs"); }
            set { _Webhookeventstatuslogs = value; }
        }

        #endregion
}

#endregion
}
