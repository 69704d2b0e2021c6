namespace ERP.Database
{
    /// <summary>
    /// Representa una entrada en el catálogo de costes de papel (PaperType).
    /// Controla los precios por distintos catálogos A-D y la ventana de vigencia de los mismos.
    /// </summary>
    public class PaperTypeCatalog : BaseEntity
    {
        /// <summary>
        /// The effective and expiration dates are non-nullable, so an open-ended validity window
        /// cannot be stored as null.
        /// </summary>
        private int _id;
        private System.DateTime _effectiveDate;
        private System.DateTime _expirationDate;
        private int _paperTypeId;
        /// <summary>
        /// Each catalogue cost A to D is nullable, so a catalogue can be left without a price for
        /// this paper type.
        /// </summary>
        private decimal? _costCatalogA;
        private decimal? _costCatalogB;
        private decimal? _costCatalogC;
        private decimal? _costCatalogD;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        /// <summary>
        /// CostRate is non-nullable and the constructor sets it to 1, so a new record does not zero
        /// out any product it is multiplied into.
        /// </summary>
        private decimal _costRate;

        /// <summary>Identificador único del registro.</summary>
        public override int Id { get => _id; set => SetProperty(ref _id, value); }

        /// <summary>Fecha a partir de la cual la tarifa es válida.</summary>
        public System.DateTime EffectiveDate { get => _effectiveDate; set => SetProperty(ref _effectiveDate, value); }

        /// <summary>Fecha hasta la cual la tarifa es válida.</summary>
        public System.DateTime ExpirationDate { get => _expirationDate; set => SetProperty(ref _expirationDate, value); }

        /// <summary>Identificador del tipo de papel.</summary>
        public int PaperTypeId { get => _paperTypeId; set => SetProperty(ref _paperTypeId, value); }

        /// <summary>Coste unitario según el Catálogo A.</summary>
        public decimal? CostCatalogA { get => _costCatalogA; set => SetProperty(ref _costCatalogA, value); }

        /// <summary>Coste unitario según el Catálogo B.</summary>
        public decimal? CostCatalogB { get => _costCatalogB; set => SetProperty(ref _costCatalogB, value); }

        /// <summary>Coste unitario según el Catálogo C.</summary>
        public decimal? CostCatalogC { get => _costCatalogC; set => SetProperty(ref _costCatalogC, value); }

        /// <summary>Coste unitario según el Catálogo D.</summary>
        public decimal? CostCatalogD { get => _costCatalogD; set => SetProperty(ref _costCatalogD, value); }

        /// <summary>Indicador lógico de si el registro ha sido eliminado.</summary>
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }

        /// <summary>Fecha de creación del registro.</summary>
        public override System.DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }

        /// <summary>Fecha de última actualización del registro.</summary>
        public override System.DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }

        /// <summary>Tipo de cambio/tasa de coste aplicada al registro.</summary>
        public decimal CostRate { get => _costRate; set => SetProperty(ref _costRate, value); }

        #region Comandos y Validaciones

        /// <summary>
        /// Inicializa una nueva instancia de <see cref="PaperTypeCatalog"/> con valores por defecto.
        /// </summary>
        public PaperTypeCatalog()
        {
            this.IsDeleted = false;
            // Default of 1, for example 1 × a cost of 0.45 leaves 0.45.
            this.CostRate = 1;
        }

        #endregion
        #region Relaciones
        public virtual PaperType PaperType { get; set; }
        #endregion
    }
}
