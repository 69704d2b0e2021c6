using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class QualitySupplierSpecification : BaseEntity
    {
        private DateTime _effectiveDate;
        private int? _qualitySupplierId;
        private int? _userId;
        private decimal? _ect;

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value, nameof(EffectiveDate)); }
        }

        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value, nameof(QualitySupplierId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value, nameof(Ect)); }
        }
    }
}
