/*
 * Stores a decimal ceiling for one customer and one ConaiCodification, valid between EffectiveDate
 * and ExpirationDate, together with a producing-customer type id. Each scalar property keeps its
 * value in a private field and writes it through the inherited SetProperty. The virtual navigation
 * properties at the end point to the Customer, ConaiCodification and ComboBoxItem rows that the id
 * fields refer to.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CustomerConaiCeiling : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _conaiCodificationId;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private decimal _conaiCeiling;
        private int _producingCustomerTypeId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only the deletion flag is set here. The ids and the ceiling stay at zero, and both dates
        /// stay at DateTime.MinValue, until a caller assigns them.
        /// </summary>
        public CustomerConaiCeiling()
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

        public int ConaiCodificationId
        {
            get { return _conaiCodificationId; }
            set { SetProperty(ref _conaiCodificationId, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        /// <summary>
        /// The class does not compare this date with EffectiveDate, so any order of the two dates
        /// is accepted as it is given.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        /// <summary>
        /// The value is a decimal, so an amount such as 0.1 is kept exactly, with no binary
        /// floating-point rounding.
        /// </summary>
        public decimal ConaiCeiling
        {
            get { return _conaiCeiling; }
            set { SetProperty(ref _conaiCeiling, value); }
        }

        public int ProducingCustomerTypeId
        {
            get { return _producingCustomerTypeId; }
            set { SetProperty(ref _producingCustomerTypeId, value); }
        }

        /// <summary>
        /// This overrides the BaseEntity member, so the flag lives in this class's own field and is
        /// written through SetProperty.
        /// </summary>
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
        public virtual ConaiCodification ConaiCodification { get; set; }
        public virtual ComboBoxItem ProducingCustomerTypeIdComboBoxItem { get; set; }
    }

}
