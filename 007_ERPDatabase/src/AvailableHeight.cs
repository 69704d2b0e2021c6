using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AvailableHeight : BaseEntity
    {
        private int _combinationHeight;

        public int CombinationHeight
        {
            get { return _combinationHeight; }
            set { SetProperty(ref _combinationHeight, value, nameof(CombinationHeight)); }
        }
    }
}
