/*
 * Holds one row pairing tipo, numero and articulo with a serie string and a nullable cantidad,
 * scoped by empresaID; plain properties, no logic.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ArtiSeries_Result
    {
        public string tipo { get; set; }
        public string numero { get; set; }
        public string articulo { get; set; }
        public Nullable<decimal> cantidad { get; set; }
        public string serie { get; set; }
        public int empresaID { get; set; }
    }
}
