using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class LinkedProduction : BaseEntity
    {
        private int? _bomId;
        private int _linkedBomId;
        private decimal _ratio;

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public int LinkedBomId
        {
            get { return _linkedBomId; }
            set { SetProperty(ref _linkedBomId, value, nameof(LinkedBomId)); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value, nameof(Ratio)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual Bom LinkedBom { get; set; }
    }
}
