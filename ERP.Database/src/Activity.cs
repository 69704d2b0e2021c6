/*
 * Entity for one activity. Its scalar values live in private fields whose property setters all go
 * through the base class's SetProperty. Virtual navigation properties link the activity to its
 * iter, its status, its department and the hierarchy rows that relate it to other activities.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// An activity of an iter: code, title, description, department, employee, estimated duration and status.
    /// </summary>
    public class Activity : BaseEntity
    {
        private string _code;
        private int _departmentId;
        private string _description;
        /// <summary>
        /// Nullable, so an activity can exist with no employee. No employee navigation is declared
        /// here.
        /// </summary>
        private int? _employeeId;
        private int _estimatedDuration;
        private int _iterId;
        private int _statusId;
        private string _title;
        /// <summary>
        /// Kept alongside the non-nullable StatusId. By name it matches the ActivityStatus
        /// navigation, while StatusId has no navigation in this class.
        /// </summary>
        private int? _activityStatusId;

        /// <summary>
        /// The hierarchy collection starts empty rather than null, so callers can add links without
        /// checking first.
        /// </summary>
        public Activity()
        {
            ActivityHierarchies = new ObservableCollection<ActivityHierarchy>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int DepartmentId
        {
            get { return _departmentId; }
            set { SetProperty(ref _departmentId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        public int EstimatedDuration
        {
            get { return _estimatedDuration; }
            set { SetProperty(ref _estimatedDuration, value); }
        }

        public int IterId
        {
            get { return _iterId; }
            set { SetProperty(ref _iterId, value); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public int? ActivityStatusId
        {
            get { return _activityStatusId; }
            set { SetProperty(ref _activityStatusId, value); }
        }

        public virtual Iter Iter { get; set; }
        public virtual ObservableCollection<ActivityHierarchy> ActivityHierarchies { get; set; }
        public virtual ActivityStatus ActivityStatus { get; set; }
        public virtual Department Department { get; set; }
    }
}
