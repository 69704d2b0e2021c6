/*
 * Holds one price entry in a quality catalogue, keyed by a catalogue id, a paper type id and an
 * optional flute definition id. Ids and navigation objects are stored separately, and the setters
 * go through SetProperty with the field by reference.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The price of a paper type for a flute definition in a quality catalogue.
    /// </summary>
    public class QualityCatalogPaperTypeRow : BaseEntity
    {
        /// <summary>
        /// Nullable, so a price can apply without a flute definition; the paper type and catalogue
        /// ids are required ints that start at 0.
        /// </summary>
        private int? _fluteDefinitionId;
        private int _paperTypeId;
        private decimal _price;
        private int _qualityCatalogId;

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        public int PaperTypeId
        {
            get { return _paperTypeId; }
            set { SetProperty(ref _paperTypeId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int QualityCatalogId
        {
            get { return _qualityCatalogId; }
            set { SetProperty(ref _qualityCatalogId, value); }
        }

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual PaperType PaperType { get; set; }
    }
}
