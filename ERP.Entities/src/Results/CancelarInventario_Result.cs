/*
 * Holds one result row keyed by empresaID, areadatosID, bodegaID and articuloID, carrying
 * descriptive names and nullable amounts as plain properties.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CancelarInventario_Result
    {
        public int empresaID { get; set; }
        public int areadatosID { get; set; }
        public string bodegaID { get; set; }
        public string articuloID { get; set; }
        public string lineaID { get; set; }
        public string marcaID { get; set; }
        public string grupoID { get; set; }
        public string cuentaID { get; set; }
        public string nomareadatos { get; set; }
        public string nombodega { get; set; }
        public string nomarticulo { get; set; }
        public string tarivaID { get; set; }
        public Nullable<decimal> saldocosto { get; set; }
        public Nullable<decimal> cantidad { get; set; }
        /// <summary>
        /// CostoPromedioTotal and costoPromedio are stored values; nothing here computes either
        /// from saldocosto or cantidad, so keeping them consistent is up to whoever fills the row.
        /// </summary>
        public Nullable<decimal> CostoPromedioTotal { get; set; }
        public Nullable<decimal> costoPromedio { get; set; }
        /// <summary>
        /// incluir has a public setter and is nullable, so it can be changed per row after loading
        /// and null must be handled apart from false.
        /// </summary>
        public Nullable<bool> incluir { get; set; }
        public string nommarca { get; set; }
        public string nomlinea { get; set; }
        public string nomgrupo { get; set; }
        public string nomgrupoctas { get; set; }
    }
}
