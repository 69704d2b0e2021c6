/*
 * Holds one row linking a customer and a product to a pallet service, with a soft-delete flag and
 * creation and update times. Every scalar setter passes its value to the inherited SetProperty
 * instead of writing the field, and the reference properties at the end sit beside their matching
 * id columns.
 */
namespace ERP.Database
{
    using System;

    public class PalletMovementCustomRule : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _productId;
        private int _palletServiceId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public PalletMovementCustomRule()
        {
            // New rules start as not deleted; the assignment goes through the property, so
            // SetProperty sees it like any later change.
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

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int PalletServiceId
        {
            get { return _palletServiceId; }
            set { SetProperty(ref _palletServiceId, value); }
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

        // Navigation properties
        public virtual Customer Customer { get; set; }
        public virtual Product Product { get; set; }
        /// <summary>
        /// The pallet service id is paired with a ComboBoxItem reference, not with a dedicated
        /// service type.
        /// </summary>
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
    }
}
