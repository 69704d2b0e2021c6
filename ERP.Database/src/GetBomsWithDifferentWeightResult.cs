/*
 * Holds one row that pairs a bill-of-materials record with two weights, ConaiWeight and
 * CalculatedWeight, plus customer, status and quality labels. It has no logic and does not derive
 * from BaseViewItem.
 */
namespace ERP.Database
{
    public class GetBomsWithDifferentWeightResult
    {
        public int BomId { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName1 { get; set; }

        public string BomStatusCode { get; set; }

        public string BomStatusDescription { get; set; }

        public string ProductionQualityCode { get; set; }

        public string ProductionQualityDescription { get; set; }

        public decimal ConaiWeight { get; set; }

        public decimal CalculatedWeight { get; set; }

        /// <summary>
        /// This value is only stored: no member of this class uses it to round ConaiWeight or
        /// CalculatedWeight.
        /// </summary>
        public int ConaiWeightDecimalsNumber { get; set; }
}
}
