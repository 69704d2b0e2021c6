/*
 * Records that a customer took a given CustomerStatus at a TimeStamp, with an optional note. The
 * properties write their fields through the inherited SetProperty, and Customer and CustomerStatus
 * are exposed as virtual navigations.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CustomerStatusHistory : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _customerStatusId;
        private DateTime _timeStamp;
        private string _note;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// TimeStamp is not set here, so it stays at DateTime.MinValue until the caller assigns it.
        /// </summary>
        public CustomerStatusHistory()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int CustomerStatusId
        {
            get { return _customerStatusId; }
            set { SetProperty(ref _customerStatusId, value); }
        }

        /// <summary>
        /// This timestamp is separate from CreatedAt and UpdatedAt, so when the status applies can
        /// differ from when the row was written.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value); }
        }

        /// <summary>
        /// This has no initializer, so a history row with no note holds null, not an empty string.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual Customer Customer { get; set; }
        /// <summary>
        /// This navigation corresponds to CustomerStatusId and holds the status definition,
        /// including its Code and Description.
        /// </summary>
        public virtual CustomerStatus CustomerStatus { get; set; }
    }
}
