using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _description1, value, nameof(Description1)); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value, nameof(Description2)); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value, nameof(Description3)); }
        }

        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value, nameof(PurchaseOrderRowId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId)); }
        }

        public virtual SubcontractorWork SubcontractorWork { get; set; }
    }
}
