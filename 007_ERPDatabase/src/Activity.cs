using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Activity : BaseEntity
    {
        private string _code;
        private int _departmentId;
        private string _description;
        private int? _employeeId;
        private int _estimatedDuration;
        private int _iterId;
        private int _statusId;
        private string _title;
        private int? _activityStatusId;

        public Activity()
        {
            ActivityHierarchies = new ObservableCollection<ActivityHierarchy>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public int DepartmentId
        {
            get { return _departmentId; }
            set { SetProperty(ref _departmentId, value, nameof(DepartmentId)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value, nameof(EmployeeId)); }
        }

        public int EstimatedDuration
        {
            get { return _estimatedDuration; }
            set { SetProperty(ref _estimatedDuration, value, nameof(EstimatedDuration)); }
        }

        public int IterId
        {
            get { return _iterId; }
            set { SetProperty(ref _iterId, value, nameof(IterId)); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value, nameof(StatusId)); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }

        public int? ActivityStatusId
        {
            get { return _activityStatusId; }
            set { SetProperty(ref _activityStatusId, value, nameof(ActivityStatusId)); }
        }

        public virtual Iter Iter { get; set; }
        public virtual ObservableCollection<ActivityHierarchy> ActivityHierarchies { get; set; }
        public virtual ActivityStatus ActivityStatus { get; set; }
        public virtual Department Department { get; set; }
    }
}
