/*
 * Entity linking a vehicle type to a deposit for a period from StartDateTime to EndDateTime, with
 * a count of vehicles. Both link ids are non-nullable and sit beside matching Deposit and
 * VehicleType navigations, which are plain auto-properties. Scalar fields write through the
 * inherited SetProperty, and the constructor also sets IsDeleted through it.
 */
using System;

namespace ERP.Database
{
    public class VehicleTypeDeposit : BaseEntity
    {
        public VehicleTypeDeposit()
        {
            IsDeleted = false;
        }

        #region Genera - 0.1

        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _vehicleTypeId;
        public int VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        private int _depositId;
        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        /// <summary>
        /// These are full DateTime values that include the time of day; an unset one holds
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _startDateTime;
        public DateTime StartDateTime
        {
            get { return _startDateTime; }
            set { SetProperty(ref _startDateTime, value); }
        }

        private DateTime _endDateTime;
        public DateTime EndDateTime
        {
            get { return _endDateTime; }
            set { SetProperty(ref _endDateTime, value); }
        }

        /// <summary>
        /// The setter applies no range check of its own, so zero or negative counts are passed on
        /// as given.
        /// </summary>
        private int _vehiclesNumber;
        public int VehiclesNumber
        {
            get { return _vehiclesNumber; }
            set { SetProperty(ref _vehiclesNumber, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual Deposit Deposit { get; set; }
        public virtual VehicleType VehicleType { get; set; }
        #endregion
    }
}
