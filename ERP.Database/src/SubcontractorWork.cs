/*
 * Holds a work item identified by code and description. It has optional links to a supplier, a
 * plant, and purchase and sales product categories, plus a lead time and two child collections:
 * machines reached through SubcontractorWorkMachine rows, and passive charges. The constructor
 * fills both collections with empty ObservableCollection instances, so callers can add items at
 * once. Every scalar setter hands its backing field, value and name to the inherited SetProperty.
 */
namespace ERP.Database
{
    using System;
    
    public class SubcontractorWork : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }

        private string _code;
    
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value, nameof(Code));
        }

        private string _description;
    
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value, nameof(Description));
        }

        private System.Nullable<int> _supplierId;
    
        /// <summary>
        /// SupplierId, PlantId and both category ids are nullable, so the work can exist without
        /// any of those links.
        /// </summary>
        public System.Nullable<int> SupplierId
        {
            get => _supplierId;
            set => SetProperty(ref _supplierId, value, nameof(SupplierId));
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

        private System.Nullable<int> _plantId;
    
        public System.Nullable<int> PlantId
        {
            get => _plantId;
            set => SetProperty(ref _plantId, value, nameof(PlantId));
        }

        private int _leadTime;
    
        /// <summary>
        /// LeadTime is a plain int with no unit or range check here; it starts at 0, and negative
        /// values are accepted.
        /// </summary>
        public int LeadTime
        {
            get => _leadTime;
            set => SetProperty(ref _leadTime, value, nameof(LeadTime));
        }

        private System.Nullable<int> _purchaseProductCategoryId;
    
        public System.Nullable<int> PurchaseProductCategoryId
        {
            get => _purchaseProductCategoryId;
            set => SetProperty(ref _purchaseProductCategoryId, value, nameof(PurchaseProductCategoryId));
        }

        private System.Nullable<int> _salesProductCategoryId;
    
        public System.Nullable<int> SalesProductCategoryId
        {
            get => _salesProductCategoryId;
            set => SetProperty(ref _salesProductCategoryId, value, nameof(SalesProductCategoryId));
        }

        public SubcontractorWork()
        {
            IsDeleted = false;
            // Setting LeadTime to 0 repeats the int default, but it routes the value through
            // SetProperty like the other starting values.
            LeadTime = 0;
            // Both collections are created here, so they are never null on a new instance; their
            // public setters can still replace them, and ObservableCollection raises
            // CollectionChanged when items are added or removed.
            SubcontractorWorkMachines = new System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkMachine>();
            PassiveCharges = new System.Collections.ObjectModel.ObservableCollection<PassiveCharge>();
        }

        public virtual System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkMachine> SubcontractorWorkMachines { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual Plant Plant { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<PassiveCharge> PassiveCharges { get; set; }
        /// <summary>
        /// The purchase and sales categories are both ProductCategory and are told apart only by
        /// which id and navigation property holds them.
        /// </summary>
        public virtual ProductCategory PurchaseProductCategory { get; set; }
        public virtual ProductCategory SalesProductCategory { get; set; }
    }
}
