/*
 * Links one supplier to one plant through nullable ids and virtual navigation properties, and
 * carries an IsDefault flag.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a supplier to a plant, one of them marked as default.
    /// </summary>
    public class SupplierPlant : BaseEntity
    {
        private int? _plantId;
        private int? _supplierId;
        /// <summary>
        /// Each row holds its own flag, and setting it on one row does not touch the others. A
        /// single default per supplier therefore has to be kept by the code that sets it.
        /// </summary>
        private bool _isDefault;

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public virtual Plant Plant { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
