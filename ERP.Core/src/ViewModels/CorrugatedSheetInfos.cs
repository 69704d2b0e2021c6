/*
 * Plain data holder for one corrugated sheet: its scores, flute, width, length, optional color and
 * certification, quality, display names, and current and original quantities.
 */
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetInfos
    {
        public string Scores { get; set; }
        public int FluteDefinitionId;
        public int SheetWidth { get; set; }
        public int SheetLength { get; set; }
        public int? ColorId;
        public int? CertificationId;
        public Quality Quality { get; set; }

        public string ColorName { get; set; }
        public string CertificationDescription { get; set; }
        public decimal Quantity { get; set; }
        public decimal OriginalQuantity { get; set; }
    }
}
