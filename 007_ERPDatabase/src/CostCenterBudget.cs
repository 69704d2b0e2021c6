using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CostCenterBudget : BaseEntity
    {
        private int? _costCenterId;

        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value, nameof(CostCenterId)); }
        }
    }
}
