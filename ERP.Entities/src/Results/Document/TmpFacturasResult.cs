/*
 * Wide flat row with document fields (tipo, numero, terceroID1, fecha, totals), item fields
 * (articulo, cantidad, bodegaID, prices, tarivaID, tareteID), payment and cheque fields, and
 * accounting fields (debito, credito, cuentaID, base). Every numeric field is nullable, so a row
 * may fill only some groups and leave the rest null.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class TmpFacturasResult
    {
        public string tipo { get; set; }

        public string numero { get; set; }

        public string numexterno { get; set; }

        public string terceroID1 { get; set; }

        public string bancoID { get; set; }

        public DateTime fecha { get; set; }

        public string vendedorID { get; set; }

        /// <summary>
        /// vrsubtotal is double? while the other amounts are decimal?, so arithmetic that mixes
        /// them needs an explicit cast, since C# has no implicit conversion between double and
        /// decimal.
        /// </summary>
        public double? vrsubtotal { get; set; }

        public decimal? vriva { get; set; }

        public decimal? vrcosto { get; set; }

        public decimal? vrtotal { get; set; }

        public string observac { get; set; }

        public bool anulado { get; set; }

        public string fpago { get; set; }

        public int? areadatosID { get; set; }

        public int? adorigenID { get; set; }

        public int? addestinoID { get; set; }

        public string nchequeautoriza { get; set; }

        public int? cuotas { get; set; }

        public DateTime? fecheque { get; set; }

        public string articulo { get; set; }

        public decimal? cantidad { get; set; }

        public string bodegaID { get; set; }

        public decimal? vrprecio { get; set; }

        public string presentacion { get; set; }

        public string articuloID { get; set; }

        public string archivo { get; set; }

        public string nombrefactura { get; set; }

        public decimal? vrfpago { get; set; }

        public decimal? vrcheque { get; set; }

        public DateTime? fechaven { get; set; }

        public string Hoja { get; set; }

        public decimal? debito { get; set; }

        public decimal? credito { get; set; }

        public string cuentaID { get; set; }

        /// <summary>
        /// The @ prefix lets the C# keyword base serve as the property name; reflection and
        /// serializers see the name as base.
        /// </summary>
        public decimal? @base { get; set; }

        public string bodega2ID { get; set; }

        public string ccostoID { get; set; }

        public string tareteID { get; set; }

        public decimal? vrretef { get; set; }

        public decimal? vrunit { get; set; }

        public string tarivaID { get; set; }

        public decimal? piva { get; set; }

        public string taretecreeID { get; set; }

        public decimal? vrretecree { get; set; }

        public string devolcausalID { get; set; }

    }
}
