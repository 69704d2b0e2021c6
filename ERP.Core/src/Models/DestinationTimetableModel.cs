/*
 * Wraps a destination timetable entity for data binding. Start and end times appear both as whole
 * TimeSpans and as separate hour and minute parts, and week days as clamped integers; every setter
 * writes through to the entity and raises change notifications for the properties derived from it.
 * The time setters keep the end time no earlier than the start time, and the week-day setters keep
 * the end day no earlier than the start day unless CustomizedCode.IsMaghreb() returns true.
 * GetEntity and GetEntities each open their own short-lived context on the selected connection
 * string, apply optional include paths and return untracked results.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Class DestinationTimetableModel
    /// </summary>
    public class DestinationTimetableModel : BaseModel<Database.DestinationTimetable, Database.IGenericTable<Database.ITableField>>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the start hour timespan.
        /// </summary>
        /// <value>The start hour timespan.</value>
        public TimeSpan StartHourTimeSpan
        {
            get
            {
                return Entity.StartHour;
            }
            // The value lives only in Entity.StartHour, so there is no separate field to keep in
            // step.
            set
            {
                Entity.StartHour = value;
                NotifyPropertyChanged("StartHourTimeSpan");
                // The hour and minute parts are read from this span, so bound views must refresh
                // them as well.
                NotifyPropertyChanged("StartHourHoursPart");
                NotifyPropertyChanged("StartHourMinutesPart");

                // Pushes the end forward to keep it from preceding the start: start 14:00 with end
                // 09:00 sets the end to 14:00.
                if (StartHourTimeSpan > EndHourTimeSpan)
                {
                    EndHourTimeSpan = StartHourTimeSpan;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start hour hours part.
        /// </summary>
        /// <value>The start hour hours part.</value>
        public int StartHourHoursPart
        {
            get
            {
                if (Entity.StartHour != StartHourTimeSpan && StartHourTimeSpan == TimeSpan.Parse("0"))
                {
                    StartHourTimeSpan = Entity.StartHour;
                }
                // TimeSpan.Hours is the hours component, in the range 0 to 23 for a time-of-day
                // span.
                return StartHourTimeSpan.Hours;
            }
            set
            {
                // An hour outside 0 to 23 is replaced with 0 rather than clamped: setting 25 on
                // 10:30 gives 00:30.
                if (value >= 0 && value < 24)
                {
                    // Assigning through StartHourTimeSpan rather than the entity also runs its
                    // end-time adjustment and notifications.
                    StartHourTimeSpan = new TimeSpan(value, StartHourTimeSpan.Minutes, StartHourTimeSpan.Seconds);
                }
                else
                {
                    StartHourTimeSpan = new TimeSpan(0, StartHourTimeSpan.Minutes, StartHourTimeSpan.Seconds);
                }
                NotifyPropertyChanged("StartHourTimeSpan");
                NotifyPropertyChanged("StartHourHoursPart");
            }
        }

        /// <summary>
        /// Gets or sets the start hour minutes part.
        /// </summary>
        /// <value>The start hour minutes part.</value>
        public int StartHourMinutesPart
        {
            get
            {
                if (Entity.StartHour != StartHourTimeSpan && StartHourTimeSpan == TimeSpan.Parse("0"))
                {
                    StartHourTimeSpan = Entity.StartHour;
                }
                return StartHourTimeSpan.Minutes;
            }
            set
            {
                // A minute outside 0 to 59 becomes 0: setting 75 on 08:20 gives 08:00, keeping the
                // hour.
                if (value >= 0 && value < 60)
                {
                    StartHourTimeSpan = new TimeSpan(StartHourTimeSpan.Hours, value, StartHourTimeSpan.Seconds);
                }
                else
                {
                    StartHourTimeSpan = new TimeSpan(StartHourTimeSpan.Hours, 0, StartHourTimeSpan.Seconds);
                }
                NotifyPropertyChanged("StartHourTimeSpan");
                NotifyPropertyChanged("StartHourMinutesPart");
            }
        }

        /// <summary>
        /// Gets or sets the end hour timespan.
        /// </summary>
        /// <value>The end hour timespan.</value>
        public TimeSpan EndHourTimeSpan
        {
            get
            {
                return Entity.EndHour;
            }
            set
            {
                Entity.EndHour = value;
                NotifyPropertyChanged("EndHourTimeSpan");
                NotifyPropertyChanged("EndHourHoursPart");
                NotifyPropertyChanged("EndHourMinutesPart");

                // Lowering the end below the start snaps it back: with start 10:00, setting 08:00
                // stores 10:00. The nested assignment finds the two equal and does not recurse
                // again.
                if (StartHourTimeSpan > EndHourTimeSpan)
                {
                    EndHourTimeSpan = StartHourTimeSpan;
                }

            }
        }

        /// <summary>
        /// Gets or sets the end hour hours part.
        /// </summary>
        /// <value>The end hour hours part.</value>
        public int EndHourHoursPart
        {
            get
            {
                if (Entity.EndHour != EndHourTimeSpan && EndHourTimeSpan == TimeSpan.Parse("0"))
                {
                    EndHourTimeSpan = Entity.EndHour;
                }
                return EndHourTimeSpan.Hours;
            }
            set
            {
                // Same rule as the start hour: an out-of-range value gives hour 0 with minutes and
                // seconds kept.
                if (value >= 0 && value < 24)
                {
                    EndHourTimeSpan = new TimeSpan(value, EndHourTimeSpan.Minutes, EndHourTimeSpan.Seconds);
                }
                else
                {
                    EndHourTimeSpan = new TimeSpan(0, EndHourTimeSpan.Minutes, EndHourTimeSpan.Seconds);
                }
                NotifyPropertyChanged("EndHourTimeSpan");
                NotifyPropertyChanged("EndHourHoursPart");
            }
        }

        /// <summary>
        /// Gets or sets the end hour minutes part.
        /// </summary>
        /// <value>The end hour minutes part.</value>
        public int EndHourMinutesPart
        {
            get
            {
                if (Entity.EndHour != EndHourTimeSpan && EndHourTimeSpan == TimeSpan.Parse("0"))
                {
                    EndHourTimeSpan = Entity.EndHour;
                }
                return EndHourTimeSpan.Minutes;
            }
            set
            {
                if (value >= 0 && value < 60)
                {
                    // Goes through EndHourTimeSpan so a rebuilt end time that falls before the
                    // start is raised to the start.
                    EndHourTimeSpan = new TimeSpan(EndHourTimeSpan.Hours, value, EndHourTimeSpan.Seconds);
                }
                else
                {
                    EndHourTimeSpan = new TimeSpan(EndHourTimeSpan.Hours, 0, EndHourTimeSpan.Seconds);
                }
                NotifyPropertyChanged("EndHourTimeSpan");
                NotifyPropertyChanged("EndHourMinutesPart");
            }
        }

        /// <summary>
        /// Gets or sets the start week day.
        /// </summary>
        /// <value>The start week day.</value>
        public int StartWeekDay
        {
            get { return Entity.StartWeekDay; }
            set
            {
                // Days are clamped to 1 through 7, so 0 becomes 1 and 9 becomes 7.
                if (value > 7)
                    value = 7;
                if (value < 1)
                    value = 1;

                // Outside the Maghreb customization the end day is raised to match the start:
                // start 5 with end 3 sets the end to 5. Under that customization the two days are
                // left independent.
                if (((!CustomizedCode.IsMaghreb()) && (EndWeekDay < value)))
                {
                    EndWeekDay = value;
                }

                Entity.StartWeekDay = value;

                // Only StartWeekDay is announced here; an end-day change raises its own
                // notification in the EndWeekDay setter.
                NotifyPropertyChanged("StartWeekDay");
            }
        }

        /// <summary>
        /// Gets or sets the end week day.
        /// </summary>
        /// <value>The end week day.</value>
        public int EndWeekDay
        {
            get { return Entity.EndWeekDay; }
            set
            {
                // Same 1 to 7 clamp as StartWeekDay, applied before the ordering check.
                if (value > 7)
                    value = 7;
                if (value < 1)
                    value = 1;

                // Unlike StartWeekDay, which moves the other day, this setter holds the end at the
                // start: with start 4, setting 2 stores 4.
                if ((!CustomizedCode.IsMaghreb()) && (StartWeekDay > value))
                {
                    value = StartWeekDay;
                }

                Entity.EndWeekDay = value;

                NotifyPropertyChanged("EndWeekDay");
            }
        }


        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DestinationTimetableModel"/> class.
        /// </summary>
        public DestinationTimetableModel() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DestinationTimetableModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public DestinationTimetableModel(Database.DestinationTimetable entity = null) : base(entity ?? new Database.DestinationTimetable())
        {
            // A day of 0 lies outside the 1 to 7 range the setters keep, so it is replaced with 1
            // through the setters, which also raise notifications.
            if (StartWeekDay == 0)
                StartWeekDay = 1;
            if (EndWeekDay == 0)
                EndWeekDay = 1;
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>Database.DestinationTimetable.</returns>
        public override Database.DestinationTimetable GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // The context is disposed when the using block ends, so the returned entity is
            // detached from any context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.DestinationTimetables.AsQueryable();
                // Each path is added as an eager load; a null list loads the timetable alone.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking skips change tracking, and FirstOrDefault yields null when no row
                // has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>IEnumerable&lt;DestinationTimetable&gt;.</returns>
        public override IEnumerable<Database.DestinationTimetable> GetEntities(Expression<Func<Database.DestinationTimetable, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.DestinationTimetables.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the deferred
                // query would fail when enumerated after the using block.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
