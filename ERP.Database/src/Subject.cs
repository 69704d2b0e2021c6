/*
 * Points at one record of some table by holding a table id and a record id, with a type chosen
 * through a ComboBoxItem, and collects the pallet movements related to it. Scalar setters forward
 * to the inherited SetProperty, and the constructor starts the movements as an empty
 * ObservableCollection.
 */
namespace ERP.Database
{
    using System;
    
    public class Subject : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }
        
        private int _typeId;
    
        public int TypeId
        {
            get => _typeId;
            set => SetProperty(ref _typeId, value, nameof(TypeId));
        }
        
        private int _tableId;
    
        public int TableId
        {
            get => _tableId;
            set => SetProperty(ref _tableId, value, nameof(TableId));
        }
        
        private int _tableRecordId;
    
        /// <summary>
        /// TableRecordId has no navigation property, so nothing here checks that the record exists
        /// in the table named by TableId; only the pair together identifies the target.
        /// </summary>
        public int TableRecordId
        {
            get => _tableRecordId;
            set => SetProperty(ref _tableRecordId, value, nameof(TableRecordId));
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
    
        public Subject()
        {
            IsDeleted = false;
            // Creating the collection here means a new Subject never exposes a null
            // PalletMovements unless something later assigns null through the public setter.
            this.PalletMovements = new System.Collections.ObjectModel.ObservableCollection<PalletMovement>();
        }
    
        public virtual Table Table { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<PalletMovement> PalletMovements { get; set; }
    }
}
