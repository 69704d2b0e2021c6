/*
 * Links one stereo definition to one machine by holding both ids, with virtual navigation
 * properties for the two related objects. As in the sibling entities, every setter passes its
 * backing field, value and name to the inherited SetProperty, and the four BaseEntity members are
 * overridden so that code using the base type sees these fields.
 */
namespace ERP.Database
{
    using System;
    
    public class StereoDefinitionMachine : BaseEntity
    {
        private int _id;
    
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(Id));
        }
        
        private int _stereoDefinitionId;
    
        /// <summary>
        /// Both ids are non-nullable ints, so a link with an unset end holds 0 there rather than no
        /// value.
        /// </summary>
        public int StereoDefinitionId
        {
            get => _stereoDefinitionId;
            set => SetProperty(ref _stereoDefinitionId, value, nameof(StereoDefinitionId));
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

        public StereoDefinitionMachine()
        {
            // A new link starts not deleted; because this goes through the setter, SetProperty
            // sees the assignment as well.
            IsDeleted = false;
        }

        public virtual StereoDefinition StereoDefinition { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
