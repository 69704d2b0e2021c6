/*
 * Plain holder pairing a Quality with a decimal sheet width and length, with no logic.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models.DrCorrPartials
{
    public class StockRawMaterialData
    {
        public Quality Quality { get; set; }
        public decimal SheetWidth { get; set; }
        public decimal SheetLength { get; set; }
    }
}
