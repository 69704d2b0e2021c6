/*
 * Joins one subcontractor work to one machine; a SubcontractorWork reaches its machines through a
 * collection of these rows. The ids and the BaseEntity members follow the same SetProperty pattern
 * as the other entities, and the virtual navigation properties carry the two related objects.
 */
namespace ERP.Database
{
    using System;
    
    public class SubcontractorWorkMachine : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }
        
        private int _subcontractorWorkId;
    
        /// <summary>
        /// SubcontractorWorkId and MachineId are non-nullable ints, so both ends are required; an
        /// unset row holds 0 for each.
        /// </summary>
        public int SubcontractorWorkId
        {
            get => _subcontractorWorkId;
            set => SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId));
        }
        
        private int _machineId;
    
        public int MachineId
        {
            get => _machineId;
            set => SetProperty(ref _machineId, value, nameof(MachineId));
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
    
        public SubcontractorWorkMachine()
        {
            // New join rows start not deleted, assigned through the setter so that SetProperty
            // sees it.
            IsDeleted = false;
        }
    
        public virtual SubcontractorWork SubcontractorWork { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
