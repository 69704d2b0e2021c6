/*
 * Holds one item row with quantities, prices, costs and flags as get/set auto-properties, with no
 * logic; the totals are stored as supplied and not computed from the unit values.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class ExamDocItems_Result
    {
        public int id { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        /// <summary>
        /// cantidadpres is a non-nullable decimal (default 0), while cantcruza and cantescrita are
        /// decimal? and can stay null.
        /// </summary>
        public decimal cantidadpres { get; set; }
        public decimal? cantcruza { get; set; }
        public decimal vrprecio { get; set; }
        public decimal vrcosto { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrcostototal { get; set; }
        /// <summary>
        /// cruzado and cambiom are bool?, so each can be null as well as true or false.
        /// </summary>
        public bool? cruzado { get; set; }
        public bool? cambiom { get; set; }
        public decimal? cantescrita { get; set; }
        public string? refprovee { get; set; }
    }
}
#pragma warning restore IDE1006
