/*
 * Carries one paper roll row for a production order: splicer, Sscc, product and paper codes,
 * take-up factor, grammage, and metres, sheets and kilograms, all plain auto-properties with none
 * derived from another.
 */
namespace ERP.Database
{
    public class GetProductionOrderPaperRollsResult
    {
        #region Properties
        public int Splicer { get; set; }
        public string Sscc { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductMeasureUnitCode { get; set; }
        public string PaperCode { get; set; }
        public decimal TakeUpFactor { get; set; }
        public decimal Grammage { get; set; }
        public decimal Meters { get; set; }
        public decimal Sheets { get; set; }
        public decimal Kg { get; set; }

        #endregion
    }
}
