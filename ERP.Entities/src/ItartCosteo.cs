/*
 * Carries one flat row of values for an item line as auto-properties only, with no logic, so any
 * rule relating the values is kept by the code that fills or reads the row.
 */
namespace ERP.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ItartCosteo
    {
        /// <summary>
        /// The only member holding an object reference rather than a scalar; it stays null until
        /// assigned and is independent of the grupoctasInveperio flag below.
        /// </summary>
        public grupoctas grupoctas { get; set; }
        public string tipoart { get; set; }
        public string articuloID { get; set; }
        public string presentacion { get; set; }
        public int factorpres { get; set; }
        public string detalle { get; set; }
        public decimal cantidad { get; set; }
        public decimal vrcostototal { get; set; }
        public string bodegaID { get; set; }
        public int ID { get; set; }
        public string ccostoID { get; set; }
        public string ref1 { get; set; }
        public string ref2 { get; set; }
        public string ref3 { get; set; }
        public string tarivaID { get; set; }
        public decimal vrtotal { get; set; }
        /// <summary>
        /// vrprecio, piva, separado and costerror are nullable and can carry no value, while the
        /// other numeric and bool fields fall back to 0 or false when unset.
        /// </summary>
        public Nullable<decimal> vrprecio { get; set; }
        public Nullable<decimal> piva { get; set; }
        public int areadatosID { get; set; }
        public decimal vrcosto { get; set; }
        public Nullable<bool> separado { get; set; }
        public bool grupoctasInveperio { get; set; }
        public Nullable<short> costerror { get; set; }
        public decimal pdto { get; set; }
        public decimal vrdto { get; set; }
        public decimal vriva { get; set; }
        public string productoID { get; set; }
        public int empresaareadatosID { get; set; }
    }
}
