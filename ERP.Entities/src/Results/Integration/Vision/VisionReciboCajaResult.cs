/*
 * Flat cash-receipt row for the Vision integration: terceroID, clasedoc, fecha and fechaven, tipo
 * and numero, the related document's tipo and numero, vrfpago, vrDto, cobradorID, documentID and
 * detalle.
 */
using System;
namespace ERP.Entities.Results.Integration.Vision
{
    public class VisionReciboCajaResult
    {
        public string terceroID { get; set; }
        public string clasedoc { get; set; }
        public DateTime fecha { get; set; }
        public DateTime fechaven { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public string tipodocrela { get; set; }
        public string numerodocrela { get; set; }
        public decimal vrfpago { get; set; }
        /// <summary>
        /// vrtotalfactura is typed string, while vrfpago and vrDto are decimal.
        /// </summary>
        public string vrtotalfactura { get; set; }
        public string cobradorID { get; set; }
        /// <summary>
        /// el ID logico de la Factura contable
        /// </summary>
        public string docrelaID { get; set; }
        public int documentID { get; set; }
        public string detalle { get; set; }
        public decimal vrDto { get; set; }
    }
}
