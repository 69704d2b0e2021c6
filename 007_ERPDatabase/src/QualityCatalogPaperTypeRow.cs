using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class QualityCatalogPaperTypeRow : BaseEntity
    {
        private int? _fluteDefinitionId;
        private int _paperTypeId;
        private decimal _price;
        private int _qualityCatalogId;

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value, nameof(FluteDefinitionId)); }
        }

        public int PaperTypeId
        {
            get { return _paperTypeId; }
            set { SetProperty(ref _paperTypeId, value, nameof(PaperTypeId)); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public int QualityCatalogId
        {
            get { return _qualityCatalogId; }
            set { SetProperty(ref _qualityCatalogId, value, nameof(QualityCatalogId)); }
        }

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual PaperType PaperType { get; set; }
    }
}
