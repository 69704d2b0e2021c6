/*
 * Defines DistanceTransportCost, a header for one supplier that has a validity window, a minimum
 * amount and a collection of DistanceTransportCostRow children. Values go through SetProperty like
 * the other entities. The constructor creates the row collection, so rows can be added to a new
 * header before it is saved, and each row links back through its DistanceTransportCostId.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class DistanceTransportCost : BaseEntity
    {
        private int _id;
        private int _supplierId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// EffectiveDate and ExpirationDate are non-nullable DateTime values, so an unset header
        /// holds DateTime.MinValue for both. Nothing here checks that the expiration comes after
        /// the effective date.
        /// </summary>
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        /// <summary>
        /// Non-nullable decimal that starts at 0; it is stored and never applied to the rows in
        /// this class.
        /// </summary>
        private decimal _minAmount;

        /// <summary>
        /// IsDeleted is assigned explicitly, and the row collection starts empty rather than null.
        /// </summary>
        public DistanceTransportCost()
        {
            IsDeleted = false;
            DistanceTransportCostRows = new ObservableCollection<DistanceTransportCostRow>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value, nameof(EffectiveDate)); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value, nameof(ExpirationDate)); }
        }

        public decimal MinAmount
        {
            get { return _minAmount; }
            set { SetProperty(ref _minAmount, value, nameof(MinAmount)); }
        }

        public virtual Supplier Supplier { get; set; }
        /// <summary>
        /// This is the reverse side of DistanceTransportCostRow.DistanceTransportCost. It is
        /// virtual so Entity Framework can load the rows on demand.
        /// </summary>
        public virtual ObservableCollection<DistanceTransportCostRow> DistanceTransportCostRows { get; set; }
    }
}
