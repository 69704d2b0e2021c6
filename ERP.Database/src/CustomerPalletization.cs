/*
 * Stores, for one customer and one product, how many units go on one pallet and which pallet type
 * is used. It uses the usual private field plus SetProperty properties, with Customer, Product and
 * PalletType as virtual navigations.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CustomerPalletization : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _productId;
        /// <summary>
        /// This is an int, so it holds whole units only. The class puts no lower bound on it, so 0
        /// and negative counts are stored unchanged.
        /// </summary>
        private int _quantityPerPallet;
        private int _palletTypeId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public CustomerPalletization()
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

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int QuantityPerPallet
        {
            get { return _quantityPerPallet; }
            set { SetProperty(ref _quantityPerPallet, value); }
        }

        /// <summary>
        /// The id is non-nullable, so each row has a pallet type id; it stays 0 until it is set.
        /// </summary>
        public int PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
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
        public virtual Product Product { get; set; }
        public virtual PalletType PalletType { get; set; }
    }
}
