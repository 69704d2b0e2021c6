/*
 * Records one assembly cost and one transport cost for a supplier. It also holds customer, product
 * and tool-family ids and effective and expiration dates, all of which may be null. Only
 * SupplierId is a required int. Nothing here checks that EffectiveDate comes before ExpirationDate
 * or chooses among overlapping rows. Each id has a virtual object property that is set separately.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The assembly and transport cost of a tray for a supplier, customer, product and tool family.
    /// </summary>
    public class TrayAssemblyCost : BaseEntity
    {
        /// <summary>
        /// Both costs are non-nullable decimals that start at 0 on a new instance and are stored
        /// separately. No total is computed here.
        /// </summary>
        private decimal _assemblyCost;
        private int? _customerId;
        /// <summary>
        /// Either date may be null, and this class gives an open end no meaning of its own.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private int? _productId;
        private int _supplierId;
        private int? _toolFamilyId;
        private decimal _transportCost;

        public decimal AssemblyCost
        {
            get { return _assemblyCost; }
            set { SetProperty(ref _assemblyCost, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int? ToolFamilyId
        {
            get { return _toolFamilyId; }
            set { SetProperty(ref _toolFamilyId, value); }
        }

        public decimal TransportCost
        {
            get { return _transportCost; }
            set { SetProperty(ref _transportCost, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual Product Product { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ToolFamily ToolFamily { get; set; }
    }
}
