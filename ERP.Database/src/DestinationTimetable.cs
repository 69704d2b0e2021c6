/*
 * Defines DestinationTimetable, a row giving a range of week days and a range of times of day for
 * one Destination. It follows the same field-plus-SetProperty pattern as the other entities, and
 * it links back through the DestinationId key and a virtual Destination navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class DestinationTimetable : BaseEntity
    {
        private int _id;
        private int _destinationId;
        /// <summary>
        /// The week days are stored as plain ints with no range check, and StartWeekDay is not
        /// checked against EndWeekDay; any limits must come from callers or the database.
        /// </summary>
        private int _startWeekDay;
        private int _endWeekDay;
        /// <summary>
        /// StartHour and EndHour are TimeSpan values, both 00:00 until set, and nothing here forces
        /// StartHour to be earlier than EndHour.
        /// </summary>
        private TimeSpan _startHour;
        private TimeSpan _endHour;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only IsDeleted is set here; DestinationId stays 0 until it is assigned or the
        /// Destination navigation is attached.
        /// </summary>
        public DestinationTimetable()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public int DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value, nameof(DestinationId)); }
        }

        public int StartWeekDay
        {
            get { return _startWeekDay; }
            set { SetProperty(ref _startWeekDay, value, nameof(StartWeekDay)); }
        }

        public int EndWeekDay
        {
            get { return _endWeekDay; }
            set { SetProperty(ref _endWeekDay, value, nameof(EndWeekDay)); }
        }

        public TimeSpan StartHour
        {
            get { return _startHour; }
            set { SetProperty(ref _startHour, value, nameof(StartHour)); }
        }

        public TimeSpan EndHour
        {
            get { return _endHour; }
            set { SetProperty(ref _endHour, value, nameof(EndHour)); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
        }

        /// <summary>
        /// This is the reverse side of Destination.DestinationTimetables.
        /// </summary>
        public virtual Destination Destination { get; set; }
    }
}
