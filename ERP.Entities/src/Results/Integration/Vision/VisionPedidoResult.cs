/*
 * Flat order line for the Vision integration: clienteID, bodegaID, vendedorID, listprecioID, tipo
 * and numero, the article with codigo, codbar, detalle and presentation, and the decimal amounts
 * vrunit, vrprecio, vrtotal, vriva and piva.
 */
using System;

namespace ERP.Entities.Results.Integration.Vision
{
    public class VisionPedidoResult
    {
        public string clienteID { get; set; }
        public string bodegaID { get; set; }
        public string tiponum { get; set; }
        public string articuloID { get; set; }
        public string codigo { get; set; }
        public string codbar { get; set; }
        public string detalle { get; set; }
        public string nombrepres { get; set; }
        public decimal cantidadpres { get; set; }
        public string tarivaID { get; set; }
        public decimal vrunit { get; set; }
        public decimal vrprecio { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vriva { get; set; }
        public decimal piva { get; set; }
        /// <summary>
        /// fecha is a non-nullable DateTime, so an unset row carries DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime fecha { get; set; }
        public string vendedorID { get; set; }
        public string listprecioID { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
    }
}
