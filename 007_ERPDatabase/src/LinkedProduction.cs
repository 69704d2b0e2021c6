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

        public virtual Bom Bom { get; set; }
    }
}
