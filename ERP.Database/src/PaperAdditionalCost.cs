namespace ERP.Database
{
    /// <summary>
    /// Representa los costes adicionales asociados a una definición de flauta (FluteDefinition).
    /// Controla los costes y porcentajes de operaciones extra como el corte (trim), 
    /// la aplicación de almidón (starch) o la colocación de mandril (tube).
    /// </summary>
    public class PaperAdditionalCost : BaseEntity
    {
        /// <summary>
        /// Every property setter goes through SetProperty, so each assignment, including the ones
        /// made in the constructor, takes the base class's change path.
        /// </summary>
        private int _id;
        private int _fluteId;
        private decimal? _trimCost;
        private decimal? _trimPercent;
        private decimal? _starchCost;
        private decimal? _starchPercent;
        private decimal? _tubeCost;
        private decimal? _tubePercent;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        private decimal? _finalTrimCost;
        private decimal? _finalTrimPercent;
        private decimal? _finalStarchCost;
        private decimal? _finalStarchPercent;
        private decimal? _finalTubeCost;
        private decimal? _finalTubePercent;

        /// <summary>Identificador único.</summary>
        public override int Id { get => _id; set => this.SetProperty(ref _id, value); }

        /// <summary>Identificador de la definición de flauta.</summary>
        public int FluteId { get => _fluteId; set => this.SetProperty(ref _fluteId, value); }

        /// <summary>Coste del corte (trim).</summary>
        public decimal? TrimCost { get => _trimCost; set => this.SetProperty(ref _trimCost, value); }

        /// <summary>Porcentaje de corte (trim).</summary>
        public decimal? TrimPercent { get => _trimPercent; set => this.SetProperty(ref _trimPercent, value); }

        /// <summary>Coste de aplicación de almidón.</summary>
        public decimal? StarchCost { get => _starchCost; set => this.SetProperty(ref _starchCost, value); }

        /// <summary>Porcentaje de aplicación de almidón.</summary>
        public decimal? StarchPercent { get => _starchPercent; set => this.SetProperty(ref _starchPercent, value); }

        /// <summary>Coste por colocación de mandril.</summary>
        public decimal? TubeCost { get => _tubeCost; set => this.SetProperty(ref _tubeCost, value); }

        /// <summary>Porcentaje por colocación de mandril.</summary>
        public decimal? TubePercent { get => _tubePercent; set => this.SetProperty(ref _tubePercent, value); }

        /// <summary>Indicador lógico de si el registro ha sido eliminado.</summary>
        public override bool IsDeleted { get => _isDeleted; set => this.SetProperty(ref _isDeleted, value); }

        /// <summary>Fecha de creación del registro.</summary>
        public override System.DateTime CreatedAt { get => _createdAt; set => this.SetProperty(ref _createdAt, value); }

        /// <summary>Fecha de última actualización del registro.</summary>
        public override System.DateTime UpdatedAt { get => _updatedAt; set => this.SetProperty(ref _updatedAt, value); }
        /// <summary>
        /// The Final* values are stored apart from the plain cost and percent fields; nothing in
        /// this class derives one from the other, so each pair must be set on its own.
        /// </summary>
        public decimal? FinalTrimCost { get => _finalTrimCost; set => this.SetProperty(ref _finalTrimCost, value); }
        public decimal? FinalTrimPercent { get => _finalTrimPercent; set => this.SetProperty(ref _finalTrimPercent, value); }
        public decimal? FinalStarchCost { get => _finalStarchCost; set => this.SetProperty(ref _finalStarchCost, value); }
        public decimal? FinalStarchPercent { get => _finalStarchPercent; set => this.SetProperty(ref _finalStarchPercent, value); }
        public decimal? FinalTubeCost { get => _finalTubeCost; set => this.SetProperty(ref _finalTubeCost, value); }
        public decimal? FinalTubePercent { get => _finalTubePercent; set => this.SetProperty(ref _finalTubePercent, value); }

        #region Comandos y Validaciones

        /// <summary>
        /// Inicializa una nueva instancia de <see cref="PaperAdditionalCost"/> con valores por defecto.
        /// </summary>
        public PaperAdditionalCost()
        {
            // The flag is set through the property, so a new instance already reports a value of
            // false rather than leaving it only as the field default.
            this.IsDeleted = false;
        }

        #endregion
        #region Relaciones
        /// <summary>
        /// Navigation to the flute definition that FluteId refers to; it is virtual so Entity
        /// Framework can load it lazily.
        /// </summary>
        public virtual FluteDefinition FluteDefinition { get; set; }
        #endregion
    }
}
