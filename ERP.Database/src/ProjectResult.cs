/*
 * Holds one project result record (integer id, code, description and status id, plus a deleted
 * flag and creation and update timestamps). Every setter except the combo box item passes its
 * backing field by reference to the inherited SetProperty rather than assigning it directly.
 */
using System;

namespace ERP.Database
{
    public class ProjectResult : BaseEntity
    {
        // Entity properties
        private int _id;
        private String _code;
        private String _description;
        private int _statusId;
        private Boolean _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        
        public ProjectResult()
        {
            // New records start as not deleted, and this assignment goes through the overridden
            // setter and so through SetProperty as well.
            IsDeleted = false;
        }
        
        
        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }
        public String Code {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }
        public String Description {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }
        /// <summary>
        /// This class does not keep the integer in step with StatusIdComboBoxItem.
        /// </summary>
        public int StatusId {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        // Record control properties

        public override bool IsDeleted {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }
        public override DateTime CreatedAt {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }
        public override DateTime UpdatedAt {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// This is an auto-property, so setting it bypasses SetProperty and leaves StatusId
        /// unchanged.
        /// </summary>
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; } 
    }
}
