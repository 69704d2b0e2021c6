/*
 * Stores an under and an over tolerance percentage for one customer, for a quantity in one measure
 * unit. The properties write their fields through the inherited SetProperty, and MeasureUnit and
 * Customer are exposed as virtual navigations.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CustomerTolerance : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _measureUnitId;
        private decimal _quantity;
        private decimal _underTolerancePercent;
        private decimal _overTolerancePercent;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only IsDeleted is set. Quantity and both percentages start at 0, and MeasureUnitId
        /// starts at 0 as well.
        /// </summary>
        public CustomerTolerance()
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

        /// <summary>
        /// This id is non-nullable, so every tolerance row names a measure unit for its Quantity.
        /// </summary>
        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        /// <summary>
        /// This is a non-nullable decimal, unlike the nullable quantity in CustomerMarkUp, so a
        /// tolerance row always has a quantity and 0 is a value that can be stored.
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        /// <summary>
        /// The two percentages are kept separately and are not checked for sign or range; the class
        /// does no arithmetic with them.
        /// </summary>
        public decimal UnderTolerancePercent
        {
            get { return _underTolerancePercent; }
            set { SetProperty(ref _underTolerancePercent, value); }
        }

        public decimal OverTolerancePercent
        {
            get { return _overTolerancePercent; }
            set { SetProperty(ref _overTolerancePercent, value); }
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

        public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
