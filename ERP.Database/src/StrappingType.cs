/*
 * Describes a strapping type by a code, an external code and a description. It overrides the
 * shared id, soft-delete flag and timestamps from BaseEntity, and it routes every setter through
 * SetProperty.
 */
namespace ERP.Database
{
    using System;
    
    public class StrappingType : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }

        private string _code;
    
        /// <summary>
        /// Code, ExternalCode and Description are plain strings with no checks here, so this class
        /// accepts null, empty and duplicate values.
        /// </summary>
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value, nameof(Code));
        }

        private string _externalCode;
    
        public string ExternalCode
        {
            get => _externalCode;
            set => SetProperty(ref _externalCode, value, nameof(ExternalCode));
        }

        private string _description;
    
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value, nameof(Description));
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
    
        public StrappingType()
        {
            // New strapping types start not deleted, set through the property so that SetProperty
            // handles it like any other change.
            IsDeleted = false;
        }
    }
}
