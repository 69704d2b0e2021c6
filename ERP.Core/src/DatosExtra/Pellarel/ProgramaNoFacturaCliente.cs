using System.Collections.Generic;

namespace ERP.Core.DatosExtra.Pellarel
{
    /// <summary>
    /// 2025-01-28
    /// Datos para calcular los programas que sólo se pueden facturar a los clientes si la factura corresponde a cliente en particular
    /// </summary>
    public class ProgramaNoFacturaCliente
    {
        /// <summary>
        /// Id de la entidad.
        /// </summary>
        public int FideProgramaId { get; set; }

        /// <summary>
        /// Lista de los ids de las facturas que no se deben facturar a los clientes.
        /// </summary>
        public List<string> NoFacturaClienteIds { get; set; }
    }
}
