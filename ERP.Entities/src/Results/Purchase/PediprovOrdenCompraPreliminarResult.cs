/*
 * Header for a preliminary orden de compra built from pediprov lines: tipodocID, proveedor,
 * observacion, a despachodirecto flag, ciudadenvio, BodegaID and BodegaOrigenID with their names,
 * and the PediprovdetResult lines.
 */
using System.Collections.Generic;

namespace ERP.Entities.Results.Purchase
{
    public class PediprovOrdenCompraPreliminarResult
    {
        public string tipodocID { get; set; }
        public string proveedorID { get; set; }
        public string nomproveedor { get; set; }
        public string observacion { get; set; }
        public bool despachodirecto { get; set; }
        /// <summary>
        /// There is no initializer, so pediprovdetResults is null until a caller assigns a list.
        /// </summary>
        public List<PediprovdetResult> pediprovdetResults { get; set; }
        public string ciudadenvioID { get; set; }
        public string nomciudadenvio { get; set; }
        public string BodegaID { get; set; }
        public string NomBodegaID { get; set; }
        public string BodegaOrigenID { get; set; }
        public string NomBodegaOrigen { get; set; }
    }
}
