/*
 * Holds one supplier's dated catalog entry for stereo definitions, together with its component
 * catalog rows and pre-assembly catalog rows. Every scalar setter goes through SetProperty from
 * BaseEntity, while the two child collections are plain auto-properties created empty in the
 * constructor.
 */
namespace ERP.Database
{
    public class StereoDefinitionCatalog : BaseEntity
    {
        private int _id;
        private int _supplierId;
        /// <summary>
        /// Both dates are non-nullable, so one left unset reads as DateTime.MinValue; no ordering
        /// between them is enforced here.
        /// </summary>
        private System.DateTime _effectiveDate;
        private System.DateTime _expirationDate;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;

        public StereoDefinitionCatalog()
        {
            IsDeleted = false;
            // Creating the collections here lets callers Add to a fresh instance at once, though
            // the public setters below can still replace them.
            StereoDefinitionComponentCatalogs = new System.Collections.ObjectModel.ObservableCollection<StereoDefinitionComponentCatalog>();
            StereoDefinitionPreAssemblyCatalogs = new System.Collections.ObjectModel.ObservableCollection<StereoDefinitionPreAssemblyCatalog>();
        }

        public override int Id { get => _id; set => SetProperty(ref _id, value); }
        public int SupplierId { get => _supplierId; set => SetProperty(ref _supplierId, value); }
        public System.DateTime EffectiveDate { get => _effectiveDate; set => SetProperty(ref _effectiveDate, value); }
        public System.DateTime ExpirationDate { get => _expirationDate; set => SetProperty(ref _expirationDate, value); }
        public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
        public override System.DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public override System.DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }
        public virtual System.Collections.ObjectModel.ObservableCollection<StereoDefinitionComponentCatalog> StereoDefinitionComponentCatalogs { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<StereoDefinitionPreAssemblyCatalog> StereoDefinitionPreAssemblyCatalogs { get; set; }
    }
}
