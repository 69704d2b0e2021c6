/*
 * Holds one activity entry on a trip: trip and user ids, the in-charge user's name, an optional
 * loading zone id and code, start and end times, and elapsed time as text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class TripActivityItem : BaseViewItem
    {
        private Int32 _id;
        private Int32 _tripId;
        private Int32 _userId;
        private String _inChargeUser;
        /// <summary>
        /// DepositLoadingZoneId is nullable, so null means no zone. The code string beside it is
        /// set separately.
        /// </summary>
        private Int32? _depositLoadingZoneId;
        private String _depositLoadingZoneCode;
        private DateTime? _startedAt;
        private DateTime? _endedAt;
        /// <summary>
        /// TimePassed is a string set from outside. Nothing here computes it from StartedAt and
        /// EndedAt, so it can disagree with them.
        /// </summary>
        private string _timePassed;
        public override Int32 Id { get { return this._id; } set { this._id = value; } }
        public Int32 TripId { get => _tripId; set => _tripId = value; }
        public Int32 UserId { get => _userId; set => _userId = value; }
        public String InChargeUser { get => _inChargeUser; set => _inChargeUser = value; }
        public int? DepositLoadingZoneId { get => _depositLoadingZoneId; set => _depositLoadingZoneId = value; }
        public String DepositLoadingZoneCode { get => _depositLoadingZoneCode; set => _depositLoadingZoneCode = value; }
        public DateTime? StartedAt { get => _startedAt; set => _startedAt = value; }
        public DateTime? EndedAt { get => _endedAt; set => _endedAt = value; }
        public string TimePassed { get => _timePassed; set => _timePassed = value; }
    }
}
