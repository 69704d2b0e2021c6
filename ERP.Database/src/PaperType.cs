using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Representa un tipo de papel o flauta utilizado en la fabricación.
    /// Incluye su identificación interna y externa, descripción, gramaje, color y fecha de creación/actualización.
    /// </summary>
    public class PaperType : BaseEntity
    {
        /// <summary>
        /// Grammage and ActualGrammage are whole numbers, so any fractional measurement is lost
        /// before it is stored here.
        /// </summary>
        private int _id;
        private string _code;
        private string _externalCode;
        private string _description;
        private int _grammage;
        private int _actualGrammage;
        private decimal _sct;
        private int _colorId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        private decimal? _thickness;
        private int? _fatherPaperTypeId;
        private int? _warehousePaperTypeId;
        private decimal? _cobb;
        private bool _hasCertification;
        private decimal? _recycledPercentage;

        /// <summary>Identificador único del tipo de papel.</summary>
        public override int Id { get => _id; set => this.SetProperty(ref _id, value); }

        /// <summary>Código interno del papel.</summary>
        public string Code { get => _code; set => this.SetProperty(ref _code, value); }

        /// <summary>Código externo o referencia del fabricante.</summary>
        public string ExternalCode { get => _externalCode; set => this.SetProperty(ref _externalCode, value); }

        /// <summary>Descripción del tipo de papel.</summary>
        public string Description { get => _description; set => this.SetProperty(ref _description, value); }

        /// <summary>Gramaje teórico del papel en gramos por metro cuadrado (g/m²).</summary>
        public int Grammage { get => _grammage; set => this.SetProperty(ref _grammage, value); }

        /// <summary>Gramaje real medido del papel en gramos por metro cuadrado (g/m²).</summary>
        public int ActualGrammage { get => _actualGrammage; set => this.SetProperty(ref _actualGrammage, value); }

        /// <summary>Valor SCT (Short Span Compression Test) de resistencia del papel.</summary>
        public decimal Sct { get => _sct; set => this.SetProperty(ref _sct, value); }

        /// <summary>Identificador del color asociado al papel.</summary>
        public int ColorId { get => _colorId; set => this.SetProperty(ref _colorId, value); }

        /// <summary>Indicador lógico de si el registro ha sido eliminado.</summary>
        public override bool IsDeleted { get => _isDeleted; set => this.SetProperty(ref _isDeleted, value); }

        /// <summary>Fecha de creación del registro.</summary>
        public override System.DateTime CreatedAt { get => _createdAt; set => this.SetProperty(ref _createdAt, value); }

        /// <summary>Fecha de última actualización del registro.</summary>
        public override System.DateTime UpdatedAt { get => _updatedAt; set => this.SetProperty(ref _updatedAt, value); }
        /// <summary>
        /// Thickness, Cobb and RecycledPercentage are nullable, so null means no value given and is
        /// distinct from zero.
        /// </summary>
        public decimal? Thickness { get => _thickness; set => this.SetProperty(ref _thickness, value); }
        /// <summary>
        /// Optional self-reference to another paper type; null means this type has no parent.
        /// </summary>
        public int? FatherPaperTypeId { get => _fatherPaperTypeId; set => this.SetProperty(ref _fatherPaperTypeId, value); }
        /// <summary>
        /// Optional self-reference to the paper type used on the warehouse side; null means none is
        /// set.
        /// </summary>
        public int? WarehousePaperTypeId { get => _warehousePaperTypeId; set => this.SetProperty(ref _warehousePaperTypeId, value); }
        public decimal? Cobb { get => _cobb; set => this.SetProperty(ref _cobb, value); }
        public bool HasCertification { get => _hasCertification; set => this.SetProperty(ref _hasCertification, value); }
        public decimal? RecycledPercentage { get => _recycledPercentage; set => this.SetProperty(ref _recycledPercentage, value); }

        #region Comandos y Validaciones

        /// <summary>
        /// Inicializa una nueva instancia de <see cref="PaperType"/> con valores por defecto.
        /// </summary>
        public PaperType()
        {
            this.IsDeleted = false;
            // The certification flag is written explicitly so that the change is reported, even
            // though it matches the field default.
            this.HasCertification = false;
            // Both collections are created up front, so callers can add items at once without
            // checking for null.
            this.PaperTechnicalData = new ObservableCollection<PaperTechnicalData>();
            this.PaperTypeProductRanges = new ObservableCollection<PaperTypeProductRange>();
        }

        #endregion
        #region Relaciones
        public virtual ObservableCollection<PaperTechnicalData> PaperTechnicalData { get; set; }
        public virtual ObservableCollection<PaperTypeProductRange> PaperTypeProductRanges { get; set; }
        /// <summary>
        /// Navigation for the colour chosen through ColorId, as a combo box item.
        /// </summary>
        public virtual ComboBoxItem ColorIdComboBoxItem { get; set; }
        public virtual PaperType FatherPaperType { get; set; }
        public virtual PaperType WarehousePaperType { get; set; }
        #endregion
    }
}
