/*
 * Describes an extra charge line: a product, a quantity, up to three description lines, an
 * optional price and two optional discounts, linked to a purchase order row and optionally to
 * subcontractor work. PurchaseOrderRowId is a required int while SubcontractorWorkId is optional,
 * and only SubcontractorWork has a navigation property here. No totals are computed in this class;
 * callers combine quantity, price and discounts themselves.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An extra cost on a purchase order row or subcontractor work: product, quantity, price and discounts.
    /// </summary>
    public class PassiveCharge : BaseEntity
    {
        private string _description1;
        private string _description2;
        private string _description3;
        private decimal? _discount1;
        private decimal? _discount2;
        private decimal? _price;
        private int _productId;
        private int _purchaseOrderRowId;
        private decimal _quantity;
        private int? _subcontractorWorkId;

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        /// <summary>
        /// Nullable, unlike the discounts on PaymentMethod, so null means no discount was given,
        /// which is distinct from 0.
        /// </summary>
        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        /// <summary>
        /// Null means no price is recorded, which a caller must tell apart from a price of 0.
        /// </summary>
        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public virtual SubcontractorWork SubcontractorWork { get; set; }
    }
}
