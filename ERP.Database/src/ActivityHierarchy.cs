/*
 * Join entity pairing an activity with its father activity. Both ids are nullable, so a row can
 * exist with either end unset, and each id has a matching Activity navigation.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Parent-child link between two activities.
    /// </summary>
    public class ActivityHierarchy : BaseEntity
    {
        private int? _activityId;
        private int? _fatherActivityId;

        public int? ActivityId
        {
            get { return _activityId; }
            set { SetProperty(ref _activityId, value); }
        }

        public int? FatherActivityId
        {
            get { return _fatherActivityId; }
            set { SetProperty(ref _fatherActivityId, value); }
        }

        public virtual Activity Activity { get; set; }
        public virtual Activity FatherActivity { get; set; }
    }
}
