/*
 * Holds a date-time range for filtering Log entries and exposes each end as a full DateTime plus
 * separate Date and Time properties for binding. All three views of an end read the same backing
 * value. The Date and Time setters combine their part with the part already stored, and the full
 * setter raises change notifications for all three views. Date setters reject a start that falls
 * after the end, or an end that falls before the start, by clearing that end. The constructor sets
 * a default range from one month ago to tomorrow.
 */
using ERP.Database;
using ERP.Domain;
using System;

namespace ERP.Core.Models {

    public class LogFilterModel : BaseFilterModel<Log, IGenericTable<ITableField>> {

        private DateTime? _startDateTime;
        public DateTime? StartDateTime {
            get => _startDateTime;
            set {
                // Notifications fire only when the value actually changes, and they cover
                // StartDate and StartTime because both return this same value.
                if (_startDateTime != value) {
                    _startDateTime = value;
                    NotifyPropertyChanged(nameof(StartDateTime));
                    NotifyPropertyChanged(nameof(StartDate));
                    NotifyPropertyChanged(nameof(StartTime));
                }
            }
        }

        public DateTime? StartDate {
            get => StartDateTime;
            set {
                if (value == null) {
                    this.StartDateTime = null;
                } else if (this.EndDate == null || value <= this.EndDate) {
                    // Keeps the stored time of day, or midnight when none is set; milliseconds are
                    // dropped. Example: a start of 3 Mar 10:30:15 set to 1 Mar becomes 1 Mar
                    // 10:30:15.
                    this.StartDateTime = (this.StartDateTime == null) ? new DateTime(value.Value.Year, value.Value.Month, value.Value.Day) : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, this.StartDateTime.Value.Hour, this.StartDateTime.Value.Minute, this.StartDateTime.Value.Second);
                } else {
                    this.StartDateTime = null;
                }
                NotifyPropertyChanged(nameof(StartDateTime));
            }
        }

        public DateTime? StartTime {
            get => StartDateTime;
            set {
                if (value == null) {
                    this.StartDateTime = null;
                } else {
                    // With no start set, the date falls back to one month before today; the time
                    // is not checked against the end.
                    this.StartDateTime = (this.StartDateTime == null) ? new DateTime(DateTime.Today.AddMonths(-1).Year, DateTime.Today.AddMonths(-1).Month, DateTime.Today.AddMonths(-1).Day, value.Value.Hour, value.Value.Minute, value.Value.Second) : new DateTime(this.StartDateTime.Value.Year, this.StartDateTime.Value.Month, this.StartDateTime.Value.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
                }
                NotifyPropertyChanged(nameof(StartDateTime));
            }
        }

        private DateTime? _EndDateTime;
        public DateTime? EndDateTime {
            get => _EndDateTime;
            set {
                if (_EndDateTime != value) {
                    _EndDateTime = value;
                    NotifyPropertyChanged(nameof(EndDateTime));
                    NotifyPropertyChanged(nameof(EndDate));
                    NotifyPropertyChanged(nameof(EndTime));
                }
            }
        }

        public DateTime? EndDate {
            get => EndDateTime;
            set {
                if (value == null) {
                    this.EndDateTime = null;
                } else if (this.StartDate != null && value >= this.StartDate || this.StartDate == null) {
                    this.EndDateTime = (this.EndDateTime == null) ? new DateTime(value.Value.Year, value.Value.Month, value.Value.Day) : new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, this.EndDateTime.Value.Hour, this.EndDateTime.Value.Minute, this.EndDateTime.Value.Second);
                } else {
                    this.EndDateTime = null;
                }
                NotifyPropertyChanged(nameof(EndDateTime));
            }
        }

        public DateTime? EndTime {
            get => EndDateTime;
            set {
                if (value == null) {
                    this.EndDateTime = null;
                } else {
                    // With no end set, the date falls back to tomorrow, matching the constructor's
                    // default end.
                    this.EndDateTime = (this.EndDateTime == null) ? new DateTime(DateTime.Today.AddDays(1).Year, DateTime.Today.AddDays(1).Month, DateTime.Today.AddDays(1).Day, value.Value.Hour, value.Value.Minute, value.Value.Second) : new DateTime(this.EndDateTime.Value.Year, this.EndDateTime.Value.Month, this.EndDateTime.Value.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
                }
                NotifyPropertyChanged(nameof(EndDateTime));
            }
        }

        public LogFilterModel(Log entity = null) : base(entity ?? new Log()) {
            // Fresh Session and TableApplicationFunctionality objects replace any that the given
            // entity already had.
            Entity.Session = new Session();
            Entity.TableApplicationFunctionality = new TableApplicationFunctionality();
            // The start is set first while the end is still null, so it is always accepted; the
            // end of tomorrow then passes the check against it.
            StartDate = DateTime.Today.AddMonths(-1);
            EndDate = DateTime.Today.AddDays(1);
        }

    }
}
