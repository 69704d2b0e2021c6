/*
 * Stores one typed value per square metre against a stereo definition catalog entry. Each setter
 * forwards the backing field, value and property name to the inherited SetProperty. The type is
 * exposed both as the integer TypeId and as a ComboBoxItem navigation property.
 */
namespace ERP.Database
{
    using System;
    
    public class StereoDefinitionPreAssemblyCatalog : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }
        
        private int _stereoDefinitionCatalogId;
    
        public int StereoDefinitionCatalogId
        {
            get => _stereoDefinitionCatalogId;
            set => SetProperty(ref _stereoDefinitionCatalogId, value, nameof(StereoDefinitionCatalogId));
        }
        
        private int _typeId;
    
        public int TypeId
        {
            get => _typeId;
            set => SetProperty(ref _typeId, value, nameof(TypeId));
        }
        
        private decimal _valuePerM2;
    
        /// <summary>
        /// ValuePerM2 is a non-nullable decimal, so an unset row holds 0 rather than no value, and
        /// code reading it cannot tell the two apart.
        /// </summary>
        public decimal ValuePerM2
        {
            get => _valuePerM2;
            set => SetProperty(ref _valuePerM2, value, nameof(ValuePerM2));
        }
        
        private bool _isDeleted;
    
        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value, nameof(IsDeleted));
        }
        
        private System.DateTime _createdAt;
    
        public override System.DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value, nameof(CreatedAt));
        }
        
        private System.DateTime _updatedAt;
    
        public override System.DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value, nameof(UpdatedAt));
        }
    
        public StereoDefinitionPreAssemblyCatalog()
        {
            IsDeleted = false;
        }
    
        /// <summary>
        /// StereoDefinitionCatalogId and this navigation property are separate members; setting one
        /// does not update the other anywhere in this class.
        /// </summary>
        public virtual StereoDefinitionCatalog StereoDefinitionCatalog { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
