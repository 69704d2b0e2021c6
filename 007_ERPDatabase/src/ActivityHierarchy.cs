using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ActivityHierarchy : BaseEntity
    {
        private int? _activityId;
        private int? _fatherActivityId;

        public int? ActivityId
        {
            get { return _activityId; }
            set { SetProperty(ref _activityId, value, nameof(ActivityId)); }
        }

        public int? FatherActivityId
        {
            get { return _fatherActivityId; }
            set { SetProperty(ref _fatherActivityId, value, nameof(FatherActivityId)); }
        }

        public virtual Activity Activity { get; set; }
        public virtual Activity FatherActivity { get; set; }
    }
}
