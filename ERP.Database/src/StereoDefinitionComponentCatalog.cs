/*
 * Holds the ValuePerCm2 for one TypeId within a stereo definition catalog. It links back to the
 * owning catalog both by StereoDefinitionCatalogId and by navigation property. Its scalar setters
 * go through SetProperty from BaseEntity.
 */
namespace ERP.Database
{
    /// <summary>
    /// Catálogo de componentes de una definición estéreo.
    /// </summary>
    public class StereoDefinitionComponentCatalog : BaseEntity
    {
        private int _id;

        private int _stereoDefinitionCatalogId;
        private int _typeId;
        /// <summary>
        /// Decimal stores the value in base ten, so amounts such as 0.1 are held exactly instead of
        /// with binary floating-point rounding.
        /// </summary>
        private decimal _valuePerCm2;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        public StereoDefinitionComponentCatalog()
        {
            IsDeleted = false;
        }

        public override int Id { get => _id; set => SetProperty(ref _id, value); }
        public int StereoDefinitionCatalogId { get => _stereoDefinitionCatalogId; set => SetProperty(ref _stereoDefinitionCatalogId, value); }
        public int TypeId { get => _typeId; set => SetProperty(ref _typeId, value); }
        public decimal ValuePerCm2 { get => _valuePerCm2; set => SetProperty(ref _valuePerCm2, value); }
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
        public override System.DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public override System.DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }
        public virtual StereoDefinitionCatalog StereoDefinitionCatalog { get; set; }
        /// <summary>
        /// This class does not tie it to TypeId, so each one has to be set separately.
        /// </summary>
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
