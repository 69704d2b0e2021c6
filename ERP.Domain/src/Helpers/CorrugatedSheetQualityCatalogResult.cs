using System;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Tipificación de los resultados de la consulta del catálogo de calidad de lámina de cartón corrugado.
    /// </summary>
    public class CorrugatedSheetQualityCatalogResult
    {
        /// <summary>
        /// Obtiene o establece el identificador del catálogo de calidad.
        /// </summary>
        public int QualityCatalogId { get; set; }
        /// <summary>
        /// Obtiene o establece el identificador del proveedor de calidad.
        /// </summary>
        public int? QualitySupplierId { get; set; }
        /// <summary>
        /// Obtiene o establece la descripción del proveedor de calidad.
        /// </summary>
        public string QualitySupplierDescription { get; set; }
        /// <summary>
        /// Obtiene o establece el valor de la resistencia ECT del proveedor de calidad.
        /// </summary>
        public decimal? QualitySupplierEct { get; set; }
        /// <summary>
        /// Obtiene o establece el identificador del proveedor del catálogo.
        /// </summary>
        public int? CatalogSupplierId { get; set; }
        /// <summary>
        /// Obtiene o establece el nombre completo del proveedor del catálogo.
        /// </summary>
        public string CatalogSupplierFullName { get; set; }
        /// <summary>
        /// Obtiene o establece la fecha de vigencia del catálogo.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        /// <summary>
        /// Obtiene o establece la fecha de vencimiento del catálogo.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// Obtiene o establece el identificador de la unidad de medida.
        /// </summary>
        public int MeasureUnitId { get; set; }
        /// <summary>
        /// Obtiene o establece el código de la unidad de medida.
        /// </summary>
        public string MeasureUnitCode { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad actual.
        /// </summary>
        public decimal CurrentQuantity { get; set; }
        /// <summary>
        /// Obtiene o establece el valor del precio actual.
        /// </summary>
        public decimal CurrentPrice { get; set; }
        /// <summary>
        /// Obtiene o establece el valor del precio m2 actual.
        /// </summary>
        public decimal CurrentPriceM2 { get; set; }
        /// <summary>
        /// Obtiene o establece el valor del precio unitario actual.
        /// </summary>
        public decimal CurrentPriceUnit { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad del catálogo.
        /// </summary>
        public decimal CatalogQuantity { get; set; }
        /// <summary>
        /// Indica la existencia de los valores mínimos en el registro.
        /// </summary>
        public bool HasMinimum
        {
            // Only MinimumQuantity decides this flag. The other minimum prices and quantities can
            // still be null when it is true, or hold values when it is false, so check each one
            // before use. A minimum quantity of zero still counts as having a minimum. The flag
            // has no setter and is read from MinimumQuantity each time, so it follows any later
            // change to that property.
            get { return MinimumQuantity.HasValue; }
        }
        /// <summary>
        /// Obtiene o establece la cantidad mínima exigida
        /// </summary>
        public decimal? MinimumQuantity { get; set; }
        /// <summary>
        /// Obtiene o establece el precio mínimo en la presentación propia.
        /// </summary>
        public decimal? MinimumPrice { get; set; }
        /// <summary>
        /// Obtiene o establece el precio por unidad mínimo
        /// </summary>
        public decimal? MinimumPriceUnit { get; set; }
        /// <summary>
        /// Obtiene o establece el precio por m2 mínimo
        /// </summary>
        public decimal? MinimumPriceM2 { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad en m2 mínima
        /// </summary>
        public decimal? MinimumQuantityM2 { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad en unidades mínima
        /// </summary>
        public decimal? MinimumQuantityUnit { get; set; }
    }
}
