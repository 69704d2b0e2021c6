using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class QualitySupplier : BaseEntity
    {
        private string _code;
        private string _description;
        private int? _plantId;
        private int _qualityId;
        private int _supplierId;

        public QualitySupplier()
        {
            QualitySupplierSpecifications = new ObservableCollection<QualitySupplierSpecification>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value, nameof(PlantId)); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value, nameof(QualityId)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public virtual Quality Quality { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ObservableCollection<QualitySupplierSpecification> QualitySupplierSpecifications { get; set; }
    }
}
