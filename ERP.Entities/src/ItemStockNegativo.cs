/*
 * Holds one row per articuloID and bodegaID with names and quantities, as plain auto-properties
 * with no logic.
 */
namespace ERP.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ItemStockNegativo
    {
        public string articuloID { get; set; }
        public string tipo { get; set; }
        public string nomarticulo { get; set; }
        public string presentacion { get; set; }
        public int factorpres { get; set; }
        /// <summary>
        /// The five decimal quantity and balance fields are independent; nothing here derives one
        /// from another or from factorpres.
        /// </summary>
        public decimal cantidadpres { get; set; }
        public decimal cantidad { get; set; }
        public decimal cantidadreal { get; set; }
        public decimal cantidadoriginal { get; set; }
        public string bodegaID { get; set; }
        public string nombodega  { get; set; }
        public decimal SaldoGeneral { get; set; }
        public decimal SaldoPorBodega { get; set; }
    }
}
