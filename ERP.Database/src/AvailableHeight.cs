using System;

namespace ERP.Database
{
    /// <summary>
    /// A combination height on offer.
    /// </summary>
    public class AvailableHeight : BaseEntity
    {
        private int _combinationHeight;

        public int CombinationHeight
        {
            get { return _combinationHeight; }
            set { SetProperty(ref _combinationHeight, value); }
        }
    }
}
