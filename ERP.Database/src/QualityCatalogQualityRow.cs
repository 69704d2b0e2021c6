/*
 * Holds one priced quality inside a quality catalog, with its measure unit, an optional supplier
 * and a collection of quantity rows, plus a plain PriceSelectorResult type that carries a chosen
 * price. Assigning a selector result to a row copies its CurrentPriceM2 into Price, and the
 * result's other values stay only on the result object.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class QualityCatalogQualityRow : BaseEntity
    {
        private PriceSelectorResult _priceSelectorResult;
        /// <summary>
        /// The setter stores the value directly rather than through SetProperty, then writes
        /// CurrentPriceM2 into Price through Price's own setter, but only when the result is not
        /// null. For example, a result with CurrentPrice 12.50 and CurrentPriceM2 0.85 sets Price
        /// to 0.85. Assigning null keeps the previous Price, and setting Price later leaves the
        /// stored result untouched, so the two can differ.
        /// </summary>
        public PriceSelectorResult PriceSelectorResult
        {
            get
            {
                return _priceSelectorResult;
            }
            set
            {
                _priceSelectorResult = value;
                if (_priceSelectorResult != null)
                {
                    this.Price = _priceSelectorResult.CurrentPriceM2;
                }
            }
        }

        private int _id;
        private int _qualityCatalogId;
        private int _qualityId;
        private decimal _price;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        private int _measureUnitId;
        private int? _qualitySupplierId;

        public override int Id { get { return _id; } set { this.SetProperty(ref _id, value); } }
        public int QualityCatalogId { get { return _qualityCatalogId; } set { this.SetProperty(ref _qualityCatalogId, value); } }
        public int QualityId { get { return _qualityId; } set { this.SetProperty(ref _qualityId, value); } }
        public decimal Price { get { return _price; } set { this.SetProperty(ref _price, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { this.SetProperty(ref _isDeleted, value); } }
        public override System.DateTime CreatedAt { get { return _createdAt; } set { this.SetProperty(ref _createdAt, value); } }
        public override System.DateTime UpdatedAt { get { return _updatedAt; } set { this.SetProperty(ref _updatedAt, value); } }
        public int MeasureUnitId { get { return _measureUnitId; } set { this.SetProperty(ref _measureUnitId, value); } }
        public int? QualitySupplierId { get { return _qualitySupplierId; } set { this.SetProperty(ref _qualitySupplierId, value); } }

        public QualityCatalogQualityRow()
        {
            this.IsDeleted = false;
            // The quantity collection starts empty so rows can be added to it without a null
            // check.
            this.QualityCatalogQualityRowQuantities = new ObservableCollection<QualityCatalogQualityRowQuantity>();
        }

        #region Relaciones
        public virtual QualityCatalog QualityCatalog { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual ObservableCollection<QualityCatalogQualityRowQuantity> QualityCatalogQualityRowQuantities { get; set; }
        public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual QualitySupplier QualitySupplier { get; set; }
        #endregion
    }

    /// <summary>
    /// This is a plain holder with auto-properties. QualityCatalogQualityRow reads only its
    /// CurrentPriceM2, so its QualityCatalogId, QualitySupplierId and MeasureUnitId are not copied
    /// onto the row.
    /// </summary>
    public class PriceSelectorResult
    {
        public int QualityCatalogId { get; set; }
        public int? QualitySupplierId { get; set; }
        public int MeasureUnitId { get; set; }
        public decimal CurrentPrice { get; set; }
        public decimal CurrentPriceM2 { get; set; }
        public decimal CatalogQuantity { get; set; }
    }
}
