namespace ERP.Database
{
    /// <summary>
    /// Representa una petición de autodocumento para el almacén (WMS).
    /// Permite gestionar solicitudes automáticas de notificaciones y procesamiento de estados en el sistema.
    /// </summary>
    public class WMSAutoDocRequest : BaseEntity
    {
        private int _id;
        private int _applicantUserId;
        private string _requestType;
        private int _tableRecordId;
        private bool _read;
        private bool _processed;
        private bool _pending;
        private string _errorMessage;
        private string _attachmentPath;
        private string _note;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        /// <summary>
        /// Identificador único de la petición de autodocumento.
        /// </summary>
        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }

        /// <summary>
        /// Identificador del usuario solicitante.
        /// </summary>
        public int ApplicantUserId { get { return _applicantUserId; } set { this.SetProperty(ref _applicantUserId, value); } }

        /// <summary>
        /// Tipo de solicitud de autodocumento.
        /// </summary>
        public string RequestType
        {
            // RequestType may carry a deposit code after '#', in the form "type#code".
            // ParsedRequestType and DepositCode split it.
            get { return _requestType; }
            set
            {
                this.SetProperty(ref _requestType, value);
            }
        }

        public string ParsedRequestType
        {
            get
            {
                // Throws NullReferenceException when RequestType is null.
                if (this.RequestType.Contains("#"))
                {
                    // Returns the text before the first '#'. For example, "IN#D01" gives "IN", and
                    // "#D01" gives an empty string.
                    return this.RequestType.Split('#')[0];
                }
                return RequestType;
            }
        }

        public string DepositCode
        {
            get
            {
                // Also throws when RequestType is null.
                if (this.RequestType.Contains("#"))
                {
                    // Returns only the segment between the first and second '#'. For example,
                    // "IN#D01#X" gives "D01", and "IN#" gives an empty string.
                    return this.RequestType.Split('#')[1];
                }

                // With no '#' present, the deposit code is empty rather than null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Identificador del registro de la tabla asociada a la petición.
        /// </summary>
        public int TableRecordId { get { return _tableRecordId; } set { this.SetProperty(ref _tableRecordId, value); } }

        /// <summary>
        /// Indica si la petición ha sido leída por el usuario.
        /// </summary>
        public bool Read { get { return _read; } set { this.SetProperty(ref _read, value); } }

        /// <summary>
        /// Indica si la petición ha sido procesada correctamente.
        /// </summary>
        public bool Processed { get { return _processed; } set { this.SetProperty(ref _processed, value); } }

        /// <summary>
        /// Indica si la petición está pendiente de procesar.
        /// </summary>
        public bool Pending { get { return _pending; } set { this.SetProperty(ref _pending, value); } }

        /// <summary>
        /// Mensaje de error devuelto por el sistema en caso de fallo al procesar la petición.
        /// </summary>
        public string ErrorMessage { get { return _errorMessage; } set { this.SetProperty(ref _errorMessage, value); } }

        /// <summary>
        /// Ruta del archivo adjunto asociado a la petición.
        /// </summary>
        public string AttachmentPath { get { return _attachmentPath; } set { this.SetProperty(ref _attachmentPath, value); } }

        /// <summary>
        /// Nota informativa registrada por el usuario o generada por el sistema.
        /// </summary>
        public string Note { get { return _note; } set { this.SetProperty(ref _note, value); } }

        /// <summary>
        /// Indicador lógico de si la petición ha sido eliminada. 
        /// Valor por defecto: false.
        /// </summary>
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }

        /// <summary>
        /// Fecha y hora de creación del registro.
        /// </summary>
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }

        /// <summary>
        /// Fecha y hora de última actualización del registro.
        /// </summary>
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }

        /// <summary>
        /// Constructor por defecto, inicializa propiedades booleanas.
        /// </summary>
        public WMSAutoDocRequest()
        {
            // All state flags start false, so a new request is neither read, processed nor pending
            // until a caller sets them.
            this.Read = false;
            this.Processed = false;
            this.Pending = false;
            this.IsDeleted = false;
        }
    }
}
