/*
 * Holds one purchase cost row per article: date, unit and average cost, quantity, freight,
 * discount, VAT percentage, the document type and number, supplier, warehouse and document id.
 */
using System;

namespace ERP.Entities.Results
{
    public class UltCostoCompraPromedio_Result
    {
        public DateTime fecha { get; set; }

        public string articuloID { get; set; }

        public decimal vrcosto { get; set; }

        /// <summary>
        /// vrcosto is required while vrcostoprom is nullable, so an average cost can be absent even
        /// when a cost is present.
        /// </summary>
        public Nullable<decimal> vrcostoprom { get; set; }

        public Nullable<decimal> cantidad { get; set; }

        public Nullable<decimal> vrflete { get; set; }

        public decimal vricouni { get; set; }

        public Nullable<decimal> vrdto { get; set; }

        public decimal piva { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public string proveedorID { get; set; }

        public int areadatosID { get; set; }

        public int empresaID { get; set; }

        public string bodegaID { get; set; }

        public int documentID { get; set; }
    }
}
