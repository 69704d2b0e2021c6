/*
 * Holds one row keyed by articuloID, bodegaID and cuentaID with a nullable cantidad and an
 * empresaID, as plain properties.
 */
namespace ERP.Entities.Results
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class BloquearExistencias_Result
    {
        public string articuloID{ get; set; }
        public string bodegaID{ get; set; }
        public string cuentaID{ get; set; }
        public Nullable<decimal> cantidad{ get; set; }
        public int empresaID{ get; set; }
    }
}
