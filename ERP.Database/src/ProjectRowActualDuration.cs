/*
 * Records one entry of actual time spent on a project row. The entry stores who worked
 * (EmployeeId), when (Date, StartTime, EndTime) and how long (Duration), plus whether the entry
 * was edited and why. Each property stores its value through SetProperty. The entry points back to
 * its ProjectRow both by ProjectRowId and by a navigation property.
 */
using System;


namespace ERP.Database
{
    public class ProjectRowActualDuration : BaseEntity
    {
        private int _id;
        public override int Id
        {
            get
            {
                return _id;
            }
            set
            {
                SetProperty(ref _id, value);
            }
        }

        private int _projectRowId;
        /// <summary>
        /// ProjectRowId is non-nullable, so every time entry belongs to exactly one row.
        /// </summary>
        public int ProjectRowId
        {
            get
            {
                return _projectRowId;
            }
            set
            {
                SetProperty(ref _projectRowId, value);
            }
        }

        private int? _duration;
        /// <summary>
        /// Duration, StartTime, EndTime and Date are all nullable and independent of each other.
        /// Nothing here computes Duration from the two times or checks that EndTime comes after
        /// StartTime, so a caller that changes one of them must keep the others consistent.
        /// </summary>
        public int? Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                SetProperty(ref _duration, value);
            }
        }

        private DateTime? _startTime;
        public DateTime? StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                SetProperty(ref _startTime, value);
            }
        }

        private DateTime? _endTime;
        public DateTime? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                SetProperty(ref _endTime, value);
            }
        }

        private DateTime? _date;
        public DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                SetProperty(ref _date, value);
            }
        }

        private int _employeeId;
        /// <summary>
        /// Unlike the nullable EmployeeId on ProjectRow, this EmployeeId is a non-nullable int, so
        /// an unset value reads as 0.
        /// </summary>
        public int EmployeeId
        {
            get
            {
                return _employeeId;
            }
            set
            {
                SetProperty(ref _employeeId, value);
            }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                SetProperty(ref _isDeleted, value);
            }
        }

        private System.DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                SetProperty(ref _createdAt, value);
            }
        }

        private System.DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get
            {
                return _updatedAt;
            }
            set
            {
                SetProperty(ref _updatedAt, value);
            }
        }

        private bool _isEdited;
        /// <summary>
        /// IsEdited, EditingReasonId and EditingReasonText are set independently. No rule here
        /// requires a reason when IsEdited is true, or clears the reason when it is false.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return _isEdited;
            }
            set
            {
                SetProperty(ref _isEdited, value);
            }
        }

        private int? _editingReasonId;
        public int? EditingReasonId
        {
            get
            {
                return _editingReasonId;
            }
            set
            {
                SetProperty(ref _editingReasonId, value);
            }
        }

        private string _editingReasonText;
        public string EditingReasonText
        {
            get
            {
                return _editingReasonText;
            }
            set
            {
                SetProperty(ref _editingReasonText, value);
            }
        }

        public ProjectRowActualDuration()
        {
            // A new entry starts as not deleted, and IsEdited keeps its default of false.
            IsDeleted = false;
        }

        #region Collections


        #endregion

        #region Parent Properties

        public virtual ProjectRow ProjectRow { get; set; }
        /// <summary>
        /// This lookup pairs with EditingReasonId. ComboBoxItem is the same lookup type used for
        /// operators on ProjectRowChoice and for pallet wrapping and strapping on Prototype.
        /// </summary>
        public virtual ComboBoxItem EditingReasonIdComboBoxItem { get; set; }

        #endregion



    }
}
