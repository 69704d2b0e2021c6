/*
 * Holds one read taken during an inventory, with its SSCC, pallet, product, customer, order and
 * location details. It also carries screen state used while the read is handled. The data
 * properties only store and return their fields. IsManaging and CurrentUserId raise change
 * notifications through NotifyPropertyChanged from the base type. Setting CurrentUserId also
 * notifies the computed IsUserIdEqualToCurrentUserId, which compares the current user with the
 * user who made the read.
 */
using System;
using System.Runtime.CompilerServices;

namespace ERP.Database.Views
{
    public class InventoryReadItem : BaseViewItem
    {
        private int _id;
        private int _inventoryId;
        private string _sscc;
        /// <summary>
        /// Nullable pallet link; the read can exist without a pallet, and Sscc is a separate string
        /// that is not checked against it.
        /// </summary>
        private int? _palletId;
        private int _status;
        /// <summary>
        /// Read by InventoryItem.ReadingUserIds and compared with CurrentUserId in
        /// IsUserIdEqualToCurrentUserId.
        /// </summary>
        private int _userId;
        private DateTime _dateTime;
        private int? _productId;
        private int? _productionOrderRowId;
        private int? _orderId;
        private int _customerId;
        private string _code;
        private string _description1;
        private string _description2;
        private string _description3;
        private string _customerCode;
        private string _customerName1;
        private string _customerName2;
        private string _customerName3;
        private string _order;
        private string _user;
        private int? _palletSequence;
        /// <summary>
        /// The read's own location, kept apart from PalletDepositId and PalletLocationId further
        /// down. The two sets are separate fields and nothing here reconciles them.
        /// </summary>
        private int? _depositLocationId;
        private string _depositLocationCode;
        /// <summary>
        /// Quantity and PalletQuantity are independent and nullable, so either may be missing while
        /// the other is set.
        /// </summary>
        private decimal? _quantity;
        private int? _palletDepositId;
        private string _palletDepositCode;
        private int? _palletLocationId;
        private string _palletLocationCode;
        private decimal? _palletQuantity;
        private string _productInformationsBarcode;

        public override int Id
        {
            get => _id;
            set
            {
                _id = value;
            }
        }

        public int InventoryId
        {
            get => _inventoryId;
            set
            {
                _inventoryId = value;
            }
        }

        public string Sscc
        {
            get => _sscc;
            set
            {
                _sscc = value;
            }
        }

        public int? PalletId
        {
            get => _palletId;
            set
            {
                _palletId = value;
            }
        }

        public int Status
        {
            get => _status;
            set
            {
                _status = value;
            }
        }

        public int UserId
        {
            get => _userId;
            set
            {
                _userId = value;
            }
        }

        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                _dateTime = value;
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
            }
        }

        public int? OrderId
        {
            get => _orderId;
            set
            {
                _orderId = value;
            }
        }

        public int CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                _code = value;
            }
        }

        public string Description1
        {
            get => _description1;
            set
            {
                _description1 = value;
            }
        }

        public string Description2
        {
            get => _description2;
            set
            {
                _description2 = value;
            }
        }

        public string Description3
        {
            get => _description3;
            set
            {
                _description3 = value;
            }
        }

        public string CustomerCode
        {
            get => _customerCode;
            set
            {
                _customerCode = value;
            }
        }

        public string CustomerName1
        {
            get => _customerName1;
            set
            {
                _customerName1 = value;
            }
        }

        public string CustomerName2
        {
            get => _customerName2;
            set
            {
                _customerName2 = value;
            }
        }

        public string CustomerName3
        {
            get => _customerName3;
            set
            {
                _customerName3 = value;
            }
        }

        public string Order
        {
            get => _order;
            set
            {
                _order = value;
            }
        }

        public string User
        {
            get => _user;
            set
            {
                _user = value;
            }
        }

        public int? PalletSequence
        {
            get => _palletSequence;
            set
            {
                _palletSequence = value;
            }
        }

        public int? DepositLocationId
        {
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
            }
        }

        public string DepositLocationCode
        {
            get => _depositLocationCode;
            set
            {
                _depositLocationCode = value;
            }
        }

        public decimal? Quantity
        {
            get => _quantity;
            set
            {
                _quantity = value;
            }
        }

        public int? PalletDepositId
        {
            get => _palletDepositId;
            set
            {
                _palletDepositId = value;
            }
        }

        public string PalletDepositCode
        {
            get => _palletDepositCode;
            set
            {
                _palletDepositCode = value;
            }
        }

        public int? PalletLocationId
        {
            get => _palletLocationId;
            set
            {
                _palletLocationId = value;
            }
        }

        public string PalletLocationCode
        {
            get => _palletLocationCode;
            set
            {
                _palletLocationCode = value;
            }
        }

        public decimal? PalletQuantity
        {
            get => _palletQuantity;
            set
            {
                _palletQuantity = value;
            }
        }

        public string ProductInformationsBarcode
        {
            get => _productInformationsBarcode;
            set
            {
                _productInformationsBarcode = value;
            }
        }

        /// <summary>
        /// Back-reference to the owning inventory. Setting it does not add this read to
        /// InventoryItem.InventoryReadItems, and adding the read there does not set this reference.
        /// </summary>
        public virtual InventoryItem InventoryItem { get; set; }
        /// <summary>
        /// Unlike InventoryItem, this reference is not virtual and is not tied to PalletId by
        /// anything in this class.
        /// </summary>
        public Pallet Pallet { get; set; }

        
        bool _isManaging;
        public bool IsManaging
        {
            get => _isManaging;
            set
            {
                _isManaging = value;
                // Raised on every set, even when the value is unchanged. The string literal must
                // match the property name, or bindings stop updating after a rename.
                NotifyPropertyChanged("IsManaging");
            }
        }

        /// <summary>
        /// Plain auto-properties with no notification, so a bound view will not see a change unless
        /// something else refreshes it.
        /// </summary>
        public string Message { get; set; }
        public string QuickMessage { get; set; }

        /// <summary>
        /// Plain flag with no notification. Nothing in this class sets or clears it.
        /// </summary>
        public bool IsSsccChangedSinceLastRun { get; set; }
        int _currentUserId;
        public int CurrentUserId
        {
            get => _currentUserId;
            set
            {
                _currentUserId = value;
                NotifyPropertyChanged("CurrentUserId");
                // IsUserIdEqualToCurrentUserId has no field of its own, so this second
                // notification is what makes bindings re-read it. Changing UserId does not raise
                // it.
                NotifyPropertyChanged("IsUserIdEqualToCurrentUserId");
            }
        }

        public bool? IsUserIdEqualToCurrentUserId
        {
            // A CurrentUserId of 0 means no current user and yields null. With CurrentUserId 5, a
            // UserId of 5 gives true and a UserId of 3 gives false.
            get => (CurrentUserId != 0) ? CurrentUserId == UserId : (bool?)null;
        }
    }
}
