/*
 * Links one Quality to one Supplier under the supplier's own code and description, optionally for
 * a plant, and owns the dated specifications for that pairing. QualityId and SupplierId are
 * required ints kept beside their navigation objects. The constructor starts the specification
 * list empty, and the setters use SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A supplier's code for a quality, with its specifications.
    /// </summary>
    public class QualitySupplier : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// The plant is optional and has no navigation property here.
        /// </summary>
        private int? _plantId;
        private int _qualityId;
        private int _supplierId;

        public QualitySupplier()
        {
            // Created empty so specifications can be appended at once; each specification points
            // back only through its own nullable QualitySupplierId.
            QualitySupplierSpecifications = new ObservableCollection<QualitySupplierSpecification>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public virtual Quality Quality { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ObservableCollection<QualitySupplierSpecification> QualitySupplierSpecifications { get; set; }
    }
}
