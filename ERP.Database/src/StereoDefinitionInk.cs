/*
 * Holds one ink row of a stereo definition as an entity that tracks changes. Each scalar value
 * lives in a private backing field, and every property setter passes that field by reference, the
 * new value and the property name to the SetProperty method inherited from BaseEntity. Id,
 * IsDeleted, CreatedAt and UpdatedAt override BaseEntity members, so code that works through the
 * base type reads and writes these same fields. The integer ids sit beside virtual navigation
 * properties that carry the related objects, and nothing in this class keeps an id and its object
 * in step.
 */
namespace ERP.Database
{
    using System;
    
    public class StereoDefinitionInk : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            // Passing nameof(Id) rather than a string literal keeps the name handed to SetProperty
            // correct if the property is ever renamed; every setter below follows the same
            // pattern.
            set => SetProperty(ref _id, value, nameof(Id));
        }
        
        private int _stereoDefinitionId;
    
        public int StereoDefinitionId
        {
            get => _stereoDefinitionId;
            set => SetProperty(ref _stereoDefinitionId, value, nameof(StereoDefinitionId));
        }
        
        private int _productId;
    
        public int ProductId
        {
            get => _productId;
            set => SetProperty(ref _productId, value, nameof(ProductId));
        }
        
        private System.Nullable<int> _sequence;
    
        /// <summary>
        /// Sequence, Coverage and the plate and anilox ids are nullable, so a row can hold no value
        /// for them, unlike the required StereoDefinitionId, ProductId and MaterialTypeId; callers
        /// must handle null as well as zero.
        /// </summary>
        public System.Nullable<int> Sequence
        {
            get => _sequence;
            set => SetProperty(ref _sequence, value, nameof(Sequence));
        }
        
        private System.Nullable<decimal> _coverage;
    
        public System.Nullable<decimal> Coverage
        {
            get => _coverage;
            set => SetProperty(ref _coverage, value, nameof(Coverage));
        }
        
        private System.Nullable<int> _printingPlateId;
    
        public System.Nullable<int> PrintingPlateId
        {
            get => _printingPlateId;
            set => SetProperty(ref _printingPlateId, value, nameof(PrintingPlateId));
        }
        
        private System.Nullable<int> _aniloxId;
    
        public System.Nullable<int> AniloxId
        {
            get => _aniloxId;
            set => SetProperty(ref _aniloxId, value, nameof(AniloxId));
        }
        
        private int _materialTypeId;
    
        public int MaterialTypeId
        {
            get => _materialTypeId;
            set => SetProperty(ref _materialTypeId, value, nameof(MaterialTypeId));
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
        
        private System.Nullable<int> _stereoProductId;
    
        public System.Nullable<int> StereoProductId
        {
            get => _stereoProductId;
            set => SetProperty(ref _stereoProductId, value, nameof(StereoProductId));
        }
        
        private System.Nullable<decimal> _sheetCoverageCmq;
    
        public System.Nullable<decimal> SheetCoverageCmq
        {
            get => _sheetCoverageCmq;
            set => SetProperty(ref _sheetCoverageCmq, value, nameof(SheetCoverageCmq));
        }
        
        private System.Nullable<decimal> _pieceCoverageCmq;
    
        public System.Nullable<decimal> PieceCoverageCmq
        {
            get => _pieceCoverageCmq;
            set => SetProperty(ref _pieceCoverageCmq, value, nameof(PieceCoverageCmq));
        }

        public StereoDefinitionInk()
        {
            // This assigns through the property, not the field, so the starting value also goes
            // through SetProperty; false is the bool default, so a new row starts not deleted
            // either way.
            IsDeleted = false;
        }

        public virtual StereoDefinition StereoDefinition { get; set; }
        public virtual Product Product { get; set; }
        /// <summary>
        /// Anilox, PrintingPlate and StereoProduct are all typed as Product, like Product itself,
        /// so four navigation properties on one row can point into the same entity type, each
        /// paired with its own id property.
        /// </summary>
        public virtual Product Anilox { get; set; }
        public virtual Product PrintingPlate { get; set; }
        /// <summary>
        /// The material type is reached as a ComboBoxItem, paired with MaterialTypeId, rather than
        /// through a dedicated type.
        /// </summary>
        public virtual ComboBoxItem MaterialTypeIdComboBoxItem { get; set; }
        public virtual Product StereoProduct { get; set; }
    }
}
