/*
 * Plain data holder for one routing entry with no logic of its own. It records whether the entry
 * is the original and its sequence, quality, sheet and piece sizes. It also holds the M2Sheet and
 * M2Unit values, quantity, ConaiWeight, product and BOM component list.
 */
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.Models.DrCorrPartials
{
    public class RoutingBomInfo
    {
        public bool IsOriginal { get; set; }         
        public int RoutingSequence { get; set; } 
        public Quality Quality { get; set; }
        public int SheetWidth { get; set; }
        public int SheetLength { get; set; }
        public decimal M2Sheet { get; set; }
        public int PieceWidth { get; set; }
        public int PieceLength { get; set; }
        public decimal M2Unit { get; set; }
        public decimal Quantity { get; set; }
        public decimal ConaiWeight { get; set; }
        public Product Product { get; set; }
        public List<BomComponent> BomComponents { get; set; }
    }
}
