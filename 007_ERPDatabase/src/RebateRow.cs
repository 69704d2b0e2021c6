using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RebateRow : BaseEntity
    {
        private int _rebateId;

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value, nameof(RebateId)); }
        }

        public virtual Rebate Rebate { get; set; }
    }
}
