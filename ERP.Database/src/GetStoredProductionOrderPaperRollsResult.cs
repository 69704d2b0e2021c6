/*
 * Carries one stored paper roll row for a production order: the same members as
 * GetProductionOrderPaperRollsResult plus ProgramNumber and OrderNumber strings, which the other
 * class lacks. All members are plain auto-properties with no logic.
 */
namespace ERP.Database
{
    public class GetStoredProductionOrderPaperRollsResult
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
        public string ProgramNumber { get; set; }
        public string OrderNumber { get; set; }

        #endregion
    }
}
