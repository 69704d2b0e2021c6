/*
 * Header result holding codigo, id and estado, with detalles initialized to an empty list so
 * detail rows can be appended at once.
 */
using System.Collections.Generic;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_confirmacion_dev_cliente_cabecera_result
    {
        public wms_confirmacion_dev_cliente_cabecera_result()
        {            
        }

        public int codigo { get; set; }

        public int id { get; set; }

        public string estado { get; set; }

        public List<wms_confirmacion_dev_cliente_detalle_result> detalles { get; set; } = new List<wms_confirmacion_dev_cliente_detalle_result>();
    }
}
