/*
 * Represents one line of a pallet type's composition: which product goes onto the pallet type and
 * in what quantity, ordered by Sequence, with soft-delete and timestamp columns. Setters route
 * through the inherited SetProperty, and the PalletType and Product references sit beside their id
 * columns.
 */
namespace ERP.Database
{
    using System;

    public class PalletTypeDetail : BaseEntity
    {
        private int _id;
        private int _palletTypeId;
        private int _sequence;
        private int _productId;
        private decimal _quantity;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;


        public PalletTypeDetail()
        {
            // Each new detail line starts as not deleted, set through the property.
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
        }

        /// <summary>
        /// Sequence is a plain int; nothing in this class keeps it unique or contiguous within a
        /// pallet type.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }



        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        /// <summary>
        /// Quantity is decimal, so a line can hold a fractional amount such as 2.5 of a product.
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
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
        public virtual PalletType PalletType { get; set; }

        public virtual Product Product { get; set; }
    }
}
