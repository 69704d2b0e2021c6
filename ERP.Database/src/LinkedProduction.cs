using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a bill of materials to another one produced with it, at a ratio.
    /// </summary>
    public class LinkedProduction : BaseEntity
    {
        private int? _bomId;
        private int _linkedBomId;
        private decimal _ratio;

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int LinkedBomId
        {
            get { return _linkedBomId; }
            set { SetProperty(ref _linkedBomId, value); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value); }
        }

        public virtual Bom Bom { get; set; }
        public virtual Bom LinkedBom { get; set; }
    }
}
