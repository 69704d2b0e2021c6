using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SupplierPlant : BaseEntity
    {
        private int? _plantId;
        private int? _supplierId;
        private bool _isDefault;

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value, nameof(PlantId)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value, nameof(IsDefault)); }
        }

        public virtual Plant Plant { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
