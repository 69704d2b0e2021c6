/*
 * Stores one packing-list entry for a product transaction row: a required row id, a pallet count,
 * a UdcNumber and an optional StereoId. The parent row keeps these entries in its
 * ProductTransactionRowPackingLists collection, which Json.NET skips, while the
 * ProductTransactionRow navigation here is a plain reference back to that row.
 */
using System;

namespace ERP.Database
{
    public class ProductTransactionRowPackingList : BaseEntity
    {
        public ProductTransactionRowPackingList()
        {
            IsDeleted = false;
        }

         #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private int _productTransactionRowId;
        public int ProductTransactionRowId { get { return _productTransactionRowId; } set { SetProperty<int>(ref _productTransactionRowId, value); } }

        private int _palletQuantity;
        /// <summary>
        /// PalletQuantity and UdcNumber are non-nullable ints that read 0 until set and are not
        /// checked against the row's own UdcNumber.
        /// </summary>
        public int PalletQuantity { get { return _palletQuantity; } set { SetProperty<int>(ref _palletQuantity, value); } }

        private int _udcNumber;
        public int UdcNumber { get { return _udcNumber; } set { SetProperty<int>(ref _udcNumber, value); } }

      
        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        private int? _stereoId;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }


        public int? StereoId
        {
            get { return _stereoId; }
            set { SetProperty(ref _stereoId, value, nameof(StereoId)); }
        }

        /// <summary>
        /// Declared inside the Properties region, yet it is the row object that goes with
        /// ProductTransactionRowId.
        /// </summary>
        public virtual ProductTransactionRow ProductTransactionRow { get; set; }        
        #endregion Properties

        #region Navigation Properties

        #endregion Navigation Properties
    }
}
