/*
 * Records one product used during an intervention, with its quantity, an optional value per unit,
 * and optional links to the purchase contract row or purchase order row it came from.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A product used by an intervention, with its quantity and value.
    /// </summary>
    public class InterventionRow : BaseEntity
    {
        private int? _productId;
        private decimal _quantity;
        /// <summary>
        /// The contract row id and the order row id are both nullable and independent, so a row can
        /// point to either, both or neither. Nothing here enforces a single source.
        /// </summary>
        private int? _purchaseContractRowId;
        private int? _purchaseOrderRowId;
        /// <summary>
        /// ValuePerUnit is nullable while Quantity is not, so a line value computed as Quantity *
        /// ValuePerUnit is null when the price is missing. For example, 3 * null gives null, not 0.
        /// </summary>
        private decimal? _valuePerUnit;

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? PurchaseContractRowId
        {
            get { return _purchaseContractRowId; }
            set { SetProperty(ref _purchaseContractRowId, value); }
        }

        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        public virtual Product Product { get; set; }
        public virtual ContractRow PurchaseContractRow { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
    }
}
