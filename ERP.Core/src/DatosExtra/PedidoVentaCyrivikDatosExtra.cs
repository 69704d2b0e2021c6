/*
 * Holds order-level extra data for a Cyrivik sales order: program, status, establishment and
 * point, redeemed points, who claims or may receive the order, and the billing distribution; the
 * constructor sets TipoId to match.
 */
using System.Collections.Generic;

namespace ERP.Core.DatosExtra
{
    public class PedidoVentaCyrivikDatosExtra : DatosExtra
    {
        public string Programa { get; set; }
        public int? IdPrograma { get; set; }
        public string CodigoEstado { get; set; }
        public string TipoDocEstablecimiento { get; set; }
        public int? IDPunto { get; set; }
        public string Punto { get; set; }
        /// <summary>
        /// Nullable, unlike the per-item points values, so null means no points were given.
        /// </summary>
        public double? PuntosRedimidos { get; set; }
        public double? ValorPunto { get; set; }
        public string DocumentoPersonaReclama { get; set; }
        public string NombrePersonaReclama { get; set; }
        public string IdentifAutorizadoARecibir { get; set; }
        public string NombresAutorizadoARecibir { get; set; }
        public string Detalles { get; set; }
        public string NumeroIDEstablecimiento { get; set; }
        public string OrigenRedencion { get; set; }
        public string CodExternoEnOrigenPuntos { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public List<DistribucionFacturacionDatosExtra> DistribucionFacturacion { get; set; }

        public PedidoVentaCyrivikDatosExtra()
        {
            TipoId = TipoDatosExtra.PedidoVentaCyrivikDatosExtra;
        }
    }
}
