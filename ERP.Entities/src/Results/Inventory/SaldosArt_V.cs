/*
 * Holds cantidad and costoprom for one combination of areadatosID, articuloID and bodegaID.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Inventory
{
    public class SaldosArt_V
    {
        public int areadatosID { get; set; }
        public string articuloID { get; set; }
        public string bodegaID { get; set; }
        public decimal cantidad { get; set; }
        public decimal costoprom { get; set; }
    }
}
