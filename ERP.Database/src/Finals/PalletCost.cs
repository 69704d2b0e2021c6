/*
 * Flat row holding a pallet id with two non-nullable decimal costs, raw material and total
 * routings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class PalletCost
    {
        public int PalletId { get; set; }
        public decimal RawMaterialCost { get; set; }
        public decimal TotalRoutingsCost { get; set; }
    }
}
