/*
 * Holds one result row keyed by cuentaID, terceroID and ccostoID with a nullable saldo, as plain
 * properties.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CancelarTerceros_Result
    {
        public string cuentaID { get; set; }
        public string terceroID { get; set; }
        public string ccostoID { get; set; }
        public Nullable<decimal> saldo { get; set; }
        public string docrela { get; set; }
        public string nomter { get; set; }
        public string nomccosto { get; set; }
        /// <summary>
        /// docrelaID, areadatosID and empresaID are all nullable here, so a row may carry none of
        /// them.
        /// </summary>
        public Nullable<int> docrelaID { get; set; }
        public Nullable<int> areadatosID { get; set; }
        public Nullable<int> empresaID { get; set; }
    }
}
