using System;
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of time an employee spent on a project row: a stored duration, or a timer still
    /// running (started, not stopped) whose duration grows until it is stopped.
    /// </summary>
    public class ProjectRowActualDurationModel : BaseModel<ProjectRowActualDuration, IGenericTable<ITableField>>
    {
        public ProjectRowActualDurationModel() : base() { }

        public ProjectRowActualDurationModel(ProjectRowActualDuration entity) : base(entity ?? new ProjectRowActualDuration()) { }

        public ProjectRowActualDurationModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public ProjectRowActualDurationModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// Whether the timer is running: started and not stopped.
        /// </summary>
        public bool IsLiveDuration => Entity.StartTime.HasValue && !Entity.EndTime.HasValue;

        /// <summary>
        /// Minutes spent: for a running timer the minutes since it started, else the stored
        /// duration (or the time between start and end when none is stored).
        /// </summary>
        public int? Duration
        {
            get
            {
                if (IsLiveDuration)
                    return (int)(DateTime.Now - Entity.StartTime.Value).TotalMinutes;
                if (Entity.Duration.HasValue)
                    return Entity.Duration;
                if (Entity.StartTime.HasValue && Entity.EndTime.HasValue)
                    return (int)(Entity.EndTime.Value - Entity.StartTime.Value).TotalMinutes;
                return null;
            }
            set
            {
                Entity.Duration = value;
                NotifyPropertyChanged(nameof(Duration));
            }
        }
    }
}
