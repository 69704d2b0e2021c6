/*
 * Order header result with id, estado, numext and numeric fields. codcot, cajaco, cajare and
 * numfic are decimal while bolsas is int, and detalles starts as an empty list ready for
 * appending.
 */
using System.Collections.Generic;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_orden_cabecera_result
    {
        public wms_orden_cabecera_result()
        {            
        }

        public int id { get; set; }

        public string estado { get; set; }

        public string numext { get; set; }

        public decimal codcot { get; set; }

        public decimal pesped { get; set; }

        public decimal cajaco { get; set; }

        public decimal cajare { get; set; }

        public int bolsas { get; set; }

        public string canast { get; set; }

        public decimal numfic { get; set; }

        public List<wms_orden_detalle_result> detalles { get; set; } = new List<wms_orden_detalle_result>();
    }
}
